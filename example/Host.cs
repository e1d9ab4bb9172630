/*
 * Drives the game from text. Main boots the first scene, then feeds each input line to Run. Run
 * resolves a slash path to a scene object with Find and acts on its button, input field, slider or
 * toggle. After every command it advances one frame and saves PlayerPrefs. Show prints the object
 * tree with each component's visible state, which is how the effect of a command is read back. All
 * output, including every Unity log message, goes through the shared Out writer.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the host's part: opens the first scene, plays frames and passes on the player's taps and
/// typing, one command a line.
/// </summary>
public static class Host
{
    /// <summary>
    /// The writer used by Boot's log hook and by every reply; being a public field, it can be
    /// swapped.
    /// </summary>
    public static TextWriter Out = Console.Out;

    public static void Main()
    {
        Boot("playerprefs.json");
        string line;
        // Reads until end of input; each line is one command.
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Boot(string prefsFile)
    {
        PlayerPrefs.UseFile(prefsFile);
        // Only the message is echoed; the stack trace and log type are dropped.
        Application.logMessageReceived += (message, stackTrace, type) => Out.WriteLine(message);
        // Register must run before loading, because it builds the prefabs and the scene builders
        // that LoadScene looks up by name. Apply then makes the Loading scene active.
        Scenes.Register();
        SceneManager.LoadScene("Loading");
        SceneManager.Apply();
    }

    public static void Run(string line)
    {
        // Splits into at most three words (command, path and remainder), so typed text or a value
        // may contain spaces. rest is everything after the first word: for "click Canvas/Menu/New
        // Game" it is "Canvas/Menu/New Game".
        string[] words = line.Trim().Split(' ', 3);
        string rest = line.Trim().Length > words[0].Length ? line.Trim().Substring(words[0].Length + 1) : "";
        // click and show take all of rest as the path, so names with spaces work there. type and
        // set take only the second word as the path.
        bool wholePath = words[0] == "click" || words[0] == "show";
        GameObject target = words.Length > 1 ? Find(wholePath ? rest : words[1]) : null;
        switch (words[0])
        {
            case "click":
                Button button = target?.GetComponent<Button>();
                if (button == null)
                {
                    Out.WriteLine("no button at " + rest);
                }
                else if (!target.activeInHierarchy || !button.interactable)
                {
                    // A found button still refuses the click if it or an ancestor is inactive, or
                    // if it is not interactable; the reply says which.
                    Out.WriteLine(rest + " is " + (target.activeInHierarchy ? "not interactable" : "inactive"));
                }
                else
                {
                    Engine.Guard(button.onClick.Invoke);
                }
                break;
            case "type":
                InputField field = target?.GetComponent<InputField>();
                if (field == null)
                {
                    Out.WriteLine("no input field at " + words.ElementAtOrDefault(1));
                    break;
                }
                // With no text given, the field is cleared.
                field.text = words.Length > 2 ? words[2] : "";
                break;
            case "set":
                Engine.Guard(() => Set(target, words.ElementAtOrDefault(2) ?? ""));
                break;
            case "wait":
                // A number that fails to parse leaves seconds at 0, so no extra frames run.
                float.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds);
                // Steps frames until the summed deltaTime reaches seconds. With a steady 0.5 s
                // step, "wait 2" runs three frames here (t = 0.5, 1, 1.5), and the Frame after the
                // switch makes the fourth.
                for (float t = Time.deltaTime; t < seconds; t += Time.deltaTime)
                {
                    Engine.Frame();
                }
                break;
            case "show":
                if (words.Length > 1 && target == null)
                {
                    Out.WriteLine("nothing at " + rest);
                }
                // Without a path, prints every root of the active scene. With a path that finds
                // nothing, it prints the message and then still lists all roots.
                foreach (GameObject root in target != null ? new[] { target } : SceneManager.GetActiveScene().GetRootGameObjects())
                {
                    Show(root, "");
                }
                break;
            case "scene":
                Out.WriteLine(SceneManager.GetActiveScene().name);
                break;
            case "":
                break;
            default:
                Out.WriteLine("commands: click PATH, type PATH TEXT, set PATH VALUE, wait SECONDS, show [PATH], scene");
                break;
        }
        // Every command, including an empty or unknown line, advances one frame and saves the
        // prefs.
        Engine.Frame();
        PlayerPrefs.Save();
    }

    static void Set(GameObject target, string value)
    {
        // A slider wins when an object has both a slider and a toggle. The value is parsed with
        // the invariant culture, and a bad number sets 0.
        if (target?.GetComponent<Slider>() != null)
        {
            float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v);
            target.GetComponent<Slider>().value = v;
        }
        else if (target?.GetComponent<Toggle>() != null)
        {
            // Any value other than these three turns the toggle off.
            target.GetComponent<Toggle>().isOn = value == "on" || value == "true" || value == "1";
        }
        else
        {
            Out.WriteLine("no slider or toggle there");
        }
    }

    // Names joined by "/" from a root of the active scene; "#N" takes the N-th child.
    public static GameObject Find(string path)
    {
        // Leading and trailing slashes are ignored. The first part must name a root object, and
        // the first root with that name wins.
        string[] parts = path.Trim('/').Split('/');
        Transform t = SceneManager.GetActiveScene().GetRootGameObjects().FirstOrDefault(g => g.name == parts[0])?.transform;
        foreach (string part in parts.Skip(1))
        {
            if (t == null)
            {
                return null;
            }
            // Example: "Canvas/#0/Login" takes Canvas, then its first child, then that child's
            // child named Login. A "#" part that is not a number is looked up as a plain name. An
            // index past the last child gives null, which ends the walk.
            t = part.StartsWith("#") && int.TryParse(part.Substring(1), out int n) ? (n < t.childCount ? t.GetChild(n) : null) : t.Find(part);
        }
        return t?.gameObject;
    }

    static void Show(GameObject g, string indent)
    {
        string line = indent + g.name + (g.activeSelf ? "" : " (inactive)");
        Vector2 at = ((RectTransform)g.transform).anchoredPosition;
        // Panels parked at y = -2000 by Scenes.Panel are reported as off-screen.
        if (Math.Abs(at.x) >= 1000 || Math.Abs(at.y) >= 1000)
        {
            line += " (off-screen)";
        }
        foreach (Component c in g.components)
        {
            switch (c)
            {
                case Text text: line += " \"" + text.text + "\""; break;
                case Image image: line += " fill " + image.fillAmount.ToString("0.##"); break;
                case Button button: line += button.interactable ? " [button]" : " [button, off]"; break;
                case InputField field: line += " [input \"" + field.text + "\"]"; break;
                case Slider slider: line += " [slider " + slider.value.ToString("0.##") + "]"; break;
                case Toggle toggle: line += toggle.isOn ? " [toggle on]" : " [toggle off]"; break;
                // Lists only the Animator bools that are true, each as " +name".
                case Animator animator: line += string.Concat(animator.bools.Where(b => b.Value).Select(b => " +" + b.Key)); break;
                // Adds the last recorded play, if there is one, with its clip name and volume.
                case AudioSource source: line += " [volume " + source.volume.ToString("0.##") + (source.played.Count > 0 ? ", played " + source.played.Last().clip.name + " at " + source.played.Last().volume.ToString("0.###") : "") + "]"; break;
            }
        }
        Out.WriteLine(line);
        // Children print two spaces deeper, depth first.
        foreach (Transform child in g.transform)
        {
            Show(child.gameObject, indent + "  ");
        }
    }
}
