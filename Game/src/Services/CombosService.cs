/*
 * Finds the gems that break in a field by running the consecutive-run check over rows, columns and
 * both diagonal directions.
 */
using System.Collections.Generic;
using System.Linq;
using Model;
using Services.Domain;

namespace Services
{
    public class CombosService
    {
        public List<Gem> GetBreaks(Field field)
        {
            var gemsLists = new List<GemsList>()
                .Concat(field.FetchRows())
                .Concat(field.FetchColumns())
                .Concat(field.FetchDiagonalDownUp())
                .Concat(field.FetchDiagonalsUpDown());

            // Distinct lists a gem once even when it sits in both a row run and a column run.
            return gemsLists.SelectMany(ConsecutivesResolver.GetConsecutives).Distinct().ToList();
        }
    }
}
