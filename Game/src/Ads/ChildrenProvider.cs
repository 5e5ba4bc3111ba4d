/*
 * Lists a parent's active children, drops any that carry a blacklisted component type, and orders
 * the rest so the one drawn on top comes first. The order uses the child's Canvas sorting layer,
 * then its sorting order, then its position in the filtered list, each compared descending.
 * Children without a Canvas count as layer 0 and order 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Fenix.Utils;
using UnityEngine;

namespace Ads
{
    public static class ChildrenProvider
    {
        private const int DefaultSortingOrderInLayer = 0;
        private const int DefaultSortingLayerOrder = 0;

        private static List<GameObject> GetActiveChildren(GameObject parent, List<Type> blacklist)
        {
            return GetActiveChildren(parent)
                .Where(IsNotBlackListed(blacklist))
                .ToList();
        }

        public static IEnumerable<GameObject> GetActiveChildrenSortedByPriority(GameObject parent,
            List<Type> blacklist)
        {
            IList<GameObject> children = GetActiveChildren(parent, blacklist);

            // Example: child A on layer value 0 with order 5 and child B on layer value 1 with
            // order 0 sort as B then A, because the layer is compared before the order. On a full
            // tie, the later list entry comes first.
            return children
                .OrderByDescending(LayerOrder)
                .ThenByDescending(SortingOrder)
                .ThenByDescending(screen => HierarchyOrder(screen, children))
                .ToList();
        }

        private static IEnumerable<GameObject> GetActiveChildren(GameObject parent)
        {
            return parent.GetActiveChilds();
        }

        /// <summary>
        /// A child is kept only if it has none of the blacklisted components. An empty blacklist
        /// keeps every child, since All over an empty list is true.
        /// </summary>
        private static Func<GameObject, bool> IsNotBlackListed(List<Type> blacklist)
        {
            return screen => blacklist.All(type => screen.GetComponent(type) == null);
        }

        private static int LayerOrder(GameObject screen)
        {
            Canvas canvas = screen.GetComponent<Canvas>();
            if (canvas == null)
            {
                return DefaultSortingLayerOrder;
            }

            List<SortingLayer> layers = SortingLayer.layers.ToList();
            string layerName = canvas.sortingLayerName;
            // Maps the canvas's layer name to its value in SortingLayer.layers; First requires a
            // layer with that name to exist.
            return layers.First(layer => layer.name == layerName).value;
        }

        private static int SortingOrder(GameObject screen)
        {
            Canvas canvas = screen.GetComponent<Canvas>();
            return canvas != null ? canvas.sortingOrder : DefaultSortingOrderInLayer;
        }

        private static int HierarchyOrder(GameObject screen, IList<GameObject> screens)
        {
            return screens.IndexOf(screen);
        }
    }
}
