using Game.Infraestructure;
using Model;

namespace Game.Model.Gems
{
    /// <summary>
    /// One cell of a crush bar: never broken by runs, only healed away.
    /// </summary>
    public class BlockGem : Gem
    {
        public BlockGem(int x, int y) : base(x, y, GemType.BLOCK)
        {
        }

        public override Gem Clone()
        {
            return GemFactory.CreateBlock(x, y);
        }
    }
}
