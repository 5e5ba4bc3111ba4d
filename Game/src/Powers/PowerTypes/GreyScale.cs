using System;
using System.Collections.Generic;
using Model;

namespace Powers.PowerTypes
{
    /// <summary>
    /// Greys out the gems handed to it while active, and gives them back their colour at the end.
    /// </summary>
    public class GreyScale : Power
    {
        private readonly List<GreyScaleAble> items = new List<GreyScaleAble>();

        public GreyScale(Action onStart, Action onEnd) : base(onStart, onEnd)
        {
        }

        public void Execute()
        {
            Activate();
        }

        public void AddItem(GreyScaleAble item)
        {
            items.Add(item);
            item.AddGreyScale();
        }

        protected override void End()
        {
            items.ForEach(item => item.RemoveGreyScale());
            items.Clear();
        }
    }
}
