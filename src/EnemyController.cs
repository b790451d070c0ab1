/*
 * Drives the enemy side of a battle, whose HP also sets the enemy's height and the camera zoom.
 * "getReady" rolls HP and attack power for the current checkpoint and places the enemy. Each turn
 * the enemy grows by its attack damage, and reaching MaxHP sends "playerLose". Hits from guardians
 * and from the player lower HP, and HP at or below 0 sends "playerWin". EnemyHPDelta and
 * EnemyInitialHP in the shared enemy model record the change made within a turn, so "endTurn" can
 * animate the enemy from its start-of-turn HP. The other notifications pass animation cues on to
 * the view, the camera and the battle flow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class EnemyController : MVCElement , InGamePlayNotifiable , RegistrableInGameplayController

{
    #region Monobehaviour

    #endregion
    #region constructores
    public EnemyController(){
        
	}
    #endregion
    #region Monobehaviour
    void OnEnable()
    {
        StartCoroutine(WaitForMVCApplication());
    }
    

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

    public void OnInGamePlayNotification(string action, Object target, params object[] data)
    {
        switch (action)
        {
            case "getReady":
                // Chained flow: "startBattleAnimation" becomes "startBattle", and
                // "enemyWinsAnimation" becomes the camera's return to gameplay.
                GenerateEnemy();
                break;
            case "startBattleAnimation":
                app.InGamePlayNotify("startBattle");
                    break;
            case "damageZombiesWave":
                DamageEnemy(data);
                break;
            case "damageZombiesWaveWithPlayer":
                if (app.model.BattleModel.IsOnBattle)
                {
                    DamageEnemyWithPlayer();
                }
                break;
                case "nextTurn":
                // The zoom step is one per 10 HP, clamped to the zoom list. For example, HP 37
                // gives index 3, which becomes 2 with three zooms; a negative HP gives 0. An empty
                // zoomsList clamps to -1 and then to 0.
                app.inGameObjectReferences.cameraManager.currentCameraIndex = Mathf.FloorToInt(app.model.enemyModel.HP / 10f);
                if (app.inGameObjectReferences.cameraManager.currentCameraIndex >= app.inGameObjectReferences.cameraManager.zoomsList.Count)
                {
                    app.inGameObjectReferences.cameraManager.currentCameraIndex = app.inGameObjectReferences.cameraManager.zoomsList.Count - 1;
                }
                else if (app.inGameObjectReferences.cameraManager.currentCameraIndex < 0) {
                    app.inGameObjectReferences.cameraManager.currentCameraIndex = 0;
                }
                StartCoroutine( app.inGameObjectReferences.cameraManager.UpdateCamera());
                break;
                case "playerLose":
                app.view.enemyView.Win();
                break;

                case "enemyWinsAnimation":
                app.InGamePlayNotify("move.camera.to.gameplay.position");
                break;

                case "timeOut":
                app.view.enemyView.LoseTimeOut();
                break;

                case "endTurn":
                // Uses this turn's snapshot and delta before EnemyNextTurnActions overwrites them
                // below. A net change of 0 starts no movement.
                if (app.model.enemyModel.EnemyHPDelta != 0)
                {
                    app.model.enemyModel.moveCoroutine = StartCoroutine(app.view.enemyView.UpdateEnemyPosition(app.model.enemyModel.EnemyInitialHP, app.model.enemyModel.EnemyHPDelta));
                }
                EnemyNextTurnActions();
                
                break;
                    
        }

    }

    private void GenerateEnemy() {
        // currentCheckPoint is 1-based here, so it must be at least 1 and within the stage arrays.
        // HP is the stage's start value plus a random extra taken from the stage's random bound.
        app.model.enemyModel.HP = app.model.InGameplayModel.jsonData.gameData.stageCurseStart[app.model.WorldModel.currentCheckPoint - 1] + UnityEngine.Random.Range(0, app.model.InGameplayModel.jsonData.gameData.stageCurseRandom[app.model.WorldModel.currentCheckPoint - 1]);
        app.model.enemyModel.InitialHp = app.model.enemyModel.HP;
        app.model.enemyModel.AttackDamage = app.model.InGameplayModel.jsonData.gameData.stageEnemyPowerStart[app.model.WorldModel.currentCheckPoint - 1] + UnityEngine.Random.Range(0, app.model.InGameplayModel.jsonData.gameData.stageEnemyPowerRandom[app.model.WorldModel.currentCheckPoint - 1]);

        // X and Z come from InitialPosition, and the height grows with HP. For example, with this
        // object's y at 0, HP 40, enemyPositionPerHP 0.1 and enemyStartOffset 2, the enemy sits at
        // y 6.
        app.model.enemyModel.transform.position = new Vector3(app.model.enemyModel.InitialPosition.x, transform.position.y + (app.model.enemyModel.HP * app.model.InGameplayModel.jsonData.gameData.enemyPositionPerHP), app.model.enemyModel.InitialPosition.z) + (app.model.InGameplayModel.jsonData.gameData.enemyStartOffset) * Vector3.up;

        // The enemy view is enabled one second after placement.
        this.ExecuteDelayed(() => EnableEnemy(), 1.0f);
    }

    private void EnableEnemy() {
        app.view.enemyView.EnableEnemy();
    }

    private void EnemyNextTurnActions() {
        // Starts a new turn record. With HP 20 and AttackDamage 5, HP becomes 25 and the delta 5.
        // If a guardian hit of 3 follows, HP drops to 22 and the delta to 2, so the next "endTurn"
        // moves the enemy from 20 by 2.
        app.model.enemyModel.EnemyHPDelta = 0;
        app.model.enemyModel.EnemyInitialHP = app.model.enemyModel.HP;
        app.model.enemyModel.HP += app.model.enemyModel.AttackDamage;
        app.model.enemyModel.EnemyHPDelta = app.model.enemyModel.AttackDamage;

        // Growth is checked only here, so a loss happens at turn end and not on a hit.
        if (app.model.enemyModel.HP >= app.model.enemyModel.MaxHP)
        {
            app.InGamePlayNotify("playerLose");
        }
    }

    private void DamageEnemy(object[] data) {
        // Expects the damage in data[0]. A fractional value is rounded by Convert.ToInt32, for
        // example 2.5 becomes 2 and 3.5 becomes 4.
        int damage = System.Convert.ToInt32(data[0]);
        app.model.enemyModel.HP -= damage;
        app.model.enemyModel.EnemyHPDelta -= damage;


        app.view.enemyView.TakeHit();
        SoundManagerModel.instance.PlaySoundEffect("EnemyTakeHit");

        // At zero or below, the win is sent first, and then the enemy plays its lose view and pop
        // sound.
        if (app.model.enemyModel.HP <= 0)
        {
            app.InGamePlayNotify("playerWin");
            app.view.enemyView.Lose();
            SoundManagerModel.instance.PlaySoundEffect("EnemyPop");
        }
        else if (app.model.enemyModel.HP >= app.model.enemyModel.MaxHP)
        {

        }
        else if (app.model.enemyModel.HP < app.model.enemyModel.MaxHP)
        {
            if (app.model.enemyModel.moveCoroutine != null)
            {
                Debug.Log("null");    
                
            }
        }
        
    }
    /// <summary>
    /// The caller applies this only while IsOnBattle. Unlike guardian damage, it plays no hit
    /// animation and keeps the float damage as is.
    /// </summary>
    private void DamageEnemyWithPlayer() {
        float damage = app.model.PlayerModel.PlayerShootDamage;
        app.model.enemyModel.HP -= damage;
        app.model.enemyModel.EnemyHPDelta -= damage;
        SoundManagerModel.instance.PlaySoundEffect("EnemyTakeHitFromPlayer");
        if (app.model.enemyModel.HP <= 0)
        {
            app.InGamePlayNotify("playerWin");
            app.view.enemyView.Lose();
            SoundManagerModel.instance.PlaySoundEffect("EnemyPop");
        }
    }

    public void UnregisterInGameplayController(InGamePlayNotifiable inGamePlayController)
    {
        app.controller.InGameController.inGameplayControllers.Remove(inGamePlayController);
    }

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
    IEnumerator WaitForMVCApplication()
    {
        while (app == null)
        {
            yield return new WaitForEndOfFrame();
        }
        AddToInGameplayControllerList(this);
        app.mvcStart += new MVCApplication.MVCStart(MVCStart);
    }


    #endregion
}
