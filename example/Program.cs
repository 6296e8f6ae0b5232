using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the host's part: starts the game as the first scene would, then turns the commands typed
/// on standard input into frames, clicks and drags, and prints what the UI shows.
/// </summary>
public class Program
{
    private const float FRAME = 1 / 30f;

    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        new GameObject("GameLauncher").AddComponent<GameLauncher>();
        StandInPlayer.Tick(FRAME);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] args = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (args.Length > 0)
            {
                RunCommand(args);
                StandInPlayer.Tick(FRAME);
            }
        }
    }

    private static void RunCommand(string[] args)
    {
        float dx, dy, seconds;
        if (args[0] == "screen" && args.Length == 1)
        {
            Transform canvas = FindCanvas();
            for (int i = 0; i < canvas.childCount; i++)
            {
                PrintNode(canvas.GetChild(i), canvas.GetChild(i).name, true);
            }
        }
        else if (args[0] == "click" && args.Length == 2)
        {
            Transform tran = FindNode(args[1]);
            if (tran != null && !StandInPlayer.Click(tran))
            {
                Console.WriteLine("error: cannot click " + args[1]);
            }
        }
        else if (args[0] == "drag" && args.Length == 4 && TryParse(args[2], out dx) && TryParse(args[3], out dy))
        {
            Transform tran = FindNode(args[1]);
            if (tran != null && !StandInPlayer.Drag(tran, new Vector2(dx, dy)))
            {
                Console.WriteLine("error: cannot drag " + args[1]);
            }
        }
        else if (args[0] == "wait" && args.Length == 2 && TryParse(args[1], out seconds))
        {
            for (float time = 0; time < seconds - 0.0001f; time += FRAME)
            {
                StandInPlayer.Tick(FRAME);
            }
        }
        else
        {
            Console.WriteLine("error: unknown command: " + string.Join(" ", args));
        }
    }

    private static bool TryParse(string text, out float value)
    {
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// The canvas is the live root object that holds a Canvas.
    /// </summary>
    private static Transform FindCanvas()
    {
        return StandInPlayer.RootObjects.First(obj => obj.GetComponent<Canvas>() != null).transform;
    }

    private static Transform FindNode(string path)
    {
        Transform tran = FindCanvas().Find(path);
        if (tran == null)
        {
            Console.WriteLine("error: no node " + path);
        }
        return tran;
    }

    /// <summary>
    /// Prints an active node that has a text or a control, or no children (a dialog's root
    /// always), then its children; a control's line takes the texts under it. A CanvasGroup at alpha 0 hides its
    /// whole subtree.
    /// </summary>
    private static void PrintNode(Transform tran, string path, bool isDialog)
    {
        if (!IsShown(tran))
        {
            return;
        }
        Selectable selectable = tran.GetComponent<Selectable>();
        string line = path;
        if (selectable != null)
        {
            Toggle toggle = selectable as Toggle;
            line += toggle != null ? (toggle.isOn ? " [on]" : " [off]") : " [button]";
            line += selectable.interactable ? "" : " [disabled]";
            Console.WriteLine(line + Texts(tran));
            return;
        }
        Text text = tran.GetComponent<Text>();
        if (text != null && text.text != "")
        {
            line += " " + Quote(text.text);
        }
        if (isDialog || line != path || tran.childCount == 0)
        {
            Console.WriteLine(line);
        }
        for (int i = 0; i < tran.childCount; i++)
        {
            PrintNode(tran.GetChild(i), path + "/" + tran.GetChild(i).name, false);
        }
    }

    private static bool IsShown(Transform tran)
    {
        CanvasGroup group = tran.GetComponent<CanvasGroup>();
        return tran.gameObject.activeSelf && (group == null || group.alpha > 0);
    }

    /// <summary>
    /// The shown texts under a control.
    /// </summary>
    private static string Texts(Transform tran)
    {
        string texts = "";
        for (int i = 0; i < tran.childCount; i++)
        {
            Transform child = tran.GetChild(i);
            Text text = child.GetComponent<Text>();
            if (IsShown(child))
            {
                texts += (text != null && text.text != "" ? " " + Quote(text.text) : "") + Texts(child);
            }
        }
        return texts;
    }

    private static string Quote(string text)
    {
        return "\"" + text.Replace("\n", "\\n") + "\"";
    }
}
