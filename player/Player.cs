// The engine's player: starts a scene, runs frames, and gives the input a person would, one
// command at a time. Program.cs reads the commands from standard input; the tests call the same
// methods.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Player
{
    /// <summary>
    /// Every message the player produces goes to this writer: refusals, unknown commands and the
    /// text of show.
    /// </summary>
    readonly TextWriter m_Out;

    public Player(TextWriter output)
    {
        m_Out = output;
        // Scene names are registered when the player is built, so Start can load a scene by name
        // right away.
        Scenes.Register();
    }

    /// <summary>Builds the scene from nothing and runs its first frame.</summary>
    public void Start(string scene)
    {
        // Reset comes before loading so objects from an earlier scene are gone. The single frame
        // after loading lets the new scene set itself up before the first command acts on it.
        Engine.Reset();
        Engine.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>Runs one command; false when the player is to stop.</summary>
    public bool Execute(string line)
    {
        // The line splits into at most two parts, the command word and everything after it. "type
        // Canvas/Name hello world" gives "type" and "Canvas/Name hello world". A blank line gives
        // no parts and is skipped without stopping the player.
        var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return true;
        string arg = parts.Length > 1 ? parts[1].Trim() : null;
        switch (parts[0])
        {
            case "click": Click(arg); break;
            case "type":
                // The rest splits once more into path and text, so the text may contain spaces. A
                // line with only a path types "".
                var typed = arg.Split(' ', 2);
                Type(typed[0], typed.Length > 1 ? typed[1] : "");
                break;
            case "swipe": Swipe(arg); break;
            // The seconds are parsed with the invariant culture, so "0.5" reads the same on any
            // machine.
            case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            // "show" with nothing after it passes null, which lists the whole active hierarchy.
            case "show": m_Out.Write(Show(arg)); break;
            case "quit": return false;
            default: m_Out.WriteLine("unknown command: " + parts[0]); break;
        }
        // A known command can still end the player if one of its frames asked the engine to quit.
        return !Engine.QuitRequested;
    }

    void Frames(int count)
    {
        // The loop stops early once a frame requests quit, so no frame runs after that request.
        for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.Frame();
    }

    /// <summary>
    /// Frames are counted at 60 a second and rounded. "wait 0.5" runs 30 frames, and "wait 0.004"
    /// gives 0.24, which rounds to 0 frames.
    /// </summary>
    public void Wait(float seconds) => Frames((int)Math.Round(seconds * 60));

    /// <summary>A Button is pressed and released on UI (refused when not interactable); a Toggle flips.</summary>
    public bool Click(string path)
    {
        // Find returns null when nothing matches. The null-conditional calls then leave both
        // components null, and the path gets the "no active" message.
        var go = Find(path);
        var button = go?.GetComponent<Button>();
        var toggle = go?.GetComponent<Toggle>();
        if (button == null && toggle == null)
        {
            m_Out.WriteLine("no active button or toggle at " + path);
            return false;
        }
        // Only a Button's interactable flag is checked; a Toggle flips whatever its state.
        if (button != null && !button.interactable)
        {
            m_Out.WriteLine("refused: " + path + " is not interactable");
            return false;
        }
        // The press is set and one frame runs, then the click goes straight to the component, then
        // the release and one more frame run. A click therefore costs two frames, and the target
        // need not lie under the screen centre.
        var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Engine.SetPointer(centre, true, true);
        Frames(1);
        if (button != null) button.onClick.Invoke();
        else toggle.isOn = !toggle.isOn;
        Engine.SetPointer(centre, false, true);
        Frames(1);
        return true;
    }

    public bool Type(string path, string text)
    {
        var field = Find(path)?.GetComponent<InputField>();
        if (field == null)
        {
            m_Out.WriteLine("no active input field at " + path);
            return false;
        }
        field.text = text;
        return true;
    }

    /// <summary>A press at the screen centre, moved 300 px over five frames, released.</summary>
    public void Swipe(string direction)
    {
        // Each step is 60 px, so five steps make 300 px. An unknown direction throws before the
        // pointer is touched.
        var step = direction switch
        {
            "up" => new Vector2(0, 60),
            "down" => new Vector2(0, -60),
            "left" => new Vector2(-60, 0),
            "right" => new Vector2(60, 0),
            _ => throw new ArgumentException("swipe up, down, left or right"),
        };
        var at = new Vector2(Screen.width / 2f, Screen.height / 2f);
        // On a 1080×1920 screen, "up" presses at (540, 960) and releases at (540, 1260). The swipe
        // takes seven frames in all: the press, five moves and the release.
        Engine.SetPointer(at, true, false);
        Frames(1);
        for (int i = 0; i < 5; i++)
        {
            at += step;
            Engine.SetPointer(at, true, false);
            Frames(1);
        }
        Engine.SetPointer(at, false, false);
        Frames(1);
    }

    static IEnumerable<(GameObject go, string path, int depth)> Active(Transform t, string parentPath, int depth)
    {
        // An inactive object ends the walk for its whole subtree. The walk is depth-first with
        // each parent before its children, and each path is the names joined by "/".
        if (!t.gameObject.activeInHierarchy) yield break;
        string path = parentPath == null ? t.name : parentPath + "/" + t.name;
        yield return (t.gameObject, path, depth);
        foreach (Transform child in t)
            foreach (var item in Active(child, path, depth + 1))
                yield return item;
    }

    static IEnumerable<(GameObject go, string path, int depth)> All()
    {
        // The roots are copied into a new list first, so the walk goes over the roots that exist
        // when it starts.
        foreach (var root in new List<GameObject>(Engine.Roots))
            foreach (var item in Active(root.transform, null, 0))
                yield return item;
    }

    /// <summary>The last active object (the one drawn on top) whose hierarchy path ends with path.</summary>
    public GameObject Find(string path) => Locate(path).go;

    /// <summary>
    /// The last match in walk order wins. A match is an exact path or one ending in "/" plus the
    /// given path, so "agreeBtn" matches "Canvas/PanelLoad/agreeBtn" but "Btn" does not. With no
    /// match the result is (null, null).
    /// </summary>
    static (GameObject go, string path) Locate(string path)
    {
        (GameObject, string) found = (null, null);
        foreach (var (go, p, _) in All())
            if (p == path || p.EndsWith("/" + path)) found = (go, p);
        return found;
    }

    /// <summary>The active hierarchy (under path), one object a line with what its components show.</summary>
    public string Show(string path = null)
    {
        var sb = new StringBuilder();
        var (under, full) = path == null ? (null, null) : Locate(path);
        if (path != null && under == null) return "nothing active at " + path + "\n";
        // The parent path is the full path with the object's own name cut off.
        // "Canvas/PanelLoad/choose" becomes "Canvas/PanelLoad". For a root this gives "", which
        // turns into null so its listed paths start at its own name.
        var parent = full?.Substring(0, full.Length - under.name.Length).TrimEnd('/');
        var items = under == null ? All() : Active(under.transform, parent == "" ? null : parent, 0);
        foreach (var (go, p, depth) in items)
            sb.Append(' ', depth * 2).Append(go.name).Append(Describe(go, p)).Append('\n');
        return sb.ToString();
    }

    /// <summary>
    /// Parts are added in a fixed order: text, input, toggle state, button, partial fill, texture,
    /// playing clip, then position. An object with none of these gets no brackets.
    /// </summary>
    static string Describe(GameObject go, string path)
    {
        var parts = new List<string>();
        var text = go.GetComponent<Text>();
        if (text != null) parts.Add("\"" + text.text + "\"");
        var input = go.GetComponent<InputField>();
        if (input != null) parts.Add("input \"" + input.text + "\"");
        var toggle = go.GetComponent<Toggle>();
        if (toggle != null) parts.Add(toggle.isOn ? "on" : "off");
        var button = go.GetComponent<Button>();
        if (button != null) parts.Add(button.interactable ? "button" : "button, not interactable");
        var image = go.GetComponent<Image>();
        // Fill is shown only below 1, with two decimals, so 0.333 prints as "fill 0.33".
        if (image != null && image.fillAmount < 1) parts.Add("fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        var raw = go.GetComponent<RawImage>();
        if (raw != null && raw.texture != null) parts.Add("texture " + raw.texture.name);
        var audio = go.GetComponent<AudioSource>();
        if (audio != null && audio.isPlaying) parts.Add("plays " + audio.clip.name);
        // The prefix test matches only objects below a root named BoxGroup, not BoxGroup itself.
        if (path.StartsWith("BoxGroup/")) parts.Add("at " + go.transform.position);
        return parts.Count == 0 ? "" : " [" + string.Join(", ", parts) + "]";
    }
}
