/*
 * Builds gems at cell x, y: each method constructs one kind of gem and returns what its CreateView
 * call gives back.
 */
using Game.Model.Gems;
using Model;

namespace Game.Infraestructure
{
    /// <summary>
    /// Gems of each kind, each with its view.
    /// </summary>
    public static class GemFactory
    {
        public static Gem CreateNormal(int x, int y, string type)
        {
            return new NormalGem(x, y, type).CreateView();
        }

        public static Gem CreateFlashing(int x, int y, string type)
        {
            return new FlashingGem(x, y, type).CreateView();
        }

        public static Gem CreateMagic(int x, int y, string type)
        {
            return new MagicGem(x, y, type).CreateView();
        }

        /// <summary>
        /// Block gems take no type string; BlockGem.Clone calls back here to copy one.
        /// </summary>
        public static Gem CreateBlock(int x, int y)
        {
            return new BlockGem(x, y).CreateView();
        }
    }
}
