// The host's frame loop and the typed commands (see README): each command acts as the user's
// click, key, mouse or wait would, then the frames run.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Host
{
    /// <summary>
    /// Each engine frame advances 0.02 s, so 50 frames make one second of simulated time.
    /// </summary>
    public const float FrameTime = 1f / 50;
    // A user's click, toggle or slide takes a moment: the frames of 0.1 s run after it.
    const float Settle = 0.1f;
    public readonly Scene scene;
    readonly TextWriter output;

    public Host(TextWriter output)
    {
        this.output = output;
        EngineLoop.Clear();
        scene = new Scene();
        Frames(FrameTime); // 第一帧：Start 已运行，封面显示
    }

    /// <summary>
    /// Looks first in the names Scene recorded, where the first object made with a name wins; the
    /// `&amp;&amp; g` test is Unity's object truth test, so a destroyed entry falls through to
    /// GameObject.Find.
    /// </summary>
    public GameObject Find(string name) =>
        scene.objects.TryGetValue(name, out var g) && g ? g : GameObject.Find(name);

    public void Frames(float seconds)
    {
        // The count is seconds / 0.02 rounded, and at least one: Settle's 0.1 s gives 5 frames,
        // while a wait of 0.01 rounds to 0 and still runs 1. The loop stops early once the program
        // quits.
        for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds / FrameTime)); i < n && !Application.isQuitting; i++)
            EngineLoop.RunFrame(FrameTime);
    }

    /// <summary>
    /// Numbers use the invariant culture, so '.' is always the decimal point; text that is not a
    /// number throws out of Run.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Runs one command line; false once the program has quit.</summary>
    public bool Run(string line)
    {
        line = line.Split('#')[0].Trim();
        if (line.Length == 0) return !Application.isQuitting;
        output.WriteLine("> " + line);
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string cmd = a[0];
        // These five commands take numbers or a key name; every other command takes an object name
        // first, resolved through Find.
        bool named = a.Length > 1 && !new[] { "wait", "key", "move", "look", "scroll" }.Contains(cmd);
        GameObject target = named ? Find(a[1]) : null;
        if (named && target == null)
        {
            output.WriteLine("unknown object: " + a[1]);
            return true;
        }
        switch (cmd)
        {
            case "click":
                // onClick is invoked directly, not through pointer events, so this check is what
                // keeps a hidden button from being clicked.
                if (!target.activeInHierarchy) { output.WriteLine(a[1] + " is not shown"); break; }
                target.GetComponent<Button>().onClick.Invoke();
                Frames(Settle);
                break;
            case "wait":
                Frames(F(a[1]));
                break;
            case "key":
                // Key names ignore case, so 'escape' gives KeyCode.Escape; the key is held one
                // frame and released the next, so press and release fall in separate frames.
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true);
                Input.PressKey(key); Frames(FrameTime);
                Input.ReleaseKey(key); Frames(FrameTime);
                break;
            case "move":
                // 'move h v seconds' holds both axes for the duration, then zeroes them: 'move 0 1
                // 2' runs 100 frames, and FirstPersonMovement at speed 5 walks 10 units forward.
                Input.SetAxis("Horizontal", F(a[1])); Input.SetAxis("Vertical", F(a[2]));
                Frames(F(a[3]));
                Input.SetAxis("Horizontal", 0); Input.SetAxis("Vertical", 0);
                break;
            case "look":
                // 'look dx dy seconds' holds mouse button 1 while the Mouse X and Y axes are set,
                // then runs one more frame after release.
                Input.SetMouseButton(1, true); Input.SetAxis("Mouse X", F(a[1])); Input.SetAxis("Mouse Y", F(a[2]));
                Frames(F(a[3]));
                Input.SetMouseButton(1, false); Input.SetAxis("Mouse X", 0); Input.SetAxis("Mouse Y", 0);
                Frames(FrameTime);
                break;
            case "scroll":
                Input.mouseScrollDelta = new Vector2(0, F(a[1]));
                Frames(FrameTime);
                break;
            case "slider":
                target.GetComponent<Slider>().value = F(a[2]);
                Frames(Settle);
                break;
            case "toggle":
                target.GetComponent<Toggle>().isOn = true;
                Frames(Settle);
                break;
            case "drag":
                Drag(target.GetComponent<DragObject>(), Find(a[2]));
                break;
            case "show":
                Show(target);
                break;
            default:
                output.WriteLine("unknown command: " + cmd);
                break;
        }
        return !Application.isQuitting;
    }

    // As the EventSystem does: pointer down on the card, the mouse moves to where the target shows, pointer up.
    void Drag(DragObject card, GameObject target)
    {
        // The drag starts at the fixed screen point (100, 100) and ends where the main camera
        // projects the target, with depth dropped.
        Vector3 from = new Vector3(100, 100, 0), to = Camera.main.WorldToScreenPoint(target.transform.position);
        Input.mousePosition = from;
        card.OnPointerDown(new PointerEventData());
        // Ten frames move the mouse in equal steps: from (100, 100) to (500, 300), step 1 is (140,
        // 120) and step 10 lands on the target.
        for (int i = 1; i <= 10; i++)
        {
            Input.mousePosition = Vector3.Lerp(from, new Vector3(to.x, to.y, 0), i / 10f);
            Frames(FrameTime);
        }
        card.OnPointerUp(new PointerEventData());
        Frames(FrameTime);
    }

    void Show(GameObject g)
    {
        output.WriteLine($"{g.name}: active={g.activeInHierarchy} position={g.transform.position} rotation={g.transform.eulerAngles}");
        foreach (var c in g.GetComponents<Component>().Skip(1))
        {
            // Public fields plus public properties declared on component types other than
            // Behaviour and MonoBehaviour; UnityEvent members and indexers are left out.
            var values = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(f => !typeof(UnityEventBase).IsAssignableFrom(f.FieldType))
                .Select(f => f.Name + "=" + Format(f.GetValue(c), 0))
                .Concat(c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.DeclaringType.IsSubclassOf(typeof(Component)) && p.DeclaringType != typeof(Behaviour) && p.DeclaringType != typeof(MonoBehaviour))
                    .Where(p => p.GetIndexParameters().Length == 0 && !typeof(UnityEventBase).IsAssignableFrom(p.PropertyType))
                    .Select(p => p.Name + "=" + Format(p.GetValue(c), 0)));
            output.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", values));
        }
    }

    /// <summary>
    /// Unity objects print their name, or null once destroyed; floats keep up to three decimals
    /// (0.12345 gives 0.123); collections nest three levels deep and [Serializable] classes expand
    /// two levels, after which ToString is used.
    /// </summary>
    static string Format(object v, int depth)
    {
        switch (v)
        {
            case null: return "null";
            case UnityEngine.Object o: return o ? o.name : "null";
            case string s: return "\"" + s + "\"";
            case float f: return f.ToString("0.###", CultureInfo.InvariantCulture);
            case IEnumerable e when depth < 3: return "[" + string.Join(", ", e.Cast<object>().Select(x => Format(x, depth + 1))) + "]";
        }
        var t = v.GetType();
        if (depth < 2 && t.IsClass && t.IsDefined(typeof(SerializableAttribute), false))
            return "{" + string.Join(", ", t.GetFields().Select(f => f.Name + "=" + Format(f.GetValue(v), depth + 1))) + "}";
        return v.ToString();
    }
}
