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
        /// A point a gem, times the link of the chain: three gems on the second link give 6.
        /// </summary>
        public void Execute(int matchedGems, int chainNumber)
        {
            var points = repository.Get() + matchedGems * (chainNumber + 1);
            repository.Set(Math.Min(points, MagicPointsRepository.MAX));
        }
    }
}
