using System.Collections.Generic;
using System.Linq;
using Model;

namespace Services.Domain
{
    /// <summary>
    /// The board as a grid of cells, read as lines: rows, columns and both diagonals.
    /// </summary>
    public class Field
    {
        private readonly Gem[,] cells;
        private readonly int width;
        private readonly int height;

        public Field(Gem[,] cells)
        {
            this.cells = cells;
            width = cells.GetLength(0);
            height = cells.GetLength(1);
        }

        public List<GemsList> FetchRows()
        {
            return Enumerable.Range(0, height).Select(y => Line(0, y, 1, 0)).ToList();
        }

        public List<GemsList> FetchColumns()
        {
            return Enumerable.Range(0, width).Select(x => Line(x, 0, 0, 1)).ToList();
        }

        /// <summary>
        /// Lines going up to the right, from the left column and the bottom row.
        /// </summary>
        public List<GemsList> FetchDiagonalDownUp()
        {
            return Enumerable.Range(0, height).Select(y => Line(0, y, 1, 1))
                .Concat(Enumerable.Range(1, width - 1).Select(x => Line(x, 0, 1, 1)))
                .ToList();
        }

        /// <summary>
        /// Lines going down to the right, from the left column and the top row.
        /// </summary>
        public List<GemsList> FetchDiagonalsUpDown()
        {
            return Enumerable.Range(0, height).Select(y => Line(0, y, 1, -1))
                .Concat(Enumerable.Range(1, width - 1).Select(x => Line(x, height - 1, 1, -1)))
                .ToList();
        }

        private GemsList Line(int x, int y, int dx, int dy)
        {
            var line = new GemsList();
            for (; x >= 0 && x < width && y >= 0 && y < height; x += dx, y += dy)
            {
                line.Push(cells[x, y]);
            }
            return line;
        }
    }
}
