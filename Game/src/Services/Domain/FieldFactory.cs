using System.Collections.Generic;
using System.Linq;
using Model;

namespace Services.Domain
{
    public static class FieldFactory
    {
        private const int MIN_COLUMN = -3;
        private const int COLUMNS = 7;

        /// <summary>
        /// Columns -3 to 3 and rows from 0 up to the highest gem.
        /// </summary>
        public static Field Build(List<Gem> gems)
        {
            var cells = new Gem[COLUMNS, gems.Max(gem => gem.GetY()) + 1];
            gems.ForEach(gem => cells[gem.GetX() - MIN_COLUMN, gem.GetY()] = gem);
            return new Field(cells);
        }
    }
}
