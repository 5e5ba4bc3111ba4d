using System.Collections.Generic;
using Game.Service;
using Utils.Extensions;

namespace Bot.Behaviours
{
    public class PlaySelector
    {
        private readonly BestMovesService bestMovesService;
        private readonly int bestPlaysDetector;

        public PlaySelector(BestMovesService bestMovesService, int bestPlaysDetector)
        {
            this.bestMovesService = bestMovesService;
            this.bestPlaysDetector = bestPlaysDetector;
        }

        /// <summary>
        /// The play is picked at random from the best moves, so the same position can lead to
        /// different plays; bestPlaysDetector goes to Random unchanged.
        /// </summary>
        public Play Execute(Falling falling, Storage storage)
        {
            List<Play> bestMoves = bestMovesService.GetBestMoves(falling, storage);
            return bestMoves.Random(bestPlaysDetector);
        }
    }
}
