/*
 * Reads a bottle's current points; BotController and MagicBottlePresenter read through it instead
 * of being told of changes.
 */
using MagicPointsDir.Model;

namespace MagicPointsDir.Actions
{
    public class GetMagicPoints
    {
        private readonly MagicPointsRepository repository;

        public GetMagicPoints(MagicPointsRepository repository)
        {
            this.repository = repository;
        }

        public int Execute()
        {
            return repository.Get();
        }
    }
}
