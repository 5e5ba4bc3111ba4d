/*
 * Holds one candidate move with its simulated results, and folds them into a single weighted
 * Score.
 */
using System;

namespace Game.Service
{
    public class Play
    {
        public Play(int column, int rotations, int breaks, int top, int topEquals)
        {
            Top = top;
            Column = column;
            Rotations = rotations;
            Breaks = breaks;
            TopEquals = topEquals;

            
            // Score = Breaks*1000 + Top*100 + TopEquals*10 + |Column|. For example, 3 breaks, top
            // 5, topEquals 2 and column -2 give 3522.
            Score += Breaks * 1000;
            Score += Top * 100;
            Score += TopEquals * 10;
            Score += Math.Abs(Column);
        
        }

        public int TopEquals { get; private set; }
        public int Column { get; private set; }
        public int Rotations { get; private set; }
        public int Breaks { get; private set; }
        public int Top { get; private set; }
        
        public int Score { get; private set; }
    }

    
}
