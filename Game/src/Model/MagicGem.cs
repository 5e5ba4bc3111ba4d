/*
 * A breakable gem with no grey-scale support. Clone recreates it through GemFactory.CreateMagic,
 * and Falling.IsMagicBlock tests a piece's first gem for this type.
 */
using Game.Infraestructure;
using Game.Model;

namespace Model
{
    public class MagicGem : Gem, Breakable
    {
        public MagicGem(int x, int y, string type) : base(x, y, type)
        {
        }

        public override Gem Clone()
        {
            return GemFactory.CreateMagic(x, y, type);
        }
    }
}
