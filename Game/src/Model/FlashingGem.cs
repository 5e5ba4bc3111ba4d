/*
 * A breakable gem that can be greyed out. CreateView gives it the same view flag as magic gems.
 * Clone goes through GemFactory.CreateFlashing, so a copy keeps this type.
 */
using Game.View;
using Game.Infraestructure;
using static Functional.Maybe.MaybeSideEffects;

namespace Model
{
    public class FlashingGem : Gem, GreyScaleAble, Game.Model.Breakable
    {
        public FlashingGem(int x, int y, string type) : base(x, y, type)
        {
        }

        public override Gem Clone()
        {
            return GemFactory.CreateFlashing(x, y, type);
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
