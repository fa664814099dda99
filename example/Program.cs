// Plays the Unity host's part: registers the scenes of Scenes.cs, loads StartScreen, runs its
// frames at 60 a second from typed commands and prints the screen whenever it changes.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const string Usage = "usage: wait SECONDS | key LeftArrow|RightArrow|S | mouse N | click StartGame|QuitGame|OnPauseButton|OnResumeButton|OnQuitButton";
    static string shown;

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("StartScreen");
        Frame();
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;) Command(line);
    }

    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length != 2) Console.WriteLine(Usage);
        else if (words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
            for (int frames = (int)Math.Round(seconds * 60); frames > 0 && !Engine.quit; frames--) Frame();
        else if (words[0] == "key" && Enum.IsDefined(typeof(KeyCode), words[1])) Input.keys.Add(Enum.Parse<KeyCode>(words[1]));
        else if (words[0] == "mouse" && int.TryParse(words[1], out var button)) Input.buttons.Add(button);
        else if (words[0] == "click" && Click(words[1])) Show();
        else Console.WriteLine(Usage);
    }

    /// <summary>A button calls a public method that takes nothing, of a behaviour in the scene.</summary>
    static bool Click(string method)
    {
        foreach (var behaviour in Engine.Active<MonoBehaviour>())
        {
            var called = behaviour.GetType().GetMethod(method, Type.EmptyTypes);
            if (called == null || called.DeclaringType != behaviour.GetType() || called.ReturnType != typeof(void)) continue;
            called.Invoke(behaviour, null);
            return true;
        }
        return false;
    }

    static void Frame()
    {
        Engine.Frame(1 / 60f);
        Show();
    }

    static void Show()
    {
        var screen = string.Join(" | ", Engine.Active<Text>().Select(text => text.text).Prepend(Engine.scene));
        if (screen != shown) Console.WriteLine(shown = screen);
    }
}
