// The start: does the Unity host's part. It builds the "Gameplay" scene, runs the frame loop at a
// fixed step, and reads commands from standard input, one a line; after each it prints the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The builder must be registered before LoadScene, because a scene with no builder loads empty.
GameplayScene.Register();
SceneManager.LoadScene("Gameplay");
// This frame runs every Start and the first Update, so the first printed screen shows the state
// after startup, not just after Awake.
Engine.Frame();
PrintScreen();

string line;
while ((line = Console.ReadLine()) != null)
{
    // The line splits into at most three parts, and the third keeps the rest of the line whole.
    // For example, "click Foo a b" gives the name Foo and the argument "a b"; Trim drops
    // surrounding spaces.
    string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    string name = words.Length > 1 ? words[1] : "";
    string arg = words.Length > 2 ? words[2].Trim() : null;
    switch (words[0])
    {
        case "click":
            Click(name, arg);
            // One frame runs after the click, so Start and Update of anything the button made or
            // enabled run before the screen prints.
            Engine.Frame();
            break;
        case "die":
            // The implicit bool test is false both when Instance was never set and when its object
            // has been destroyed.
            if (GameManager.Instance)
            {
                GameManager.Instance.PlayerDie();
            }
            Engine.Frame();
            break;
        // Seconds that don't parse as an invariant-culture float fall through to the default
        // branch, which prints the command list. Run rounds to whole frames of 0.02 s, so "wait 1"
        // runs 50 frames and a negative wait runs none.
        case "wait" when float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
            Engine.Run(seconds);
            break;
        case "show":
            Show(name);
            break;
        default:
            Console.WriteLine("commands: click NAME [ARG], die, wait SECONDS, show NAME");
            break;
    }
    // The screen prints after every line that is not blank, including lines that only printed the
    // command list.
    PrintScreen();
}

// Presses a UIManager button as its On Click would, with ARG as its argument.
static void Click(string name, string arg)
{
    // The name is matched exactly and case-sensitively against UIManager's public methods.
    MethodInfo method = typeof(UIManager).GetMethod(name);
    if (name == "BuyAdAway")
    {
        Console.WriteLine("BuyAdAway is the store's purchase callback: no purchase can be made here.");
    }
    else if (method == null || !UIManager.Instance)
    {
        Console.WriteLine("no button " + name + " on this screen");
    }
    else
    {
        try
        {
            // Every parameter is built from the same ARG, so a method with two float parameters
            // gets the same value twice.
            method.Invoke(UIManager.Instance, method.GetParameters().Select(p => Argument(p.ParameterType, arg)).ToArray());
        }
        catch (Exception e)
        {
            // Invoke wraps the button's own exception, so the inner one is shown. A
            // FormatException from parsing ARG is thrown outside Invoke, has no inner exception,
            // and is shown as it is.
            Exception error = e.InnerException ?? e;
            Console.WriteLine(error.GetType().Name + ": " + error.Message);
        }
    }
}

// A missing ARG counts as "0" for float and Text parameters. Any other parameter type gets ARG as
// a string, or null when there is none.
static object Argument(Type type, string arg)
{
    if (type == typeof(float))
    {
        return float.Parse(arg ?? "0", CultureInfo.InvariantCulture);
    }
    if (type == typeof(Text))
    {
        // The Text sits on a prefab object outside the engine's object list, so neither show nor
        // the screen print ever sees it.
        Text text = Engine.Prefab("Text").AddComponent<Text>();
        text.text = arg ?? "0";
        return text;
    }
    return arg;
}

static void Show(string name)
{
    // Takes the first object in creation order with that exact name, active or not. Placeholders
    // named after the same field in different scripts share a name.
    GameObject target = Engine.Objects.FirstOrDefault(o => o.name == name);
    if (target == null)
    {
        Console.WriteLine("no object " + name);
        return;
    }
    Animator animator = target.GetComponent<Animator>();
    Console.WriteLine(name + ": active " + target.activeSelf + ", position " + target.transform.position
        + ", rotation " + target.transform.rotation + ", animator: " + (animator == null ? "none" : animator.told ?? "nothing yet"));
}

// The fields' objects of a script, arrays opened.
static UnityEngine.Object[] Named(object script)
{
    // Flattens arrays one level and drops nulls and non-engine values such as strings.
    return GameplayScene.SerializedFields(script.GetType()).Select(f => f.GetValue(script))
        .SelectMany(v => v is Array items ? items.Cast<object>() : new[] { v }).OfType<UnityEngine.Object>().ToArray();
}

// The active scene, the game state, UIManager's active objects, and its Texts with the reward
// panel's while it shows.
static void PrintScreen()
{
    Console.WriteLine("== scene " + SceneManager.GetActiveScene().name + ", state " + (GameManager.Instance ? GameManager.Instance.GameState.ToString() : "-"));
    if (!UIManager.Instance)
    {
        return;
    }
    UnityEngine.Object[] named = Named(UIManager.Instance);
    // Components stand in for their objects, and Distinct removes an object that several fields
    // reach.
    var objects = named.Select(o => o as GameObject ?? (o as Component)?.gameObject).Where(g => g != null).Distinct();
    Console.WriteLine("active: " + string.Join(", ", objects.Where(g => g.activeSelf).Select(g => g.name)));
    // The reward panel's Texts are listed only while its object is active.
    Component panel = named.OfType<ZENBEVANGames.RewardedCoinsController>().First();
    foreach (Text text in named.Concat(panel.gameObject.activeSelf ? Named(panel) : new UnityEngine.Object[0]).OfType<Text>())
    {
        // Newlines are escaped, so each Text prints on one line.
        Console.WriteLine("  " + text.name + ": " + text.text.Replace("\n", "\\n"));
    }
}
