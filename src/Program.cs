/*
 * Drives the game from text commands on standard input and answers each one with a text dump of
 * the screen. Each line either clicks a named interactable button, or holds the given input words
 * for a number of frames, one by default. Begin must run first: it registers the scenes, queues
 * the menu scene and steps once. Screen lists texts, sliders, buttons and colliders by object
 * name, then counts every other object by name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Begin();
        string line;
        // Stops on quit or at the end of input.
        while (!Application.hasQuit && (line = System.Console.ReadLine()) != null)
            System.Console.Write(Run(line));
    }

    public static void Begin()
    {
        Application.hasQuit = false;
        Scenes.Register();
        SceneManager.LoadScene("GameMenu");
        Application.Step();
    }

    public static string Run(string line)
    {
        var words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        if (words.Length == 2 && words[0] == "click")
        {
            var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == words[1] && b.interactable);
            if (button == null)
                return "no button " + words[1] + "\n";
            button.onClick.Invoke();
            // With no words left, Hold gets an empty list and a single frame is stepped after the
            // click.
            words = new string[0];
        }
        else if (words.Length > 0 && int.TryParse(words[0], out var count))
        {
            // "30 w a" steps 30 frames holding w and a; zero or a negative count steps none but
            // still prints the screen.
            frames = count;
            words = words.Skip(1).ToArray();
        }
        Input.Hold(words);
        for (int i = 0; i < frames && !Application.hasQuit; i++)
            Application.Step();
        return Screen();
    }

    static string Screen()
    {
        var screen = new StringBuilder("== " + SceneManager.GetActiveScene().name + "\n");
        // Holds the objects already printed, so the last line counts only the others; an object
        // with two listed components prints twice.
        var shown = new HashSet<GameObject>();
        foreach (var text in Object.FindObjectsOfType<Text>())
            screen.Append($"{Show(text, shown)}: {text.text}\n");
        foreach (var slider in Object.FindObjectsOfType<Slider>())
            screen.Append($"{Show(slider, shown)}: {slider.value:F2}\n");
        foreach (var button in Object.FindObjectsOfType<Button>())
            screen.Append($"[{Show(button, shown)}]{(button.interactable ? "" : " (disabled)")}\n");
        foreach (var collider in Object.FindObjectsOfType<Collider>())
            screen.Append($"{Show(collider, shown)} at {collider.transform.position}{(collider.tag == "Player" ? Heading(collider.transform) : "")}\n");
        var rest = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => !shown.Contains(g));
        screen.Append(string.Join(", ", rest.GroupBy(g => g.name).Select(g => g.Key + " x" + g.Count())) + "\n");
        return screen.ToString();
    }

    static string Heading(Transform body)
    {
        var forward = body.forward;
        // The angle is measured from +z toward +x, and adding 360 keeps it in 0..360: forward
        // (1,0,0) gives 90, and (-1,0,0) gives -90+360 = 270.
        return $" heading {(System.MathF.Atan2(forward.x, forward.z) * 180 / System.MathF.PI + 360) % 360:F0}";
    }

    static string Show(Component component, HashSet<GameObject> shown)
    {
        shown.Add(component.gameObject);
        return component.gameObject.name;
    }
}
