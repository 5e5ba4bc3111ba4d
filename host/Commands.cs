/*
 * Carries out one text command against the scenes in Scenes.Roots: Run splits the line into at
 * most three words and dispatches on the first. Objects are looked up among active ones by exact
 * name or by path suffix. Look writes at most one line per active object, choosing gem, then text,
 * then clickable button, then field, plus a turned line for any rotated object.
 */
using System.IO;
using System.Linq;
using Game.View;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// A player's commands, one a line: click NAME, type NAME TEXT, wait SECONDS, look, and the
    /// device's offline, online, pause and resume. A name is an object's name or the end of its path.
    /// </summary>
    public static class Commands
    {
        // The gem view's cell, in UI units.
        const float GemSize = 58;

        public static void Run(string line, TextWriter output)
        {
            // A limit of three keeps the rest of the line in one word: type name hello world gives
            // type, name and hello world; blank lines do nothing.
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            switch (words[0])
            {
                case "click":
                    var button = Active<Button>(words[1]);
                    // A disabled button is reported as missing and is not clicked.
                    if (button == null || !button.interactable) output.WriteLine("no button to click: " + words[1]);
                    else button.onClick.Invoke();
                    Engine.Step();
                    break;
                case "type":
                    var field = Active<InputField>(words[1]);
                    if (field == null) output.WriteLine("no field: " + words[1]);
                    else field.text = words.Length > 2 ? words[2] : "";
                    break;
                case "wait":
                    // InvariantCulture reads 0.5 the same whatever the machine's locale.
                    Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "look":
                    Look(output);
                    break;
                case "offline":
                case "online":
                    // offline sets NotReachable, the one value InternetStatus.IsDisconnected
                    // treats as lost.
                    Application.internetReachability = words[0] == "online" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                    Engine.Step();
                    break;
                case "pause":
                case "resume":
                    Engine.Pause(words[0] == "pause");
                    break;
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }

        static T Active<T>(string name) where T : Component
        {
            // Components are read only after the name test, and objects lacking a T are passed
            // over, so the first active match that has a T wins, or null when none does.
            return Scenes.Roots.SelectMany(root => Scenes.Objects(root))
                .Where(o => o.activeInHierarchy && (o.name == name || Scenes.Path(o).EndsWith("/" + name)))
                .Select(o => o.GetComponent<T>())
                .FirstOrDefault(component => component != null);
        }

        // The texts on active objects, the gems, the turned objects, and the buttons a player can click.
        static void Look(TextWriter output)
        {
            foreach (var o in Scenes.Roots.SelectMany(root => Scenes.Objects(root)).Where(o => o.activeInHierarchy))
            {
                var text = o.GetComponent<Text>()?.text ?? o.GetComponent<TMPro.TextMeshProUGUI>()?.text ?? o.GetComponent<InputField>()?.text;
                var button = o.GetComponent<Button>();
                // The rotation check is separate from the chain below, so a flipped board prints
                // turned besides its other line.
                if (o.transform.localEulerAngles.z != 0) output.WriteLine(Scenes.Path(o) + ": turned");
                if (o.GetComponent<GemView>() != null) output.WriteLine(Scenes.Path(o) + ": " + Gem(o));
                else if (!string.IsNullOrEmpty(text)) output.WriteLine(Scenes.Path(o) + ": " + text);
                else if (button != null && button.interactable) output.WriteLine(Scenes.Path(o) + " [button]");
                else if (o.GetComponent<InputField>() != null) output.WriteLine(Scenes.Path(o) + " [field]");
            }
        }

        // A gem's cell from its position, and what its animator and image show.
        static string Gem(GameObject gem)
        {
            var position = gem.transform.anchoredPosition;
            var parts = Scenes.Objects(gem).ToList();
            // Dividing by GemSize and rounding gives the cell: x 116, y -58 reads as at 2,-1;
            // flashing and grey are set by any object in the gem's subtree.
            return "at " + Math.Round(position.x / GemSize) + "," + Math.Round(position.y / GemSize)
                + (parts.Any(part => part.GetComponent<Animator>()?.triggers.Contains("flash") == true) ? " flashing" : "")
                + (parts.Any(part => part.GetComponent<Image>()?.material != null) ? " grey" : "");
        }
    }
}
