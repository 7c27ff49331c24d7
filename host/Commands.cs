using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Object = UnityEngine.Object;

/// <summary>
/// The device and the screen: one handler per command the start program reads. Tests call the
/// same handlers.
/// </summary>
public static class Commands
{
    public const float FrameTime = 1f / 60f;

    /// <summary>
    /// Runs one command line; a line that fails prints one line saying why.
    /// </summary>
    public static void Run(string aLine)
    {
        string[] words = aLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        try
        {
            switch (words[0])
            {
                case "wait": Wait(Number(words[1])); break;
                case "tap": Tap(int.Parse(words[1]), int.Parse(words[2])); break;
                case "drag": Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]), Number(words[5])); break;
                case "swipe": Swipe(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4])); break;
                case "hold": Hold(words[1], Number(words[2])); break;
                case "press": Press(words[1], words.Length > 2 ? words[2] : null); break;
                case "click": Click(words[1]); break;
                case "set": Set(words[1], words[2]); break;
                case "load": Load(aLine.Trim().Substring(4).Trim()); break;
                case "screen": Screen(); break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            Exception cause = e is TargetInvocationException ? e.InnerException : e;
            Console.WriteLine(words[0] + " failed: " + cause.GetType().Name + ": " + cause.Message);
        }
    }

    public static void Wait(float aSeconds)
    {
        int frames = (int)Math.Round(aSeconds / FrameTime);
        for (int i = 0; i < frames; i++)
        {
            StandIn.Step(FrameTime);
        }
    }

    /// <summary>
    /// Taps where the middle of board tile (aX, aZ), at its height, shows on screen: a press frame,
    /// then a release frame.
    /// </summary>
    public static void Tap(int aX, int aZ)
    {
        CBoard board = Object.FindObjectOfType<CBoard>();
        CTile tile = board != null ? board.GetTile(aX, aZ) : null;
        float height = tile != null ? tile.transform.position.y : 0f;
        Vector3 point = Camera.main.WorldToScreenPoint(new Vector3(aX + 0.5f, height, aZ + 0.5f));
        StandIn.Press(point);
        StandIn.Step(FrameTime);
        StandIn.Release(point);
        StandIn.Step(FrameTime);
    }

    /// <summary>
    /// Drags the mouse from one pixel to another over aSeconds: press, a move each frame, release.
    /// </summary>
    public static void Drag(float aX1, float aY1, float aX2, float aY2, float aSeconds)
    {
        int frames = Math.Max(1, (int)Math.Round(aSeconds / FrameTime));
        StandIn.Press(new Vector2(aX1, aY1));
        StandIn.Step(FrameTime);
        for (int i = 1; i <= frames; i++)
        {
            StandIn.MoveMouse(new Vector2(aX1 + (aX2 - aX1) * i / frames, aY1 + (aY2 - aY1) * i / frames));
            StandIn.Step(FrameTime);
        }
        StandIn.Release(new Vector2(aX2, aY2));
        StandIn.Step(FrameTime);
    }

    /// <summary>
    /// One finger: began, moved, ended, a frame each.
    /// </summary>
    public static void Swipe(float aX1, float aY1, float aX2, float aY2)
    {
        StandIn.Touch(0, new Vector2(aX1, aY1), TouchPhase.Began);
        StandIn.Step(FrameTime);
        StandIn.Touch(0, new Vector2(aX2, aY2), TouchPhase.Moved);
        StandIn.Step(FrameTime);
        StandIn.Touch(0, new Vector2(aX2, aY2), TouchPhase.Ended);
        StandIn.Step(FrameTime);
    }

    public static void Hold(string aKey, float aSeconds)
    {
        KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), aKey);
        StandIn.KeyDown(key);
        Wait(aSeconds);
        StandIn.KeyUp(key);
    }

    /// <summary>
    /// What a UI control does: calls the public method on the live object of that class, with an
    /// int, float or bool argument (or none); parameters left out take their defaults.
    /// </summary>
    public static object Press(string aClassMethod, string aArgument = null)
    {
        int dot = aClassMethod.LastIndexOf('.');
        Component target = Live(aClassMethod.Substring(0, dot));
        string name = aClassMethod.Substring(dot + 1);
        int given = aArgument == null ? 0 : 1;
        foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
        {
            ParameterInfo[] parameters = method.GetParameters();
            if (method.Name != name || parameters.Length < given || (parameters.Length > given && !parameters[given].IsOptional))
            {
                continue;
            }
            object[] arguments = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                arguments[i] = i < given ? Value(aArgument, parameters[i].ParameterType) : parameters[i].DefaultValue;
            }
            return method.Invoke(target, arguments);
        }
        throw new MissingMethodException(target.GetType().Name, name);
    }

    /// <summary>
    /// Clicks the Button on the active object of that name: its onClick listeners run.
    /// </summary>
    public static void Click(string aName)
    {
        GameObject go = GameObject.Find(aName);
        Button button = go != null ? go.GetComponent<Button>() : null;
        if (button == null || !button.interactable)
        {
            throw new ArgumentException("no active, interactable Button on " + aName);
        }
        button.onClick.Invoke();
    }

    /// <summary>
    /// Sets the value of the Slider, or the isOn of the Toggle, held in that field of the live
    /// object of that class, or on the active object of that name.
    /// </summary>
    public static void Set(string aClassField, string aValue)
    {
        int dot = aClassField.LastIndexOf('.');
        object control;
        if (dot < 0)
        {
            // A control no field holds (a video quality toggle): the one on the active object of that name.
            GameObject go = GameObject.Find(aClassField);
            control = go.GetComponent<Slider>() != null ? (object)go.GetComponent<Slider>() : go.GetComponent<Toggle>();
        }
        else
        {
            Component target = Live(aClassField.Substring(0, dot));
            string name = aClassField.Substring(dot + 1);
            FieldInfo field = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field == null)
            {
                throw new MissingFieldException(target.GetType().Name, name);
            }
            control = field.GetValue(target);
        }
        if (control is Slider)
        {
            ((Slider)control).value = Number(aValue);
        }
        else
        {
            ((Toggle)control).isOn = bool.Parse(aValue);
        }
    }

    /// <summary>
    /// Loads a scene at once by build index or name, as the editor's play of one scene.
    /// </summary>
    public static void Load(string aScene)
    {
        int index;
        if (int.TryParse(aScene, out index))
        {
            StandIn.LoadScene(index);
        }
        else
        {
            StandIn.LoadScene(aScene);
        }
    }

    /// <summary>
    /// Prints and returns what is on screen: each active UI object under the canvas, indented by
    /// depth, with its text if it has one. A panel whose Animator played its way out ("out",
    /// "exit") counts as gone.
    /// </summary>
    public static string Screen()
    {
        StringBuilder text = new StringBuilder();
        GameObject canvas = GameObject.Find(Build.CanvasName);
        if (canvas != null)
        {
            List(canvas.transform, 0, text);
        }
        Console.Write(text.ToString());
        return text.ToString();
    }

    static void List(Transform aParent, int aDepth, StringBuilder aText)
    {
        for (int i = 0; i < aParent.childCount; i++)
        {
            GameObject go = aParent.GetChild(i).gameObject;
            Animator animator = go.GetComponent<Animator>();
            if (!go.activeSelf || (animator != null && (animator.GetBool("out") || animator.GetBool("exit") || animator.GetBool("_exit"))))
            {
                continue;
            }
            aText.Append(' ', aDepth * 2).Append(go.name);
            Text label = go.GetComponent<Text>();
            TextMeshProUGUI labelPro = go.GetComponent<TextMeshProUGUI>();
            if (label != null)
            {
                aText.Append(": ").Append(label.text);
            }
            else if (labelPro != null)
            {
                aText.Append(": ").Append(labelPro.text);
            }
            else if (go.GetComponent<Slider>() != null)
            {
                aText.Append(": ").Append(go.GetComponent<Slider>().value.ToString(CultureInfo.InvariantCulture));
            }
            else if (go.GetComponent<Toggle>() != null)
            {
                aText.Append(": ").Append(go.GetComponent<Toggle>().isOn ? "on" : "off");
            }
            aText.AppendLine();
            List(go.transform, aDepth + 1, aText);
        }
    }

    /// <summary>
    /// The live object of the class of that name (a game or engine class).
    /// </summary>
    static Component Live(string aClass)
    {
        foreach (Assembly assembly in new[] { typeof(CGameManager).Assembly, typeof(Component).Assembly })
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (type.Name == aClass && typeof(Component).IsAssignableFrom(type))
                {
                    Component found = (Component)Object.FindObjectOfType(type);
                    if (found == null)
                    {
                        throw new ArgumentException("no live " + aClass);
                    }
                    return found;
                }
            }
        }
        throw new ArgumentException("no class " + aClass);
    }

    static object Value(string aText, Type aType)
    {
        if (aType == typeof(bool))
        {
            return bool.Parse(aText);
        }
        if (aType == typeof(float))
        {
            return Number(aText);
        }
        return int.Parse(aText, CultureInfo.InvariantCulture);
    }

    static float Number(string aText)
    {
        return float.Parse(aText, CultureInfo.InvariantCulture);
    }
}
