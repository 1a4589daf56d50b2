/*
 * Drives the scene from text commands. Main fixes the culture, builds the level through
 * Sandbox.Start, then reads standard input one line at a time and hands each split line to Run.
 * Run picks an action from the first word: set an input axis, run frames, call a method or set a
 * member on a component by reflection, send drag or release events to a control, or print an
 * object's state. Find, Target, Own and Value turn the words into scene objects, components and
 * typed arguments. A failing command prints one "cannot" line, and the loop goes on to the next
 * line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// Does the engine's part: builds the scene, then reads one command a line from standard input and
/// runs frames. The first argument names the player script (PlayerControllerRigidbody by default).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Parsing of the numbers in commands and the printed vectors then use '.' as the decimal
        // point, whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Sandbox.Start(args.Length > 0 ? args[0] : "PlayerControllerRigidbody");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines whose first word starts with '#' are skipped.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                // Reflection's Invoke wraps an exception thrown inside the called script in
                // TargetInvocationException, so the inner one holds the script's own message.
                Exception inner = e is TargetInvocationException ? e.InnerException : e;
                Console.WriteLine("cannot " + line + ": " + inner.Message);
            }
        }
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "axis":
                // Every word between the command and the last one forms the axis name, so names
                // may contain spaces: "axis Mouse X 0.5" sets axes["Mouse X"] to 0.5, and the
                // value stays until it is set again.
                Engine.axes[string.Join(" ", words.Skip(1).SkipLast(1))] = float.Parse(words.Last());
                break;
            case "frames":
                // A count of zero or less runs no frame.
                for (int i = int.Parse(words[1]); i > 0; i--)
                    Engine.Frame();
                break;
            case "call":
                Component target = Target(words[1], out string method);
                MethodInfo call = target.GetType().GetMethod(method) ?? throw new Exception("no method " + method);
                // Each parameter gets the same third word, converted to that parameter's type. For
                // a method with no parameters the selector never runs, so words[2] is not read.
                // For example, "call Managers/GUIManager.ChangeController Car" parses "Car" as the
                // enum value.
                call.Invoke(target, call.GetParameters().Select(p => Value(p.ParameterType, words[2])).ToArray());
                break;
            case "set":
                target = Target(words[1], out string field);
                // A property is tried before a field of the same name.
                PropertyInfo property = target.GetType().GetProperty(field);
                FieldInfo f = target.GetType().GetField(field);
                if (property != null)
                    property.SetValue(target, Value(property.PropertyType, words[2]));
                else if (f != null)
                    f.SetValue(target, Value(f.FieldType, words[2]));
                else
                    throw new Exception("no field " + field);
                break;
            case "drag":
                GameObject control = Find(words[1]);
                Vector2 position = new Vector2(float.Parse(words[2]), float.Parse(words[3]));
                // The first drag of a control measures its delta from the control's own position,
                // and later drags measure it from the previous drag. With the control at (0,0),
                // "drag 3 4" gives delta (3,4), and then "drag 5 4" gives (2,0).
                Vector2 last = dragged.TryGetValue(control, out Vector2 was) ? was : (Vector2)control.transform.position;
                dragged[control] = position;
                // Only the first handler is used, and the object's own components come before
                // those of its children.
                foreach (IDragHandler handler in control.transform.GetComponentsInChildren<IDragHandler>().Take(1))
                    handler.OnDrag(new PointerEventData { position = position, delta = position - last });
                break;
            case "release":
                control = Find(words[1]);
                // Forgetting the last position makes the next drag start from the control's
                // position again.
                dragged.Remove(control);
                foreach (IEndDragHandler handler in control.transform.GetComponentsInChildren<IEndDragHandler>().Take(1))
                    handler.OnEndDrag(new PointerEventData());
                break;
            case "show":
                GameObject g = Find(words[1]);
                Rigidbody body = g.GetComponent<Rigidbody>();
                Text text = g.GetComponent<Text>();
                ParticleSystem fire = g.GetComponent<ParticleSystem>();
                CarAudio sound = g.GetComponent<CarAudio>();
                Console.WriteLine(g.name + " position " + g.transform.position + " rotation " + g.transform.eulerAngles
                    + (body != null ? " velocity " + body.velocity : "") + " active " + g.activeInHierarchy + (text != null ? " text \"" + text.text + "\"" : "")
                    + (fire != null ? " playing " + fire.isPlaying : "") + (sound != null ? " sound " + sound.isPlaying : ""));
                break;
            default:
                throw new Exception("unknown command");
        }
    }

    /// <summary>
    /// Holds, for each control being dragged, the pointer position given by its last drag command.
    /// </summary>
    static Dictionary<GameObject, Vector2> dragged = new Dictionary<GameObject, Vector2>();

    /// <summary>NAME, or NAME#N for the Nth object of that name, counted from 0.</summary>
    static GameObject Find(string name)
    {
        string[] parts = name.Split('#');
        // Searches only Engine.objects, in their order, so prefabs are not found here. "Cube#1" is
        // the second scene object named Cube, and a name with no '#' takes the first. An index
        // that is not a number throws.
        return Engine.objects.Where(o => o.name == parts[0]).Skip(parts.Length > 1 ? int.Parse(parts[1]) : 0).FirstOrDefault()
            ?? throw new Exception("no object " + name);
    }

    /// <summary>OBJECT/Component.member</summary>
    static Component Target(string path, out string member)
    {
        // The path is split at its last '/' and last '.': "Managers/GUIManager.ChangeController"
        // gives object "Managers", type "GUIManager" and member "ChangeController".
        int slash = path.LastIndexOf('/'), dot = path.LastIndexOf('.');
        string type = path.Substring(slash + 1, dot - slash - 1);
        member = path.Substring(dot + 1);
        // The type is matched by its short name, without namespace.
        return Own(Find(path.Substring(0, slash)), c => c.GetType().Name == type) ?? throw new Exception("no component " + type);
    }

    static Component Own(GameObject g, Func<Component, bool> match)
    {
        // The child search is narrowed back to components on g itself, and the first match in
        // component order wins.
        return g.transform.GetComponentsInChildren<Component>().FirstOrDefault(c => c.gameObject == g && match(c));
    }

    /// <summary>A number, bool, enum name or string; for an object field, the name of a prefab or a scene object.</summary>
    static object Value(Type type, string word)
    {
        if (type.IsEnum) return Enum.Parse(type, word);
        // For anything that is not a Unity object, Convert.ChangeType handles numbers,
        // "True"/"False" and strings under the invariant culture set in Main.
        if (!typeof(UnityEngine.Object).IsAssignableFrom(type)) return Convert.ChangeType(word, type);
        // A prefab name wins over a scene object of the same name, so "Thruster" always gives the
        // prefab.
        GameObject g = Engine.prefabs.TryGetValue(word, out GameObject prefab) ? prefab : Find(word);
        // A GameObject member gets the object itself. A component member gets the first component
        // on that object that is an instance of the wanted type.
        return type == typeof(GameObject) ? g : Own(g, type.IsInstanceOfType) ?? throw new Exception("no " + type.Name + " on " + word);
    }
}
