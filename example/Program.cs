using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: hosts the first scene on the stand-in engine, then taps each WORD given, as a
/// finger would, on the active Button of that name; prints the visible texts and buttons, then
/// runs a second of frames.
/// Usage: dotnet run --project example -- WORD...
/// </summary>
public static class Program
{
    public static int Main(string[] words)
    {
        Host.echo = true;
        Host.AddScene(FirstScene.Name, FirstScene.Build);
        Host.LoadScene(FirstScene.Name);
        Host.Run(1f);

        foreach (string word in words)
        {
            Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.enabled && b.name == word);
            Console.WriteLine("> tap " + word);
            if (button == null)
            {
                Console.WriteLine("no active button named " + word);
                continue;
            }
            button.onClick.Invoke();
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != string.Empty))
                Console.WriteLine("  [" + text.name + "] " + text.text.Replace("\n", " / "));
            Console.WriteLine("  buttons: " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.enabled).Select(b => b.name)));
            Host.Run(1f);
        }
        return 0;
    }
}
