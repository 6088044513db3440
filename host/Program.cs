/*
 * Runs the Unity player from text commands read on standard input. Scenes and prefabs are
 * registered, the main scene is loaded and one frame runs; then each line is parsed by Run. Run
 * either advances frames, sends input or application events, prints texts or member values, or
 * calls a method found by reflection in the game's or the engine's assembly. Each successful
 * command other than wait, show and inspect is followed by one frame. A failing command prints its
 * message after "!" and the loop goes on to the next line.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The Unity player's part: registers the scenes, loads "Main", then runs frames and reads commands, one a line:
//   Type.Method [args]     calls that public method on the active component of that type (or a static method); "quoted words" make one argument;
//                          a purchase's result (an IAPOrder's ReceiveResult and the unlocks it makes) is refused: only the store answers it
//   wait SECONDS           runs frames
//   key NAME               presses a key for one frame (Escape is Android's back button)
//   focus true|false       sends OnApplicationFocus;  pause true|false  sends OnApplicationPause
//   show [Type]            prints the active texts under that component, or in the whole scene
//   inspect Type[.Member...]  prints a component's public and serialized values
// Application.Quit, or the end of input, ends the player: OnApplicationQuit to every live script, then exit.
public static class Program
{
    /// <summary>
    /// FindType searches these in this order, so a short type name found in both resolves to the
    /// game's type.
    /// </summary>
    private static readonly Assembly[] assemblies = { typeof(GameInit).Assembly, typeof(GameObject).Assembly };
    /// <summary>
    /// Method names that Call refuses on IAPOrder and on any type derived from it.
    /// </summary>
    private static readonly string[] storeAnswers = { "ReceiveResult", "SuccessUnlockCharacter", "SuccessUnlockSalePack" };

    public static void Main()
    {
        // Scenes and prefabs are registered before the main scene is loaded below.
        foreach (var scene in SceneList.Scenes)
        {
            EngineLoop.RegisterScene(scene.Key, scene.Value);
        }
        foreach (var prefab in SceneList.Prefabs)
        {
            EngineLoop.RegisterPrefab(prefab.Key, prefab.Value);
        }
        // Without a registered main scene nothing is loaded, and commands run against an empty
        // scene.
        if (SceneList.Scenes.ContainsKey(GameScene.MAIN))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(GameScene.MAIN);
        }
        // One frame runs before the first command is read.
        EngineLoop.Step();
        string line;
        // The loop ends when a command has made the player quit or when ReadLine returns null at
        // the end of input.
        while (!Application.StandInHasQuit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with "#" are skipped and not echoed.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            // The echo lets each block of output be matched to the command that produced it.
            Console.WriteLine("> " + line);
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // Invoke wraps an exception thrown by the called method in
                // TargetInvocationException, so the inner exception's message is printed instead.
                Console.WriteLine("! " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
            }
        }
        // Quit is sent only when the game has not quit already, so quit handling runs once.
        if (!Application.StandInHasQuit)
        {
            Application.Quit();
        }
    }

    private static void Run(string line)
    {
        // A quoted group becomes one word without its quotes, and any other run of non-space
        // characters is a word; for example Shop.Buy "Gold Pack" 3 gives Shop.Buy, Gold Pack and
        // 3.
        string[] words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        string[] args = words.Skip(1).ToArray();
        switch (words[0])
        {
            case "wait":
                // The invariant culture makes "0.5" parse the same in every locale; the command
                // returns at once because EngineLoop.Run already runs the frames.
                EngineLoop.Run(float.Parse(args[0], CultureInfo.InvariantCulture));
                return;
            case "key":
                // The key name is matched case-insensitively, so "key escape" works.
                EngineLoop.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), args[0], true));
                break;
            case "focus":
                EngineLoop.SendApplicationFocus(bool.Parse(args[0]));
                break;
            case "pause":
                EngineLoop.SendApplicationPause(bool.Parse(args[0]));
                break;
            case "show":
                // show and inspect only read state, so they return without running a frame.
                Show(args.Length > 0 ? args[0] : null);
                return;
            case "inspect":
                Inspect(args[0]);
                return;
            default:
                Call(words[0], args);
                break;
        }
        // This frame lets the effects of key, focus, pause or a call be processed before the next
        // line is read.
        EngineLoop.Step();
    }

    private static Type FindType(string name)
    {
        // An exact full-name match wins over a short-name match; all types are scanned again on
        // every call.
        Type[] types = assemblies.SelectMany(a => a.GetTypes()).ToArray();
        Type type = types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name);
        if (type == null)
        {
            throw new ArgumentException("no type " + name);
        }
        return type;
    }

    private static object FindTarget(Type type)
    {
        if (!typeof(Component).IsAssignableFrom(type))
        {
            throw new ArgumentException(type.Name + " is not a component");
        }
        // FindObjectOfType finds only active objects, so a component on an inactive object is
        // reported as missing.
        Object found = Object.FindObjectOfType(type);
        if (found == null)
        {
            throw new ArgumentException("no active " + type.Name);
        }
        return found;
    }

    private static void Call(string command, string[] args)
    {
        // The last dot divides type from method, so Services.IAPOrder.Buy names the type
        // Services.IAPOrder and the method Buy.
        int dot = command.LastIndexOf('.');
        Type type = FindType(command.Substring(0, dot));
        string methodName = command.Substring(dot + 1);
        if (typeof(Services.IAPOrder).IsAssignableFrom(type) && storeAnswers.Contains(methodName))
        {
            throw new ArgumentException(command + " is refused: only the store's answer calls it");
        }
        MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length);
        if (method == null)
        {
            throw new ArgumentException("no public method " + command + " taking " + args.Length + " arguments");
        }
        ParameterInfo[] parameters = method.GetParameters();
        // Parameters beyond the given arguments take their declared defaults.
        object[] values = parameters.Select((p, i) => i < args.Length ? Parse(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        object result = method.Invoke(method.IsStatic ? null : FindTarget(type), values);
        // A coroutine returned by an instance method is started on the active component instead of
        // being printed.
        if (result is IEnumerator routine && !method.IsStatic)
        {
            ((MonoBehaviour)FindTarget(type)).StartCoroutine(routine);
        }
        else if (method.ReturnType != typeof(void))
        {
            // Void methods print nothing; any other result is printed through Format.
            Console.WriteLine(Format(result));
        }
    }

    private static object Parse(string text, Type type)
    {
        // Enums are parsed by name, ignoring case, and strings are passed unchanged; other types
        // are converted with the invariant culture, so "1.5" becomes a float of 1.5.
        if (type.IsEnum)
        {
            return Enum.Parse(type, text, true);
        }
        if (type == typeof(string))
        {
            return text;
        }
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    private static void Show(string typeName)
    {
        // With a type name, only texts under that type's active component are printed.
        Transform root = typeName == null ? null : ((Component)FindTarget(FindType(typeName))).transform;
        foreach (Text text in Object.FindObjectsOfType(typeof(Text)).Cast<Text>())
        {
            if (root == null || IsUnder(text.transform, root))
            {
                Console.WriteLine($"{text.name}: {text.text}");
            }
        }
    }

    private static bool IsUnder(Transform transform, Transform root)
    {
        // The walk starts at the text's own transform, so a Text on the root itself counts.
        for (Transform t = transform; t != null; t = t.parent)
        {
            if (t == root)
            {
                return true;
            }
        }
        return false;
    }

    private static void Inspect(string path)
    {
        string[] parts = path.Split('.');
        // The first part names the component type, and each following part reads a member of the
        // previous value.
        object value = FindTarget(FindType(parts[0]));
        foreach (string member in parts.Skip(1))
        {
            value = GetMember(value, member);
        }
        Console.WriteLine(Format(value));
        // A null, string, primitive or enum value has no members worth listing.
        if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
        {
            return;
        }
        // Declared members are listed level by level from the value's type up its base types,
        // stopping before MonoBehaviour or object so engine base members are left out.
        for (Type type = value.GetType(); type != null && type != typeof(object) && type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                // Public fields are listed, along with private ones marked SerializeField.
                if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                {
                    Console.WriteLine($"  {field.Name} = {Format(field.GetValue(value))}");
                }
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                // Indexers and write-only properties are skipped.
                if (property.GetIndexParameters().Length == 0 && property.CanRead)
                {
                    Console.WriteLine($"  {property.Name} = {Format(property.GetValue(value))}");
                }
            }
        }
    }

    private static object GetMember(object target, string name)
    {
        const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        // At each level a property is tried before a field. DeclaredOnly with NonPublic also
        // reaches private members of base types.
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            PropertyInfo property = type.GetProperty(name, flags | BindingFlags.DeclaredOnly);
            if (property != null)
            {
                return property.GetValue(target);
            }
            FieldInfo field = type.GetField(name, flags | BindingFlags.DeclaredOnly);
            if (field != null)
            {
                return field.GetValue(target);
            }
        }
        throw new ArgumentException("no member " + name + " on " + target.GetType().Name);
    }

    private static string Format(object value)
    {
        // Collections are formatted element by element and recursively, so a list of 1 and 2
        // prints as "[1, 2]". Strings are excluded because they are also enumerable.
        if (value is IEnumerable list && !(value is string))
        {
            return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        }
        // A destroyed Unity object compares equal to null through Unity's == operator, so it
        // prints as "null".
        return value is Object unityObject && unityObject == null ? "null" : value?.ToString() ?? "null";
    }
}
