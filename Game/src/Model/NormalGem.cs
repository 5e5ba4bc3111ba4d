/*
 * The plain breakable gem that can be greyed out. Its view is created without the magic flag.
 * Clone uses GemFactory.CreateNormal, so a copy keeps this type.
 */
using Game.View;
using Game.Infraestructure;
using static Functional.Maybe.MaybeSideEffects;

namespace Model
{
    public class NormalGem : Gem, GreyScaleAble, Game.Model.Breakable
    {
        public NormalGem(int x, int y, string type) : base(x, y, type)
        {
        }

        public override Gem Clone()
        {
            return GemFactory.CreateNormal(x, y, type);
        }

        public void AddGreyScale()
        {
            // Does nothing when the gem has no view.
            GetView().Do(view => view.AddGreyScale());
        }

        public void RemoveGreyScale()
        {
            GetView().Do(view => view.RemoveGreyScale());
        }
    }
}
