using System.Collections.Generic;
using Game.Service;
using Utils.Extensions;

namespace Bot.Behaviours
{
    public class PlaySelector
    {
        private readonly BestMovesService bestMovesService;
        private readonly int bestPlays;

        public PlaySelector(BestMovesService bestMovesService, int bestPlays)
        {
            this.bestMovesService = bestMovesService;
            this.bestPlays = bestPlays;
        }

        /// <summary>
        /// The play is picked at random from the best moves, so the same position can lead to
        /// different plays; bestPlays goes to Random unchanged.
        /// </summary>
        public Play Execute(Falling falling, Storage storage)
        {
            List<Play> bestMoves = bestMovesService.GetBestMoves(falling, storage);
            return bestMoves.Random(bestPlays);
        }
    }
}
