using System.Collections.Generic;
using Game.View;
using UnityEngine;

namespace Game.Boards
{
    /// <summary>
    /// The preview of the next piece.
    /// </summary>
    public class NextBlockView : MonoBehaviour
    {
        public void SetGems(List<GemView> gems)
        {
            gems.ForEach(gem => gem.transform.SetParent(transform, false));
        }
    }
}
