/*
 * Runs the timing of a battle and what happens around it, reacting to notification strings once it
 * has registered itself in the in-game controller list. Starting a battle launches two coroutines:
 * one sends "nextTurn" then "endTurn" each turn, the other sends "endSecond" once a second. Both
 * wait frame by frame while the world model's pause flag is set, and both stop once
 * RealTimeFightSystem reports the battle over. The turn index and the battle seconds are kept in
 * the shared BattleModel, which other controllers read. Sending the camera back to gameplay resets
 * the seconds, counts toward an interstitial ad and saves guardian data.
 */
using UnityEngine;
using System.Collections;
using ES2;
using AppAdvisory.Ads;
using System;

public class BattleController : MVCElement,InGamePlayNotifiable,RegistrableInGameplayController
{

    #region Monobehaviour
    #endregion
    #region constructores
    public BattleController(){
        
	}
    #endregion
    #region Monobehaviour
    void OnEnable()
    {
        StartCoroutine(WaitForMVCApplication());
    }


    /// <summary>
    /// Skipped while app is null, because both the mvcStart subscription and the list removal go
    /// through app.
    /// </summary>
    void OnDisable()
    {
        if (app != null)
        {
            app.mvcStart -= new MVCApplication.MVCStart(MVCStart);
            UnregisterInGameplayController(this);
        }
    }
    #endregion
    #region MVC
    public void MVCStart() {

    }
    public void OnInGamePlayNotification (string action, UnityEngine.Object target, params object[] data)
	{
		switch (action) {
            case "endTurn":
                app.model.BattleModel.TurnIndex++;
                app.hudObjectReferences.battleHUDManager.SetBattleHUDValue();
                // Wraps so the index cycles through 0..NumberOfTurns-1. With 3 turns it goes 0, 1,
                // 2, and the step to 3 is reset to 0.
                if (app.model.BattleModel.TurnIndex == app.model.BattleModel.NumberOfTurns) {
                    app.model.BattleModel.TurnIndex = 0;
                }
		           
		           break;

                case "endSecond":
                    app.model.BattleModel.SecondsInBattle++;
                    break;

                case "move.camera.to.fight.position":
                    app.inGameObjectReferences.cameraManager.StartUpdateCameraStart();
                    break;

                case "move.camera.to.gameplay.position":
                    app.inGameObjectReferences.cameraManager.StartUpdateCameraToStandardPosition();
                    app.model.BattleModel.SecondsInBattle = 0;
                    // The "save.end.battle" notification lets the guardian controller save its
                    // model before SaveAllInFile writes the Guardians file.
                    TryToShowInterstitial();
                    app.InGamePlayNotify("save.end.battle");
                    PlayerPrefsManager.SaveAllInFile(Files.Guardians);
                    break;


		        case "playerLose":
                    app.model.BattleModel.IsOnBattle = false;
		           
		           break;

                case "playerWin":
                    app.model.BattleModel.IsOnBattle = false;

                    app.InGamePlayNotify("player.Win2");                    

                    break;

		        case "startBattle":
                    // Set before the coroutines start, so handlers that check IsOnBattle, such as
                    // the enemy's player-shot damage, apply from the first turn.
                    app.model.BattleModel.IsOnBattle = true;
                    StartCoroutine(BattleTurns());
                    StartCoroutine(BattleTimeline());
                    app.InGamePlayNotify("startBattle2");
                    break;

                case "player.shoot":
                    SoundManagerModel.instance.PlaySoundEffect("PlayerShoot");
                    app.InGamePlayNotify("damageZombiesWaveWithPlayer");
                    break;

                default:
                break;
	}
    }
    /// <summary>
    /// The counter climbs by one per call. When it already equals FightsIntervalForAd, the ad is
    /// shown and the counter resets to 0 instead. With an interval of 3 and a counter at 0, calls
    /// one to three raise it to 3 and the fourth call shows the ad, so there is one ad every
    /// interval + 1 battles.
    /// </summary>
    private void TryToShowInterstitial() {
        if (app.model.InGameplayModel.FightsForNextAd == app.model.InGameplayModel.FightsIntervalForAd )
        {
            AdsManager.instance.ShowInterstitial();
            app.model.InGameplayModel.FightsForNextAd = 0;
        }
        else
        {
            app.model.InGameplayModel.FightsForNextAd++;
        }

    }
    public void UnregisterInGameplayController(InGamePlayNotifiable inGamePlayController)
    {
        app.controller.InGameController.inGameplayControllers.Remove(inGamePlayController);
    }

    /// <summary>
    /// The list is created on first use, and nothing checks for duplicates. Each finished
    /// WaitForMVCApplication adds one entry, and each OnDisable removes one occurrence.
    /// </summary>
    public void AddToInGameplayControllerList(RegistrableInGameplayController controller)
    {
        if (app.controller.InGameController.inGameplayControllers == null)
        {
            app.controller.InGameController.inGameplayControllers = new System.Collections.Generic.List<InGamePlayNotifiable>();
        }
        app.controller.InGameController.inGameplayControllers.Add(controller as InGamePlayNotifiable);
    }
    #endregion
    #region co-routines
    /// <summary>
    /// Polls once per frame until the inherited app reference is set, then registers and
    /// subscribes. OnEnable starts it, so each enable repeats the registration.
    /// </summary>
    IEnumerator WaitForMVCApplication()
    {
        while (app == null)
        {
            yield return new WaitForEndOfFrame();
        }
        AddToInGameplayControllerList(this);
        app.mvcStart += new MVCApplication.MVCStart(MVCStart);
    }
    public IEnumerator BattleTurns() {
        while (RealTimeFightSystem.isOnBattle() == true)
        {
            if (!app.model.WorldModel.pauseBattle)
            {
                // "nextTurn" comes before "endTurn" so turn handlers read TurnIndex before it
                // advances. A paused pass waits one frame and sends nothing, which delays turns
                // without skipping any.
                app.InGamePlayNotify("nextTurn");
                app.InGamePlayNotify("endTurn");               
                yield return new WaitForSeconds(app.model.BattleModel.TurnDuration);
            }
            else if (app.model.WorldModel.pauseBattle)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        // Reached only after the fight has ended. "timeOut" is sent only when the counted seconds
        // have reached the configured duration.
        if (app.model.BattleModel.SecondsInBattle >= app.model.BattleModel.BattleDurationInSeconds)
        {
            app.InGamePlayNotify("timeOut");
        }
    }

    public IEnumerator BattleTimeline() {
        while (RealTimeFightSystem.isOnBattle() == true)
        {
            if (!app.model.WorldModel.pauseBattle)
            {                
                // A pass that starts while paused adds no second, so paused time is not counted
                // toward BattleDurationInSeconds.
                app.InGamePlayNotify("endSecond");
               
                yield return new WaitForSeconds(1);
            }
            else if (app.model.WorldModel.pauseBattle)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }
    #endregion
}
