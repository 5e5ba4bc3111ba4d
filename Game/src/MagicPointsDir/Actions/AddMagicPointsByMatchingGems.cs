using System;
using MagicPointsDir.Model;

namespace MagicPointsDir.Actions
{
    public class AddMagicPointsByMatchingGems
    {
        private readonly MagicPointsRepository repository;

        public AddMagicPointsByMatchingGems(MagicPointsRepository repository)
        {
            this.repository = repository;
        }

        /// <summary>
        /// Each matched gem scores the number of its link in the chain, which counts from 0: three gems
        /// give 3 on the first link and 6 on the second.
        /// </summary>
        public void Execute(int matchedGems, int chainNumber)
        {
            var points = repository.Get() + matchedGems * (chainNumber + 1);
            repository.Set(Math.Min(points, MagicPointsRepository.MAX));
        }
    }
}
