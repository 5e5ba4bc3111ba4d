using System.Collections.Generic;
using Model;

namespace Services.Domain
{
    /// <summary>
    /// One line of cells, in order; an empty cell is null.
    /// </summary>
    public class GemsList
    {
        private readonly List<Gem> items = new List<Gem>();

        public List<Gem> Items()
        {
            return items;
        }

        public void Push(Gem gem)
        {
            items.Add(gem);
        }
    }
}
