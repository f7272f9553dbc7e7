using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one world a process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh, with nothing saved, on the scene the host builds, in English.
/// </summary>
public abstract class GameTest
{
    readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests"));
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        Console.SetOut(log);
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        GameManager.isRestart = false;
        GameplayScene.Register();
        StartProgram();
    }

    // As if the program started again: only what is saved is kept.
    protected static void StartProgram()
    {
        Engine.Reset();
        SceneManager.LoadScene("Gameplay");
        Engine.Frame();
    }

    protected static UIManager UI => UIManager.Instance;

    // A button's press, as its On Click does it, and the frame it falls in.
    protected static void Click(Action press)
    {
        press();
        Engine.Frame();
    }

    // What was logged since the last call.
    protected string Log()
    {
        string text = log.ToString();
        log.GetStringBuilder().Clear();
        return text;
    }

    static FieldInfo FieldOf(object target, string field) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    protected static T Get<T>(object target, string field) => (T)FieldOf(target, field).GetValue(target);

    protected static void Set(object target, string field, object value) => FieldOf(target, field).SetValue(target, value);

    protected static T Field<T>(string field) => Get<T>(UI, field);

    protected static bool Shown(string field) => Field<object>(field) switch
    {
        GameObject g => g.activeSelf,
        Component c => c.gameObject.activeSelf,
        _ => throw new ArgumentException(field)
    };

    protected static string TextOf(string field) => Field<UnityEngine.UI.Text>(field).text;

    protected static Animator Model => PlayerController.Instance.transform.GetChild(0).GetComponent<Animator>();
}
