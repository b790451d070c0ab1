/*
 * Checks the battle, enemy and guardian controllers through the notifications they hear. Each test
 * sends actions with Notify, advances the clock with EngineLoop.Run, and then checks the models,
 * the printed Output, the saved file and the list of actions heard. Runs of 1.1 s and 2.1 s step
 * just past a camera move (moveDuration 1 s) or a turn (TurnDuration 2 s), so the coroutines have
 * finished. Many tests begin with getReady so that the enemy has HP and an attack before it is
 * hit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the three controllers, started as the example starts it.
/// </summary>
public class JobTests : SceneTest
{
    /// <summary>
    /// Mirrors EnemyView.PositionForHP without the base position; the enemy starts at y = 0, so
    /// this is its expected height.
    /// </summary>
    float Height(float hp)
    {
        GameData gameData = app.model.InGameplayModel.jsonData.gameData;
        return hp * gameData.enemyPositionPerHP + gameData.enemyStartOffset;
    }

    [Fact]
    public void ControllersEnabledBeforeTheApplicationRegisterAndHearNotifications()
    {
        // Registration follows the order in which BattleScene.Load added the controllers; Take(3)
        // skips the list's fourth entry.
        Assert.Equal(new[] { typeof(BattleController), typeof(EnemyController), typeof(GuardiansController) },
            app.controller.InGameController.inGameplayControllers.Take(3).Select(x => x.GetType()));
        // A controller disabled and enabled again is registered once.
        foreach (MonoBehaviour controller in app.controller.InGameController.inGameplayControllers.Take(3).ToArray())
        {
            // Toggling fires the disable and enable callbacks; the count of 4 below shows that
            // re-enabling adds no duplicate.
            controller.enabled = false;
            controller.enabled = true;
        }
        Assert.Equal(4, app.controller.InGameController.inGameplayControllers.Count);
        Notify("endSecond");
        Notify("getReady");
        Notify("player.leave");
        // endSecond alone moves SecondsInBattle from 0 to 1.
        Assert.Equal(1, app.model.BattleModel.SecondsInBattle);
        Assert.True(Enemy.HP > 0);
        Assert.Contains("sound: GuardianGoToCheckpoint", Output);
    }

    [Fact]
    public void GetReadyGeneratesTheCheckpointsEnemyAndShowsItASecondLater()
    {
        Notify("getReady");
        // These are the ranges this test expects for the first checkpoint's enemy.
        Assert.InRange(Enemy.HP, 20, 29);
        Assert.InRange(Enemy.AttackDamage, 2, 4);
        // The enemy is placed at its height at once, not moved over time; the last argument
        // compares to 3 decimal places.
        Assert.Equal(Height(Enemy.HP), Enemy.transform.position.y, 3);
        Assert.Equal(10, Enemy.transform.position.z);
        // Together, 0.9 s and then 0.2 s bracket the one-second delay before the enemy is shown.
        EngineLoop.Run(0.9f);
        Assert.DoesNotContain("shown Enemy", Output);
        EngineLoop.Run(0.2f);
        Assert.Contains("shown Enemy", Output);
    }

    [Fact]
    public void StartBattleRunsBothLoopsBeforeStartBattle2()
    {
        Notify("startBattleAnimation");
        Assert.True(app.model.BattleModel.IsOnBattle);
        // startBattleAnimation fires a turn and a second straight away, so TurnIndex and
        // SecondsInBattle are already 1.
        Assert.Equal(new[] { "nextTurn", "endTurn", "endSecond", "startBattle2" }, heard.Take(4));
        EngineLoop.Run(2.01f);
        Assert.Equal(2, app.model.BattleModel.TurnIndex);
        // After 2.01 s the turn loop has stepped once more (1 to 2), and the second loop twice, at
        // 1 s and 2 s (1 to 3).
        Assert.Equal(3, app.model.BattleModel.SecondsInBattle);
    }

    [Fact]
    public void EndTurnMovesTheEnemyByTheTurnsNetChangeThenGrowsIt()
    {
        Notify("getReady");
        float hp = Enemy.HP;
        float attack = Enemy.AttackDamage;
        Notify("damageZombiesWave", 3);
        Notify("endTurn");
        Assert.Equal(1, app.model.BattleModel.TurnIndex);
        Assert.Contains("battle text: turn 1, 30 s left", Output);
        // End of turn grows the enemy by its attack. For example, with hp 25 and attack 3: 25 - 3
        // = 22, then 22 + 3 = 25.
        Assert.Equal(hp - 3 + attack, Enemy.HP);
        EngineLoop.Run(2.1f);
        // The move shows only the turn's change (-3), from EnemyInitialHP; the attack growth shows
        // in the next turn's move.
        Assert.Equal(Height(hp - 3), Enemy.transform.position.y, 3);
        Notify("endTurn");
        EngineLoop.Run(2.1f);
        Assert.Equal(Height(hp - 3 + attack), Enemy.transform.position.y, 3);
        Assert.DoesNotContain("playerLose", heard);
        // One more growth brings HP to exactly MaxHP, which makes the enemy win.
        Enemy.HP = Enemy.MaxHP - attack;
        Notify("endTurn");
        Assert.Contains("playerLose", heard);
    }

    [Fact]
    public void NextTurnZoomsTheCameraByTheEnemysHP()
    {
        // Each zoom covers 10 HP, so 37 HP floors to index 3, the position (0, 7, -11).
        Enemy.HP = 37;
        Notify("nextTurn");
        EngineLoop.Run(1.1f);
        Assert.Equal(app.inGameObjectReferences.cameraManager.zoomsList[3], CameraPosition);
    }

    [Fact]
    public void NextTurnFiresTheSlotsGuardianAndRemovesItAtZeroAmmo()
    {
        Notify("getReady");
        float hp = Enemy.HP;
        // Blue takes the first empty slot, slot 0, which the first nextTurn fires.
        Notify("activate.blue", 1);
        Guardians.blueGuardian.ammo = 1;
        Notify("startBattleAnimation");
        Assert.Single(Guardians.Projectiles);
        Assert.Equal(0, Guardians.blueGuardian.ammo);
        Assert.Contains("blue guardian animation: Shoot", Output);
        // guardianAmmo is 5 here, so the slider reads 0 out of 5.
        Assert.Contains("blue ammo slider: 0/5", Output);
        // Damage waits for the projectile's flight of DamageTurnIndex - 1 turns, here 1 × 2 s.
        Assert.DoesNotContain("damageZombiesWave", heard);
        EngineLoop.Run(2.1f);
        Assert.Contains("damageZombiesWave", heard);
        // Two end-of-turn growths (at 0 s and 2 s) and blue's damage of 2: for example, 25 + 2 × 3
        // - 2 = 29.
        Assert.Equal(hp + 2 * Enemy.AttackDamage - 2, Enemy.HP);
        Assert.Empty(Guardians.Projectiles);
        Assert.Contains("destroyed blue projectile", Output);
        Assert.Contains("hidden blue guardian", Output.Substring(Output.IndexOf("Shoot")));
        // With no ammo left, the guardian is hidden, its slot goes back to none, and isEnabled
        // false and ammo 0 are stored in memory.
        Assert.Equal(GuardiansColors.none, Guardians.Guardians[0].guardianColor);
        Assert.False(Guardians.blueGuardian.isEnabled);
        Assert.Equal(0, PlayerPrefsManager.GetIntInMemory("ammoblue", Files.Guardians));
        Assert.False(PlayerPrefsManager.GetBoolInMemory("isEnabledblue", Files.Guardians));
        // A guardian refilled before its removal stays.
        Notify("activate.blue", 1);
        EngineLoop.Run(1.5f);
        Guardians.blueGuardian.ammo = 1;
        EngineLoop.Run(2.5f);
        // The refill lands between the shot that emptied the ammo and the removal, so the removal
        // finds ammo left.
        Notify("ammo.blue");
        EngineLoop.Run(2.1f);
        Assert.Same(Guardians.blueGuardian, Guardians.Guardians[0]);
        Assert.True(Guardians.blueGuardian.isEnabled);
    }

    [Fact]
    public void DamageHitsTheEnemyAndWinsAtZero()
    {
        Notify("getReady");
        float hp = Enemy.HP;
        Notify("damageZombiesWave", 5);
        // Damage lowers HP at once and records it as EnemyHPDelta, which the end-of-turn move
        // replays.
        Assert.Equal(hp - 5, Enemy.HP);
        Assert.Equal(-5, Enemy.EnemyHPDelta);
        Assert.Contains("Enemy animation: TakeHit", Output);
        Assert.Contains("sound: EnemyTakeHit", Output);
        Assert.DoesNotContain("playerWin", heard);
        // 100 more takes HP below zero, which counts as the player's win.
        Notify("damageZombiesWave", 100);
        Assert.Contains("playerWin", heard);
        Assert.Contains("Enemy animation: Lose", Output);
        Assert.Contains("sound: EnemyPop", Output);
    }

    [Fact]
    public void PlayerShotHitsOnlyDuringABattle()
    {
        Notify("getReady");
        float hp = Enemy.HP;
        Notify("player.shoot");
        Assert.Contains("sound: PlayerShoot", Output);
        // Outside a battle the shot only plays its sound.
        Assert.Equal(hp, Enemy.HP);
        app.model.BattleModel.IsOnBattle = true;
        Notify("player.shoot");
        // PlayerShootDamage is 1, so HP drops by 1 with its own sound and no TakeHit animation.
        Assert.Equal(hp - app.model.PlayerModel.PlayerShootDamage, Enemy.HP);
        Assert.Equal(-app.model.PlayerModel.PlayerShootDamage, Enemy.EnemyHPDelta);
        Assert.Contains("sound: EnemyTakeHitFromPlayer", Output);
        Assert.DoesNotContain("animation: TakeHit", Output);
        // With HP at 1, one shot reaches 0, which wins like guardian damage does.
        Enemy.HP = 1;
        Notify("player.shoot");
        Assert.Contains("playerWin", heard);
        Assert.Contains("Enemy animation: Lose", Output);
        Assert.Contains("sound: EnemyPop", Output);
    }

    [Fact]
    public void PlayerWinEndsTheBattleAndDestroysProjectilesBeforeTheyHit()
    {
        Notify("getReady");
        Notify("activate.blue", 1);
        Notify("startBattleAnimation");
        Notify("playerWin");
        Assert.False(app.model.BattleModel.IsOnBattle);
        Assert.Contains("player.Win2", heard);
        // The win destroys the projectile still in flight.
        Assert.Empty(Guardians.Projectiles);
        Assert.Contains("destroyed blue projectile", Output);
        // The guardian's scheduled damage is skipped once the battle is over.
        EngineLoop.Run(3);
        // After 3 s, past the 2 s flight, no hit has been played.
        Assert.DoesNotContain("TakeHit", Output);
    }

    [Fact]
    public void EnemyWinsThenTheCameraReturnsAndTheGuardiansAreSaved()
    {
        Notify("activate.blue", 1);
        Notify("move.camera.to.fight.position");
        EngineLoop.Run(1.1f);
        app.model.BattleModel.IsOnBattle = true;
        Notify("playerLose");
        // Losing ends the battle and plays the enemy's Win animation.
        Assert.False(app.model.BattleModel.IsOnBattle);
        Assert.Contains("Enemy animation: Win", Output);
        app.model.BattleModel.SecondsInBattle = 7;
        Guardians.blueGuardian.ammo = 2;
        Notify("enemyWinsAnimation");
        EngineLoop.Run(1.1f);
        // enemyWinsAnimation sends the camera back, clears the seconds, counts a fight toward the
        // next ad (0 to 1) and writes the Guardians file.
        Assert.Equal(app.inGameObjectReferences.cameraManager.standardPosition, CameraPosition);
        Assert.Equal(0, app.model.BattleModel.SecondsInBattle);
        Assert.Equal(1, app.model.InGameplayModel.FightsForNextAd);
        Assert.Contains("ammoblue=2", SavedFile);
    }

    [Fact]
    public void TimeOutOnlyWhenTheBattleEndsAfterItsDuration()
    {
        app.model.BattleModel.BattleDurationInSeconds = 3;
        Notify("startBattleAnimation");
        Notify("playerLose");
        EngineLoop.Run(2.1f);
        // The first loss comes right after the start, before 3 seconds are counted, so it is an
        // ordinary loss.
        Assert.DoesNotContain("LoseTimeOut", Output);
        Notify("startBattleAnimation");
        EngineLoop.Run(1.5f);
        Notify("playerLose");
        EngineLoop.Run(2.1f);
        // The later loss, after another start and 1.5 s, comes once the 3-second duration has been
        // counted and plays LoseTimeOut.
        Assert.Contains("Enemy animation: LoseTimeOut", Output);
    }

    [Fact]
    public void PauseHoldsTurnsAndSeconds()
    {
        Notify("startBattleAnimation");
        app.model.WorldModel.pauseBattle = true;
        EngineLoop.Run(5);
        // Five paused seconds leave both counters at the 1 they got from the start.
        Assert.Equal(1, app.model.BattleModel.TurnIndex);
        Assert.Equal(1, app.model.BattleModel.SecondsInBattle);
        app.model.WorldModel.pauseBattle = false;
        EngineLoop.Run(0.1f);
        // Both waits had run out during the pause, so both counters step within 0.1 s of resuming.
        Assert.Equal(2, app.model.BattleModel.TurnIndex);
        Assert.Equal(2, app.model.BattleModel.SecondsInBattle);
    }

    [Fact]
    public void ActivateWakesAGuardianWithItsPowerAndSavesIt()
    {
        Notify("activate.blue", 2);
        Assert.Contains("warning: wake guardian blue2", Output);
        Assert.Contains("shown blue guardian", Output);
        Assert.Contains("blue guardian animation: GuardianNumber = 2", Output);
        Assert.Same(Guardians.blueGuardian, Guardians.Guardians[0]);
        // Activation fills ammo to guardianAmmo (5) and writes isEnabledblue=True to the file at
        // once.
        Assert.Equal(5, Guardians.blueGuardian.ammo);
        Assert.Equal(2, Guardians.blueGuardian.attackDamage);
        Assert.Contains("blue ammo slider: 5/5", Output);
        Assert.Contains("isEnabledblue=True", SavedFile);
    }

    [Fact]
    public void ChangeShowsANewNumberAndAmmoRefills()
    {
        for (int i = 0; i < Colours.Length; i++)
        {
            Notify("activate." + Colours[i], 1);
            ColourGuardian(i).ammo = 2;
            Notify("change." + Colours[i], 2);
            Assert.Equal(2, ColourGuardian(i).guardianNumber);
            Assert.Contains(Colours[i] + " guardian animation: GuardianNumber = 2", Output);
            Assert.Contains("guardianNumber" + Colours[i] + "=2", SavedFile);
            Assert.Contains("ammo" + Colours[i] + "=5", SavedFile);
            Assert.Equal(5, ColourGuardian(i).ammo);
            ColourGuardian(i).ammo = 1;
            // Output.Length marks where this step's printing begins, so the Substring checks below
            // look only at the refill.
            int mark = Output.Length;
            Notify("ammo." + Colours[i]);
            // ammo.X refills to full, prints the colour's refill warning and updates that slider.
            Assert.Equal(5, ColourGuardian(i).ammo);
            Assert.Contains(Colours[i] + "Refill ammo", Output.Substring(mark));
            Assert.Contains(Colours[i] + " ammo slider: 5/5", Output.Substring(mark));
        }
    }

    [Fact]
    public void UnlockedGuardianActivatesRefillsOrChangesWithoutTheSlider()
    {
        for (int i = 0; i < Colours.Length; i++)
        {
            // (GuardiansColors)(i + 1) gives blue, yellow and then green.
            Guardians.lastUnlockedGuardian = new Guardian { guardianColor = (GuardiansColors)(i + 1), guardianNumber = 1 };
            Notify("set.unlocked.guardian");
            Assert.Contains("activate." + Colours[i], heard);
            ColourGuardian(i).ammo = 2;
            // Same colour and number with ammo below full: the unlock becomes a refill.
            Notify("set.unlocked.guardian");
            Assert.Contains("ammo." + Colours[i], heard);
            Assert.Equal(5, ColourGuardian(i).ammo);
            // A different number on the same colour: the unlock becomes a change.
            Guardians.lastUnlockedGuardian.guardianNumber = 2;
            Notify("set.unlocked.guardian");
            Assert.Contains("change." + Colours[i], heard);
            Assert.Equal(2, ColourGuardian(i).guardianNumber);
        }
        // The unlock path never sets the ammo slider, while a direct ammo.blue does.
        Assert.DoesNotContain("ammo slider", Output);
        Notify("ammo.blue");
        Assert.Contains("blue ammo slider: 5/5", Output);
    }

    [Fact]
    public void MoveCameraToFightPosition()
    {
        Notify("move.camera.to.fight.position");
        EngineLoop.Run(1.1f);
        Assert.Equal(app.inGameObjectReferences.cameraManager.fightPosition, CameraPosition);
    }

    [Fact]
    public void InitiateShowsTheSavedGuardiansAndRecordsShootPositions()
    {
        foreach (string colour in Colours)
        {
            Notify("activate." + colour, 2);
        }
        // The reload reads the activations saved to the file; app is reassigned because Load
        // builds a new application.
        app = BattleScene.Load();
        int mark = Output.Length;
        Notify("initiate.guardians");
        string printed = Output.Substring(mark);
        foreach (string colour in Colours)
        {
            Assert.Contains("warning: wake guardian on start " + colour + "2", printed);
            Assert.Contains("shown " + colour + " guardian", printed);
        }
        Assert.Contains("blue guardian animation: GuardianNumber = 2", printed);
        Assert.Contains("blue ammo slider: 5/5", printed);
        // Green's GameObject sits at x = 3 × 2 - 3 = 3, and initiate.guardians records that
        // position.
        Assert.Equal(new Vector3(3, 0, 0), app.view.guardiansView.shootPositions[2]);
    }

    [Fact]
    public void PlayerLeavePlaysTheGuardiansLeave()
    {
        Notify("player.leave");
        // Every guardian gets the Leave trigger, and the sound plays once.
        Assert.Contains("green guardian animation: Leave", Output);
        Assert.Contains("sound: GuardianGoToCheckpoint", Output);
    }

    [Fact]
    public void SavedGuardiansComeBackOnANewStart()
    {
        Notify("activate.blue", 1);
        Guardians.blueGuardian.ammo = 3;
        Notify("save.end.battle");
        // save.end.battle stores the values in memory and save.to.disk writes the file; the
        // reload's GuardiansModel.Awake reads it back.
        Notify("save.to.disk");
        app = BattleScene.Load();
        Assert.Same(Guardians.blueGuardian, Guardians.Guardians[0]);
        Assert.True(Guardians.blueGuardian.isEnabled);
        Assert.Equal(3, Guardians.blueGuardian.ammo);
        Assert.Equal(1, Guardians.blueGuardian.guardianNumber);
        // A guardian with number 1 has attackDamage 2, saved and read back.
        Assert.Equal(2, Guardians.blueGuardian.attackDamage);
        // Only blue was saved as enabled, so slot 1 stays empty.
        Assert.Equal(GuardiansColors.none, Guardians.Guardians[1].guardianColor);
    }
}
