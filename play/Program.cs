// The start: the host's part of the game, as the Unity player would do it. It loads the first
// scene of the build list (or the scene named on the command line), then reads one command a line
// from standard input and runs the engine stand-in's frames.
using System;
using System.Globalization;
using UnityEngine;

Scenes.Register();
Engine.sceneChanged = name => Console.WriteLine("== scene " + name);
if (args.Length == 0) Engine.Start(0);
else if (!Engine.Start(args[0]))
{
    Console.WriteLine("no scene named " + args[0] + " in the build list");
    return;
}

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (word.Length == 0) continue;
    float[] n = new float[word.Length - 1];
    bool numbers = true;
    for (int i = 1; i < word.Length; i++)
        numbers &= float.TryParse(word[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i - 1]);

    if (word[0] == "click" && word.Length == 2)
    {
        if (!Scenes.Click(word[1])) Console.WriteLine("no active button named " + word[1]);
    }
    // Each pointer change is seen by the frame that follows it.
    else if ((word[0] == "down" || word[0] == "move") && word.Length == 3 && numbers)
    {
        Engine.SetPointer(n[0], n[1], word[0] == "down" || Input.GetMouseButton(0));
        Engine.Frame();
    }
    else if (word[0] == "up" && word.Length == 1)
    {
        Engine.SetPointer(Input.mousePosition.x, Input.mousePosition.y, false);
        Engine.Frame();
    }
    else if (word[0] == "wait" && word.Length == 2 && numbers)
        Engine.Run(n[0]);
    else if (word[0] == "show" && word.Length == 1)
        Scenes.Show();
    else
        Console.WriteLine("unknown command: " + line + " (click NAME, down X Y, move X Y, up, wait SECONDS, show)");
}
