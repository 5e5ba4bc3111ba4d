/*
 * Lists a game object's direct children that are themselves active, in sibling order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Garvotor.Fenix.Utils
{
    public static class GameObjectExtensions
    {
        public static IEnumerable<GameObject> GetActiveChilds(this GameObject parent)
        {
            // activeSelf reads each child's own flag, so an inactive parent does not hide them;
            // the query runs anew on each enumeration.
            return Enumerable.Range(0, parent.transform.childCount)
                .Select(index => parent.transform.GetChild(index).gameObject)
                .Where(child => child.activeSelf);
        }
    }
}
