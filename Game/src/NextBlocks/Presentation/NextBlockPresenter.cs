/*
 * Builds the preview of the coming piece: each Present destroys the last three gems without
 * animation, makes a new column of three at x 0, rows 0 to 2, and hands their views to the view.
 * Both flags are read by the next Present only; the magic flag is cleared on every draw, but the
 * flash flag only when a normal piece is built, so a flash asked for before a magic draw waits for
 * the next normal one.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Boards;
using Game.Infraestructure;
using Game.Model;
using Model;
using Utils.Extensions;

namespace NextBlocks.Presentation
{
    /// <summary>
    /// Draws the next piece: three gems in column 0, rows 0 to 2. The flags ask for a magic piece
    /// or a flashing gem once, for the next draw.
    /// </summary>
    public class NextBlockPresenter
    {
        private static readonly List<string> MagicTypes = new List<string>
        {
            GemType.MAGIC_CRUSH_ATTACK, GemType.MAGIC_CRUSH_HEAL, GemType.MAGIC_GEMS_HEAL
        };

        private readonly NextBlockView view;
        private List<Gem> gems = new List<Gem>();

        public bool nextBlockIsMagicBlock;
        public bool nextBlockHasFlash;

        public NextBlockPresenter(NextBlockView view)
        {
            this.view = view;
        }

        public void Present()
        {
            gems.ForEach(gem => gem.DestroyNoAnimation());
            gems = nextBlockIsMagicBlock ? CreateMagic() : CreateNormal();
            nextBlockIsMagicBlock = false;
            view.SetGems(gems.Select(gem => gem.GetView().Value).ToList());
        }

        public List<Gem> GetGems()
        {
            return gems;
        }

        private static List<Gem> CreateMagic()
        {
            var type = MagicTypes.Random();
            return Enumerable.Range(0, 3).Select(y => GemFactory.CreateMagic(0, y, type)).ToList();
        }

        private List<Gem> CreateNormal()
        {
            // RandomInt includes both ends, so one of rows 0 to 2 flashes; -1 matches no row, so
            // no gem flashes.
            var flashing = nextBlockHasFlash ? Utils.RandomUtils.RandomInt(0, 2) : -1;
            nextBlockHasFlash = false;
            return Enumerable.Range(0, 3)
                .Select(y => y == flashing ? GemFactory.CreateFlashing(0, y, GemType.Random()) : GemFactory.CreateNormal(0, y, GemType.Random()))
                .ToList();
        }
    }
}
