using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// Plays the engine's part: loads the battle scene, then reads a line at a time. "wait S" runs the
/// clock S seconds and prints the enemy's and the camera's positions; "pause" and "resume" set the
/// world's pause flag, as the game's pause menu does; any other line is a notification with its
/// integer arguments, as the game's UI, animations and world send them.
/// </summary>
public static class Program
{
    public static void Main()
    {
        MVCApplication app = BattleScene.Load();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "wait")
            {
                EngineLoop.Run(float.Parse(words[1]));
                Console.WriteLine("enemy at " + app.model.enemyModel.transform.position + ", camera at " + app.inGameObjectReferences.cameraManager.transform.position);
            }
            else if (words[0] == "pause" || words[0] == "resume")
            {
                app.model.WorldModel.pauseBattle = words[0] == "pause";
            }
            else
            {
                app.InGamePlayNotify(words[0], words.Skip(1).Select(word => (object)int.Parse(word)).ToArray());
            }
        }
    }
}
