/*
 * Drives the battle scene by sending named notifications, then checks the model, the printed text
 * and the saved guardian file. Each test gets its own scene and save folder from the base class,
 * so no state carries over between tests.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, where a fault could hide.
/// </summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void TurnIndexWrapsAtNumberOfTurnsAfterTheHUDSeesIt()
    {
        Notify("endTurn");
        Notify("endTurn");
        Notify("endTurn");
        // Three turn ends bring the index back to 0, yet the output still holds "turn 3", so the
        // HUD text must be written before the index wraps.
        Assert.Equal(0, app.model.BattleModel.TurnIndex);
        Assert.Contains("battle text: turn 3, 30 s left", Output);
    }

    [Fact]
    public void CameraZoomIndexIsClampedToTheZoomList()
    {
        Enemy.HP = 500;
        Notify("nextTurn");
        // A large enemy HP is expected to drive the index to 9, and a negative HP to 0.
        Assert.Equal(9, app.inGameObjectReferences.cameraManager.currentCameraIndex);
        Enemy.HP = -15;
        Notify("nextTurn");
        Assert.Equal(0, app.inGameObjectReferences.cameraManager.currentCameraIndex);
    }

    [Fact]
    public void InterstitialShowsAfterEachRunOfIntervalPlusOneFights()
    {
        app.model.InGameplayModel.FightsIntervalForAd = 2;
        int[] shown = new int[6];
        for (int fight = 0; fight < 6; fight++)
        {
            Notify("enemyWinsAnimation");
            // The regex counts every match in the whole output, so each entry is a running total
            // rather than a per-fight count.
            shown[fight] = Regex.Matches(Output, "interstitial shown").Count;
        }
        // With the interval at 2, the first ad shows after fight 3 and the next after fight 6,
        // which is once every three fights.
        Assert.Equal(new[] { 0, 0, 1, 1, 1, 2 }, shown);
    }

    [Fact]
    public void AGuardianJoinsTheFirstEmptySlot()
    {
        Notify("getReady");
        Notify("activate.blue", 1);
        Notify("activate.yellow", 1);
        Guardians.blueGuardian.ammo = 1;
        Notify("startBattleAnimation");
        EngineLoop.Run(2.1f);
        // After 2.1 s of battle animation, slot 0 is expected to be empty while yellow stays in
        // slot 1.
        Assert.Equal(GuardiansColors.none, Guardians.Guardians[0].guardianColor);
        // In a battle a guardian joins a second later, with the ammo saved for it.
        PlayerPrefsManager.StoreIntInMemory("ammogreen", 3, Files.Guardians);
        Notify("activate.green", 1);
        Assert.Contains("powers text: power", Output);
        // Green is not active yet when the notification is handled; it only takes the empty slot
        // after another 1.1 s.
        Assert.Null(Guardians.GetActiveGuardianByColor(GuardiansColors.green));
        EngineLoop.Run(1.1f);
        Assert.Same(Guardians.greenGuardian, Guardians.Guardians[0]);
        Assert.Equal(3, Guardians.greenGuardian.ammo);
        Assert.Equal(4, Guardians.greenGuardian.attackDamage);
        Assert.Same(Guardians.yellowGuardian, Guardians.Guardians[1]);
    }

    [Fact]
    public void AnAwakeGuardianIsShownAgainAndRefilled()
    {
        Notify("activate.yellow", 1);
        Guardians.yellowGuardian.ammo = 1;
        Notify("activate.yellow", 2);
        // Waking an already active yellow guardian at number 2 warns, replays its animation,
        // refills its ammo and writes the number to the save file.
        Assert.Contains("warning: change guardian yellow2", Output);
        Assert.Contains("yellow guardian animation: GuardianNumber = 2", Output);
        Assert.Equal(5, Guardians.yellowGuardian.ammo);
        Assert.Equal(3, Guardians.yellowGuardian.attackDamage);
        Assert.Contains("guardianNumberyellow=2", SavedFile);
    }
}
