// The start program: registers the scenes, loads the first one and steps frames while it reads
// commands (one a line) from a file or standard input.
using System.Collections;
using System.Globalization;
using System.Reflection;
using AdServerStandIn;
using CnControls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

public static class Program
{
    public static void Main(string[] args)
    {
        // The thread's culture and the default for new threads are both invariant, so float.Parse
        // in commands and all number printing use a dot as decimal point on any machine: "wait
        // 0.5" always means half a second.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string scene = "Menu", file = null;
        // "--platform NAME" (a RuntimePlatform name, any case) and "--scene NAME" each consume the
        // next argument; every other argument is taken as the command file, the last one winning.
        // A flag given last with no value throws before anything starts.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--platform") Application.platform = Enum.Parse<RuntimePlatform>(args[++i], true);
            else if (args[i] == "--scene") scene = args[++i];
            else file = args[i];
        }
        using AdServer server = AdServer.Start();
        // Every scene builder receives the ad server's address; the server is disposed when Main
        // returns, after the command loop ends.
        Scenes.Register(server.Url);
        SceneManager.LoadScene(scene);
        // Two frames are stepped before the first command is read, so the first scene has been
        // stepped, and its name printed by Frame once built, before any input acts on it.
        Commands.Frame();
        Commands.Frame();
        using TextReader input = file == null ? Console.In : new StreamReader(file);
        Commands.Run(input);
    }
}

public static class Commands
{
    /// <summary>
    /// The last Scenes.Loads value seen; comparing against it makes Frame print a scene name once
    /// per build, reloads of the same scene included.
    /// </summary>
    static int loads;

    // One frame of 0.02 s; prints the scene each time one has loaded.
    public static void Frame()
    {
        Engine.Step(0.02f);
        if (loads != Scenes.Loads)
        {
            loads = Scenes.Loads;
            Console.WriteLine("[scene] " + SceneManager.GetActiveScene().name);
        }
    }

