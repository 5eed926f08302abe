/*
 * Turns each text command into calls on the game and on the simulated engine, so a script can play
 * without a screen. Execute picks the form by its first word and word count. Click and key then
 * advance Host by one frame of FrameSeconds, wait advances by as many frames as cover its seconds,
 * and show only prints. Click calls a public method by reflection, as a button would, and Show
 * prints the active Text and Image components.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The example's commands, one a line: click OBJECT METHOD [ARG], key KEYCODE, wait SECONDS, show.
/// </summary>
public static class Commands
{
    public const float FrameSeconds = 0.02f;

    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        if (words[0] == "click" && words.Length >= 3)
        {
            // Extra words are joined with single spaces into one argument: "click A B x y" passes
            // "x y".
            Click(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
            Host.RunFrame(FrameSeconds);
        }
        else if (words[0] == "key" && words.Length == 2 && Enum.TryParse(words[1], out KeyCode key))
        {
            Host.PressKey(key);
            Host.RunFrame(FrameSeconds);
        }
        else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // Frames round up, less 1e-4 for float error. For example, wait 0.05 is 2.5, so 3
            // frames. Wait 0.1 is about 5 and stays at 5 even if the float quotient lands just
            // above it. Zero or a negative wait runs no frames.
            for (int frames = (int)Math.Ceiling(seconds / FrameSeconds - 1e-4); frames > 0; frames--)
            {
                Host.RunFrame(FrameSeconds);
            }
        }
        else if (words[0] == "show" && words.Length == 1)
        {
            Show();
        }
        else
        {
            Console.WriteLine("Unknown command: " + line + " (commands: click OBJECT METHOD [ARG], key KEYCODE, wait SECONDS, show)");
        }
    }

    /// <summary>
    /// A tap on a button: the public method, on the object of that name (active or not) or one of its
    /// components.
    /// </summary>
    private static void Click(string objectName, string methodName, string argument)
    {
        GameObject target = Host.Objects.FirstOrDefault(g => g.name == objectName);
        if (target == null)
        {
            Console.WriteLine("No object named " + objectName);
            return;
        }
        int arity = argument == null ? 0 : 1;
        // The GameObject itself is searched before its components, in component order, and the
        // first method with that name and parameter count wins.
        foreach (object candidate in new object[] { target }.Concat(target.GetComponents<Component>()))
        {
            MethodInfo method = candidate.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == arity);
            if (method != null)
            {
                object[] args = arity == 0 ? null : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                // DoNotWrapExceptions lets the method's own exception reach Main's catch, so its
                // message is printed rather than a TargetInvocationException's.
                method.Invoke(candidate, BindingFlags.DoNotWrapExceptions, null, args, null);
                return;
            }
        }
        Console.WriteLine("No method " + methodName + (arity == 0 ? "()" : "(ARG)") + " on " + objectName);
    }

    /// <summary>
    /// The screen: every active Text and Image by object name, with its text or sprite.
    /// </summary>
    private static void Show()
    {
        foreach (GameObject go in Host.Objects.Where(g => g.activeInHierarchy))
        {
            string label = (go.transform.parent == null ? "" : go.transform.parent.name + "/") + go.name;
            Text text = go.GetComponent<Text>();
            if (text)
            {
                Console.WriteLine(label + ": \"" + text.text.Replace("\n", "\\n") + "\"");
            }
            Image image = go.GetComponent<Image>();
            if (image)
            {
                Console.WriteLine(label + ": [" + (image.sprite ? image.sprite.name : "none") + "]" + (image.color.Equals(Color.white) ? "" : " " + image.color));
            }
        }
    }
}
