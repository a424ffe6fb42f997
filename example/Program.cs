// The start: plays the engine's part. It builds the scenes, boots the game to its menu, then reads
// commands from standard input, one a line: OBJECT METHOD [ARG], wait SECONDS, tree.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Start();
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    if (words[0] == "tree")
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, volume {AudioListener.volume}, timeScale {Time.timeScale}");
        foreach (var root in Engine.Objects.Where(g => g.transform.parent == null))
            Print(root.transform, "  ");
    }
    else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out float seconds))
        Engine.Play(seconds);
    else if (words.Length < 2 || GameObject.Find(words[0]) is not { } target)
        Console.WriteLine("no active object " + words[0]);
    else
        target.SendMessage(words[1], words.Length < 3 ? null : Argument(words[2]));
}

// A number goes as an int, the name of an active object as its Collider, other text as text.
static object Argument(string word)
{
    if (int.TryParse(word, out int number))
        return number;
    var target = GameObject.Find(word);
    return target ? (object)target.GetComponent<Collider>() : word;
}

static void Print(Transform t, string indent)
{
    Console.WriteLine($"{indent}{t.gameObject.name} {(t.gameObject.activeSelf ? "active" : "inactive")} at {t.position} {t.rotation}");
    for (int i = 0; i < t.childCount; i++)
        Print(t.GetChild(i), indent + "  ");
}
