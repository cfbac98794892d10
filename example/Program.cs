// The start: runs the menu and the level on the engine stand-in. Each line of standard input is a KeyCode name
// (held down for one frame), a number of frames to step, or "click NAME"; the status follows each line.
using System;
using UnityEngine;

Game.Open(0);
Console.WriteLine(Game.Status());
for (string line; !Application.quitRequested && (line = Console.ReadLine()) != null;)
{
    if (line.Trim() == "") continue;
    Console.WriteLine("> " + line.Trim());
    Game.Play(line.Trim());
    Console.WriteLine(Game.Status());
}
if (Application.quitRequested) Console.WriteLine("The game quit.");
