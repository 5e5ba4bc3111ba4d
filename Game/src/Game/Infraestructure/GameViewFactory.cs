using Game.View;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Game.Infraestructure
{
    /// <summary>
    /// A new match screen each time, under the other screens' parent.
    /// </summary>
    public class GameViewFactory
    {
        private readonly Transform screens;

        public GameViewFactory(Transform screens)
        {
            this.screens = screens;
        }

        public GameView Create()
        {
            var original = Resources.Load<GameView>("Prefabs/Game");
            var view = Object.Instantiate(original);
            view.transform.SetParent(screens, false);
            return view;
        }
    }
}
