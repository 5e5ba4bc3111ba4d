/*
 * Ranks each column and rotation for the falling piece by simulating where it would land.
 * GetBestMoves runs 21 simulations over columns -3 to 3 and 0 to 2 rotations. Each one copies the
 * falling gems into new NormalGem objects stacked on the column and rotates them. It then joins
 * them with a copy of the stored gems into a Field and counts the gems CombosService would break.
 */
using System.Collections.Generic;
using System.Linq;

using Game.Model;
using Game.Boards;

using System;
using Services;
using MagicPointsDir.Model;
using Services.Domain;
using Model;
using Utils.Extensions;
using Game.Model.Gems;

namespace Game.Service
{


    public class NormalBestMoves 
    {
        readonly CombosService combosService = new CombosService();

        public NormalBestMoves()
        {

        }

        public List<Play> GetBestMoves(Falling falling, Storage storage)
        {
            var plays = new List<Play>();

            for (var column = -3; column <= 3; ++column)
            {
                for (var rotate = 0; rotate < 3; ++rotate)
                {
                    plays.Add(SimulateMove(falling, storage, column, rotate));
                }
            }

            plays = plays.Shuffle();
            // Most breaks come first, then the lowest highest-gem Y, then a matching top pair,
            // then the outermost column. The sort is stable, so ties keep the order Shuffle
            // produced.
            return plays
                .OrderByDescending(action => action.Breaks)
                .ThenBy(action => action.Top)
                .ThenByDescending(action => action.TopEquals)
                .ThenByDescending(action => Math.Abs(action.Column))
                .ToList();
        }

        private Play SimulateMove(Falling falling, Storage storage, int column, int cycles)
        {
            GemsList virtualFalling = CreateVirtualFalling(falling, storage, column, cycles);
            Field virtualField = CreateVirtualField(virtualFalling, storage);

            var breaks = combosService.GetBreaks(virtualField);

            // Highest Y among the placed falling gems; a lower value ranks earlier.
            var top = virtualFalling.Items().Max(gem => gem.GetY());
            var topEquals = GetTopEquals(virtualFalling);
            return new Play(column, cycles, breaks.Count, top, topEquals);
        }

        int GetTopEquals(GemsList virtualFalling)
        {
            // Needs at least two falling gems. Gives 2 when the two highest gems share a type,
            // else 0.
            var items = virtualFalling.Items().OrderByDescending(gem => gem.GetY()).ToList();
            var topOneType = items[0].GetType();
            var topTwoType = items[1].GetType();

            return topOneType.Equals(topTwoType) ? 2 : 0;
        }

        GemsList CreateVirtualFalling(Falling falling, Storage storage, int column, int rotates)
        {
            var virtualFalling = new GemsList();

            // The lowest falling gem goes at this value and each next one a row above, so 4 gives
            // Y 4, 5 and 6.
            var startY = storage.GetColumnGems(column);

            falling.GetGems().OrderBy(gem => gem.GetY()).ToList()
                .ForEach(gem => virtualFalling.Push(new global::Model.NormalGem(column, startY++, gem.GetType())));

            Enumerable.Range(0, rotates).ToList().ForEach(_ => Rotate(virtualFalling));

            return virtualFalling;
        }

        /// <summary>
        /// Cycles the Y values of the first three items, so Y 4, 5, 6 become 6, 4, 5 and three
        /// calls restore them. Needs at least three items.
        /// </summary>
        private void Rotate(GemsList gemlist)
        {
            var gemOne = gemlist.Items()[0];
            var gemTwo = gemlist.Items()[1];
            var gemThree = gemlist.Items()[2];

            var gemOneY = gemOne.GetY();
            var gemTwoY = gemTwo.GetY();
            var gemThreeY = gemThree.GetY();

            gemOne.SetY(gemThreeY);
            gemTwo.SetY(gemOneY);
            gemThree.SetY(gemTwoY);
        }

        Field CreateVirtualField(GemsList falling, Storage storage)
        {
            // A new list, so adding the falling gems leaves the storage's own list unchanged.
            var gems = new List<global::Model.Gem>(storage.GetGems());
            gems.AddRange(falling.Items());
            return FieldFactory.Build(gems);
        }
    }
}
