/*
 * Builds a fixed list of candidate plays from gem counts alone, without simulating the board.
 * GetBestMoves counts the BLOCK gems and all stored gems in the Storage, then picks one of three
 * private builders. The falling piece is passed in but never read. The heal and attack builders
 * make the same 21 plays, differing only in rotation count, run them through Shuffle and then put
 * the side columns first. The same-color builder returns its plays in Shuffle order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Boards;

using Game.Model;
using UnityEngine;
using Services;
using Game.Model.Gems;
using Model;
using Utils.Extensions;

namespace Game.Service
{

    public class MagicBestMoves
    {

        public MagicBestMoves()
        {
            
        }

        public List<Play> GetBestMoves(Falling falling, Storage storage)
        {
            var crushBars = GetCrushBars(storage);
            var gems = GetGems(storage);

            // Checked before the gem total, so 35 or more BLOCK gems (35 / 7 = 5) always give the
            // heal list, whatever the total.
            if (crushBars >= 5)
            {
                return PlayActionsForCrushBarHeal();
            }

            if (gems >= 60)
            {
                return PlayActionsForSameColorBreaks();
            }
            
            return PlayActionsForCrushBarAttack();
        }

        private static List<Play> PlayActionsForCrushBarHeal()
        {
            var rotations = 0;
            var actions = new List<Play>();

            // These are 15 center plays plus 3 on each neighbouring column. The stable descending
            // sort on the column's absolute value then puts the six side plays ahead of the 15
            // center ones, keeping Shuffle order within each group.
            for (var i = 0; i < 15; ++i)
            {
                actions.Add(new Play(0, rotations, 0, 0, 0));
            }
            for (var i = 0; i < 3; ++i)
            {
                actions.Add(new Play(1, rotations, 0, 0, 0));
            }
            for (var i = 0; i < 3; ++i)
            {
                actions.Add(new Play(-1, rotations, 0, 0, 0));
            }
            
            actions = actions.Shuffle();
            
            return actions.OrderByDescending(action => Math.Abs(action.Column)).ToList();
            
        }

        private List<Play> PlayActionsForSameColorBreaks()
        {
            var actions = new List<Play>();
            // Seven columns from -3 to 3, each with three identical plays at one rotation, make 21
            // plays.
            for(var c = -3; c <=3; ++c)
            {
                for(var r = 0; r < 3; ++r)
                {
                    actions.Add(new Play(c, 1, 0, 0, 0));
                }
            }

            return actions.Shuffle();
        }

        private static List<Play> PlayActionsForCrushBarAttack()
        {
            var rotations = 2;
            var actions = new List<Play>();

            for (var i = 0; i < 15; ++i)
            {
                actions.Add(new Play(0, rotations, 0, 0, 0));
            }
            for (var i = 0; i < 3; ++i)
            {
                actions.Add(new Play(1, rotations, 0, 0, 0));
            }
            for (var i = 0; i < 3; ++i)
            {
                actions.Add(new Play(-1, rotations, 0, 0, 0));
            }
            
            actions = actions.Shuffle();
            
            return actions.OrderByDescending(action => Math.Abs(action.Column)).ToList();
        }

        private static int GetGems(Storage storage)
        {
            return storage.GetGems().Count;
        }
        
        private static int GetCrushBars(Storage storage)
        {
            var blockCount = storage.GetGems().Count(gem => gem.GetType() == Game.Model.GemType.BLOCK);
            // Integer division: 13 BLOCK gems give 1, and 6 give 0.
            return blockCount / 7;
        }

    }
}
