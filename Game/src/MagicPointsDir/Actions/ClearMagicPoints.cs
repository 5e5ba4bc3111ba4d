/*
 * Empties a bottle: sets its repository's points to 0, so the next GetMagicPoints on that
 * repository reads 0.
 */
using MagicPointsDir.Model;

namespace MagicPointsDir.Actions
{
    public class ClearMagicPoints
    {
        private readonly MagicPointsRepository repository;

        public ClearMagicPoints(MagicPointsRepository repository)
        {
            this.repository = repository;
        }

        public void Execute()
        {
            repository.Set(0);
        }
    }
}
