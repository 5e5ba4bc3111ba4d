/*
 * Hands out actions that all share the one repository given at construction, so points added by
 * one are read and cleared by the others; Main builds two of these, each with its own repository.
 */
using MagicPointsDir.Actions;
using MagicPointsDir.Model;

namespace MagicPointsDir.Factory
{
    /// <summary>
    /// The actions over one player's magic points.
    /// </summary>
    public class MagicPointsActionsFactory
    {
        private readonly MagicPointsRepository repository;

        public MagicPointsActionsFactory(MagicPointsRepository repository)
        {
            this.repository = repository;
        }

        public AddMagicPointsByMatchingGems CreateAddMagicPointsByMatchingGems()
        {
            return new AddMagicPointsByMatchingGems(repository);
        }

        public GetMagicPoints CreateGetMagicPoints()
        {
            return new GetMagicPoints(repository);
        }

        public ClearMagicPoints CreateClearMagicPoints()
        {
            return new ClearMagicPoints(repository);
        }

        /// <summary>
        /// Returns the same repository the actions use, so any change made through it is seen by
        /// them.
        /// </summary>
        public MagicPointsRepository GetMagicPointsRepository()
        {
            return repository;
        }
    }
}
