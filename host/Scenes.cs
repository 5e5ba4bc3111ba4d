/*
 * Registers the builders that SceneManager.Scenes and Resources.Prefabs hold by name: Splash adds
 * a root with a LoaderView, Main adds a SoundManager root and a Main root, and the Game prefab
 * gains a ButtonsInput and has its ready texts moved under their animator. Every scene root lands
 * in Roots, which Commands walks. Objects and Path are shared with Commands for its
 * name-or-path-suffix lookups.
 */
using System.Collections.Generic;
using System.Linq;
using Ads;
using Game.View;
using Monsters.Model;
using Monsters.View;
using Selector.View;
using Shared.View;
using SplashScreen.View;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// What the scene and prefab files would hold and blank filling cannot: the SoundManager's two
    /// sources, the screens under the banner detector, the selector's slots with their monsters,
    /// the animators and canvas group that views look up, and the match screen's input.
    /// </summary>
    public static class Scenes
    {
        public static readonly List<GameObject> Roots = new List<GameObject>();

        public static void Register()
        {
            SceneManager.Scenes["Splash"] = () => Roots.Add(Blank.Create("Splash", typeof(LoaderView)));
            SceneManager.Scenes["Main"] = () =>
            {
                Roots.Add(Blank.Create("SoundManager", null, sound =>
                {
                    sound.AddComponent<AudioSource>();
                    sound.AddComponent<AudioSource>();
                    sound.AddComponent<SoundManager>();
                }));
                Roots.Add(Blank.Create("Main", typeof(Main), SetUpMain));
            };
            Resources.Prefabs["Prefabs/Game"] = game =>
            {
                Blank.Add(game, typeof(ButtonsInput));
                // The ready texts show and hide with their animator.
                Find(game, "readyText").transform.SetParent(Find(game, "readyAnimator").transform, false);
                Find(game, "readyTextBack").transform.SetParent(Find(game, "readyAnimator").transform, false);
            };
        }

        static void SetUpMain(GameObject main)
        {
            var screens = Find(main, "screens").transform;
            // Find looks through inactive objects too, so hidden screens are moved as well; false
            // keeps each screen's local layout.
            new List<string> { "tutorialView", "selectorView", "searchView", "versusTransitionView", "buyModalView", "gameEndedView", "errorModalView", "scenesTransitionView", "inventoryView" }
                .ForEach(view => Find(main, view).transform.SetParent(screens, false));

            Find(main, "searchView").AddComponent<Animator>();
            Find(main, "scenesTransitionView").AddComponent<CanvasGroup>();
            Find(main, "scenesTransitionView").SetActive(false);

            var selector = Find(main, "selectorView").GetComponent<SelectorView>();
            // The selector focuses its third slot, where the free monster starts.
            var types = System.Enum.GetValues<MonsterType>().ToList();
            // Skip then Take rotates the types: the fifth comes first and the first four go last,
            // so with seven or more types the third slot holds the seventh.
            var slots = types.Skip(4).Concat(types.Take(4)).Select(type =>
            {
                var slot = Blank.Create("slot" + type, typeof(SlotView), null, false);
                slot.AddComponent<Animator>();
                // Blank.Set writes the monster's type field by its name.
                Blank.Set(slot.GetComponent<SlotView>().GetMonster(), "type", type);
                slot.transform.SetParent(selector.transform, false);
                return slot.GetComponent<SlotView>();
            }).ToList();
            Blank.Set(selector, "slots", slots);
        }

        public static GameObject Find(GameObject root, string path)
        {
            // Searches depth-first, inactive objects included, and returns the first match, or
            // null when nothing matches.
            return Objects(root, true).FirstOrDefault(o => Path(o).EndsWith("/" + path) || o.name == path);
        }

        public static IEnumerable<GameObject> Objects(GameObject root, bool inactiveToo = false)
        {
            // An object that is not activeSelf hides its whole subtree, as Unity's own
            // activeInHierarchy does.
            if (!inactiveToo && !root.activeSelf) yield break;
            yield return root;
            for (var i = 0; i < root.transform.childCount; i++)
            {
                foreach (var child in Objects(root.transform.GetChild(i).gameObject, inactiveToo)) yield return child;
            }
        }

        public static string Path(GameObject gameObject)
        {
            var parent = gameObject.transform.parent;
            // Paths join names from the root with slashes, so Main/screens/tutorialView ends with
            // /tutorialView for the suffix tests.
            return parent == null ? gameObject.name : Path(parent.gameObject) + "/" + gameObject.name;
        }
    }
}
