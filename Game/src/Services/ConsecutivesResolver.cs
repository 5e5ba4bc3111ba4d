/*
 * Collects the gems in one line that belong to a run of three or more same-type gems.
 */
using System.Collections.Generic;
using Model;
using Services.Domain;


namespace Services
{
    public static class ConsecutivesResolver
    {
        public static IEnumerable<Gem> GetConsecutives(GemsList gemsList)
        {
            var breakMatches = new List<Gem>();
            var gemsMatches = new List<Gem>();

            foreach (var gem in gemsList.Items())
            {
                var gemsListLast = gemsMatches.Count > 0 ? gemsMatches[gemsMatches.Count - 1] : null;
                // A null slot or a type change closes the current run, which is kept only if it
                // has three or more gems. For example, A A A B null B B B keeps both triples and
                // drops the lone B.
                if (gem == null || (gemsListLast != null && !gem.GetType().Equals(gemsListLast.GetType())))
                {
                    if (gemsMatches.Count >= 3)
                    {
                        breakMatches.AddRange(gemsMatches);
                    }

                    gemsMatches = new List<Gem>();
                }

                if (gem != null)
                {
                    gemsMatches.Add(gem);
                }
            }

            // Keeps a run that reaches the end of the line.
            if (gemsMatches.Count >= 3)
            {
                breakMatches.AddRange(gemsMatches);
            }

            return breakMatches;
        }
    }
}