    public static void Run(TextReader input)
    {
        string line;
        // The loop ends at end of input, at "quit", or once the engine reports a quit request; the
        // quit check comes before the read, so no further line is consumed after one.
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith('#'))
                continue;
            Console.WriteLine("> " + line);
            // Empty entries are dropped, so "click   BtnPlay" gives two words; w[0] always exists
            // because blank lines were skipped above.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w[0] == "quit")
                break;
            try
            {
                // Do returns false only for an unrecognised verb; a command whose object is
                // missing prints its own error and still returns true.
                if (!Do(w))
                    Console.WriteLine("error: unknown command: " + line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                // Parse failures, a missing word (w[1] past the end) and unknown enum names all
                // land here, so "wait" with no number or "key Foo" prints this line and the loop
                // goes on.
                Console.WriteLine("error: bad arguments: " + line);
            }
            catch (Exception e)
            {
                // A handler's exception is logged, as the engine does, and the program goes on.
                Debug.LogError(e);
            }
        }
    }

    static bool Do(string[] w)
    {
        GameObject go;
        switch (w[0])
        {
            case "wait":
                // Seconds become a frame count by rounding: "wait 1" steps 50 frames, "wait 0.5"
                // steps 25; zero or a negative time steps none, and a quit request stops the wait
                // early.
                for (int n = (int)Math.Round(float.Parse(w[1]) / 0.02f); n > 0 && !Engine.QuitRequested; n--)
                    Frame();
                return true;
            case "click":
                if ((go = Find(w[1])) == null)
                    return true;
                Engine.Click(go);
                Frame();
                return true;
            case "call":
                // The second word must be "Component.Method"; every word after it is passed on as
                // a handler argument.
                if ((go = Find(w[1])) != null)
                    Call(go, w[2], w.Skip(3).ToArray());
                return true;
            // If the named active object carries an EventTrigger, hold and release press or
            // release it as a pointer; otherwise the two cases below treat the word as a virtual
            // input button name.
            case "hold" or "release" when GameObject.Find(w[1])?.GetComponent<EventTrigger>() != null:
                Engine.Press(GameObject.Find(w[1]), w[0] == "hold");
                Frame();
                return true;
            case "hold":
                CrossPlatformInputManager.SetButtonDown(w[1]);
                Frame();
                return true;
            case "release":
                CrossPlatformInputManager.SetButtonUp(w[1]);
                Frame();
                return true;
            // The button is down for exactly one stepped frame, then released and stepped once
            // more.
            case "tap":
                CrossPlatformInputManager.SetButtonDown(w[1]);
                Frame();
                CrossPlatformInputManager.SetButtonUp(w[1]);
                Frame();
                return true;
            case "axis":
                // The axis is set in both input managers so a script reading either one sees the
                // value.
                CnInputManager.SetAxis(w[1], float.Parse(w[2]));
                CrossPlatformInputManager.SetAxis(w[1], float.Parse(w[2]));
                Frame();
                return true;
            case "key":
                // KeyCode names match in any case, so "key escape" works.
                Engine.PressKey(Enum.Parse<KeyCode>(w[1], true));
                Frame();
                return true;
            case "move":
                if ((go = Find(w[1])) == null)
                    return true;
                // The position is set directly in world space, with no physics move; one frame
                // follows so scripts see it.
                go.transform.position = new Vector3(float.Parse(w[2]), float.Parse(w[3]), float.Parse(w[4]));
                Frame();
                return true;
            case "show" when w[1] == "prefs":
                // Ordinal ordering keeps the printed preference list stable between runs.
                foreach (var p in Engine.Prefs.OrderBy(p => p.Key, StringComparer.Ordinal))
                    Console.WriteLine($"  {p.Key} = {p.Value}");
                return true;
            case "show":
                if ((go = Find(w[1])) != null)
                    Show(go);
                return true;
        }
        return false;
    }

    // Active objects by name or path first, then any object the scene builders made.
    static GameObject Find(string name)
    {
        // GameObject.Find sees only active objects; the fallback scans Made from the end, so the
        // most recently made match wins, skipping destroyed ones. The "/" prefix makes names match
        // whole path segments: "PauseScreen/BtnResume" matches "Canvas/PauseScreen/BtnResume" but
        // "Btn" does not match "BigBtn".
        GameObject go = GameObject.Find(name) ?? Scenes.Made.LastOrDefault(g => g && ("/" + PathOf(g.transform)).EndsWith("/" + name));
        if (go == null)
            Console.WriteLine("error: no object " + name);
        return go;
    }

    /// <summary>
    /// Builds the path from the root down, e.g. "Canvas/PauseScreen/BtnResume".
    /// </summary>
    static string PathOf(Transform t) => t.parent ? PathOf(t.parent) + "/" + t.name : t.name;

    // Calls a public handler as a scene's wiring would: Component.Method with its arguments (a
    // missing last one is passed as its default, e.g. a null PointerEventData).
    static void Call(GameObject go, string target, string[] args)
    {
        string[] cm = target.Split('.');
        // The component is matched by its type's short name, taking the first on the object; a
        // target without exactly one dot yields no component, and so the error below.
        Component c = cm.Length == 2 ? go.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == cm[0]) : null;
        // Among public methods of that name that can take all given arguments, the one with the
        // fewest parameters is chosen; any parameters past the given arguments receive defaults.
        MethodInfo m = c?.GetType().GetMethods().Where(x => x.Name == cm[1] && x.GetParameters().Length >= args.Length)
            .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
        if (m == null)
        {
            Console.WriteLine($"error: no handler {target} on {go.name}");
            return;
        }
        // Arguments are converted outside the try, so a bad number or enum name throws out to
        // Run's bad-arguments message rather than being logged here.
        object[] values = m.GetParameters().Select((p, i) => Convert(i < args.Length ? args[i] : null, p.ParameterType)).ToArray();
        try
        {
            object r = m.Invoke(c, values);
            // An IEnumerator result is run as a coroutine on the component itself, only when it is
            // a MonoBehaviour; other non-void results are printed.
            if (r is IEnumerator e && c is MonoBehaviour b)
                b.StartCoroutine(e);
            else if (m.ReturnType != typeof(void))
                Console.WriteLine("  = " + (Text(r) ?? r?.ToString() ?? "null"));
        }
        catch (TargetInvocationException e)
        {
            // Reflection wraps handler exceptions, so the inner one is logged to show the
            // handler's own error.
            Debug.LogError(e.InnerException);
        }
        // A frame is stepped even after a failed handler, so queued work still runs.
        Frame();
    }

    static object Convert(string arg, Type type)
    {
        if (arg == null)
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        if (type == typeof(string))
            return arg;
        if (type.IsEnum)
            return Enum.Parse(type, arg, true);
        if (type.IsPrimitive)
            return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        // Any other parameter type names an object by name or path: a GameObject parameter gets
        // the object, other types get its first component of that type, or null if none matches or
        // the object is not found.
        GameObject go = Find(arg);
        return go == null || type == typeof(GameObject) ? go : go.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
    }

    static void Show(GameObject go)
    {
        Console.WriteLine($"  {go.name}: active={go.activeSelf} inHierarchy={go.activeInHierarchy} layer={go.layer} tag={go.tag} position={go.transform.position} children={go.transform.childCount}");
        foreach (Component c in go.GetComponents<Component>())
        {
            // RectTransform is a Transform too, so UI transforms are skipped as well.
            if (c is Transform)
                continue;
            var parts = new List<string>();
            foreach (MemberInfo mi in c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                // Members inherited from UnityEngine.Object and Component, and isActiveAndEnabled,
                // are left out so only the component's own state is listed.
                if (mi.DeclaringType == typeof(UnityEngine.Object) || mi.DeclaringType == typeof(Component) || mi.Name == "isActiveAndEnabled")
                    continue;
                object v;
                try
                {
                    // Fields are read whatever their type; properties only when readable, not
                    // indexed and of a simple type. Methods, events and other properties give null
                    // and are omitted.
                    v = mi is FieldInfo f ? f.GetValue(c)
                        : mi is PropertyInfo p && p.CanRead && p.GetIndexParameters().Length == 0 && Simple(p.PropertyType) ? p.GetValue(c)
                        : null;
                }
                catch
                {
                    // A getter that throws hides only that member.
                    continue;
                }
                string s = Text(v);
                if (s != null)
                    parts.Add(mi.Name + "=" + s);
            }
            Console.WriteLine($"    {c.GetType().Name}: {string.Join(", ", parts)}");
        }
    }

    static bool Simple(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector3) || t == typeof(Color);

    static string Text(object v)
    {
        if (v == null)
            return null;
        // Floats show at most three decimals: 0.1234 prints "0.123", 2 prints "2".
        if (v is float f)
            return f.ToString("0.###");
        if (Simple(v.GetType()))
            return v.ToString();
        // A collection prints when one of its generic interfaces has a simple element type (a
        // float[] through IList<float>); each element goes through Text, and strings are excluded
        // so they are not listed as characters.
        if (v is IEnumerable list && !(v is string) && v.GetType().GetInterfaces().Any(i => i.IsGenericType && Simple(i.GetGenericArguments()[0])))
            return "[" + string.Join(", ", list.Cast<object>().Select(Text)) + "]";
        return null;
    }
}
