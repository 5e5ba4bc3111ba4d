using Host;
using UnityEngine;
using UnityEngine.SceneManagement;

// Starts at the Splash scene, which loads Main, and plays the commands read from standard input.
Scenes.Register();
SceneManager.LoadScene("Splash");
Engine.Run(0.1f);
for (var line = Console.ReadLine(); line != null; line = Console.ReadLine())
{
    Console.WriteLine("> " + line);
    Commands.Run(line, Console.Out);
}
