/*
 * Prepares each test by pointing the save path at a new temporary folder and capturing console
 * output before the scene loads. It then registers itself as a gameplay listener and records the
 * name of every action it hears. Short properties give tests direct access to the models and the
 * camera.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's scene with a fresh save folder, keeps what it prints and what it notifies.
/// </summary>
public abstract class SceneTest : InGamePlayNotifiable
{
    protected MVCApplication app;
    protected List<string> heard = new List<string>();
    readonly StringWriter printed = new StringWriter();
    /// <summary>
    /// The folder name is random and is made once per test-class instance, so tests never share
    /// save files.
    /// </summary>
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    protected SceneTest()
    {
        // Both the save path and the output capture must be set before Load, or anything written
        // while the scene loads would be missed.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveFolder);
        Console.SetOut(printed);
        app = BattleScene.Load();
        app.controller.InGameController.inGameplayControllers.Add(this);
    }

    public void OnInGamePlayNotification(string action, UnityEngine.Object target, params object[] data)
    {
        // Only the action name is kept; the target and data are dropped.
        heard.Add(action);
    }

    protected string Output { get { return printed.ToString(); } }

    protected void Notify(string action, params object[] data)
    {
        app.InGamePlayNotify(action, data);
    }

    protected EnemyModel Enemy { get { return app.model.enemyModel; } }
    protected GuardiansModel Guardians { get { return app.model.GuardiansModel; } }
    protected Vector3 CameraPosition { get { return app.inGameObjectReferences.cameraManager.transform.position; } }
    protected static readonly string[] Colours = { "blue", "yellow", "green" };

    protected Guardian ColourGuardian(int index)
    {
        // The index order is 0 blue, 1 yellow, 2 green, the same order as Colours.
        return new[] { Guardians.blueGuardian, Guardians.yellowGuardian, Guardians.greenGuardian }[index];
    }

    /// <summary>
    /// The file is read again on each access, so the call throws if nothing has saved the guardians
    /// yet.
    /// </summary>
    protected string SavedFile { get { return File.ReadAllText(Path.Combine(saveFolder, "Guardians.txt")); } }
}
