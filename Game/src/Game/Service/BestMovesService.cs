/*
 * Picks the move-suggestion strategy for a falling piece: magic blocks go to the magic strategy
 * and every other piece to the normal one, each returning plays computed against the given
 * storage.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils.Extensions;
using Model;

namespace Game.Service
{
    public class BestMovesService
    {
        private readonly NormalBestMoves normalBestMoves = new NormalBestMoves();
        private readonly MagicBestMoves magicBestMoves = new MagicBestMoves();

        public BestMovesService()
        {
        }

        public List<Play> GetBestMoves(Falling falling, Storage storage)
        {
            if(falling.IsMagicBlock()) {
                return magicBestMoves.GetBestMoves(falling, storage);
            }

            return normalBestMoves.GetBestMoves(falling, storage);
        }
    }
}
