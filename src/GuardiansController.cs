/*
 * Manages the three coloured guardian slots: which guardian number fills each colour, and its
 * ammo, damage and saving. On each "nextTurn" the guardian at BattleModel.TurnIndex shoots and
 * loses one ammo. After DamageTurnIndex turns it sends "damageZombiesWave" with its attack damage.
 * A guardian that runs out is removed one turn later unless it was refilled. Unlocking goes
 * through GetUnlockedGuardian, which re-enters this controller with an "ammo.", "change." or
 * "activate." notification for the colour. Saving is two steps, "save.player.stopped" into the
 * model's store and then "save.to.disk".
 */
using UnityEngine;
using System.Collections;
using ES2;
using DradeVo.Util;
using System.Collections.Generic;
using System.Linq;
public class GuardiansController : MVCElement , InGamePlayNotifiable , RegistrableInGameplayController
{
    #region Monobehaviour
    #endregion
    #region constructores
    public GuardiansController(){
        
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
    public void OnInGamePlayNotification (string action, Object target, params object[] data)
	{
		switch (action) {
		case "nextTurn":
                // TurnIndex must be a valid index into Guardians. A slot of colour none fires no
                // projectile and uses no ammo, but still runs GuardianShoot and ScheduleDamage;
                // ScheduleDamage then sends nothing for it.
                Guardian guardian = app.model.GuardiansModel.Guardians[app.model.BattleModel.TurnIndex];
                if (app.model.GuardiansModel.Guardians[app.model.BattleModel.TurnIndex].guardianColor != GuardiansColors.none)
                {
                    StartCoroutine(app.view.guardiansView.ShootProjectile(app.model.GuardiansModel.Guardians[app.model.BattleModel.TurnIndex].guardianColor));
                    
                    app.model.GuardiansModel.Guardians[app.model.BattleModel.TurnIndex].ammo--;
                    app.hudObjectReferences.guardianHUDmanager.SetAmmoSliderCurrentValue();
                    // Removal is scheduled only when ammo lands exactly on 0, and the shot just
                    // fired still counts.
                    if (app.model.GuardiansModel.Guardians[app.model.BattleModel.TurnIndex].ammo == 0)
                    {
                        BlowUpGuardian(app.model.GuardiansModel.Guardians[app.model.BattleModel.TurnIndex]);
                    }
                }
                app.view.guardiansView.GuardianShoot(guardian);
                StartCoroutine( ScheduleDamage(guardian));
                break;

            case "initiate.guardians":
                    InitiateGuardians();
                    break;
            case "activate.blue":
                    // The cast unboxes data[0], so the value must be a boxed int;
                    // GetUnlockedGuardian passes an int.
                    GuardianStatusCheck(app.model.GuardiansModel.blueGuardian,(int)data[0]);
                    break;

            case "activate.yellow":
                GuardianStatusCheck(app.model.GuardiansModel.yellowGuardian, (int)data[0]);
                break;

            case "activate.green":
                GuardianStatusCheck(app.model.GuardiansModel.greenGuardian, (int)data[0]);
                break;

            case "change.blue":
                 app.view.guardiansView.ActivateGuardian(GuardiansColors.blue, (int)data[0]);
                 app.model.GuardiansModel.blueGuardian.GuardianNumber = (int)data[0];
                 // A swap to a different guardian number always refills that colour fully, before
                 // it is saved.
                 RefillGuardianAmmo(GuardiansColors.blue);
                // The model is saved to the store first so that "save.to.disk" writes the new
                // number and the full ammo.
                app.InGamePlayNotify("save.player.stopped");
                app.InGamePlayNotify("save.to.disk");
                
                 break;


            case "change.yellow":
                 app.view.guardiansView.ActivateGuardian(GuardiansColors.yellow, (int)data[0]);
                 app.model.GuardiansModel.yellowGuardian.GuardianNumber = (int)data[0];
                 RefillGuardianAmmo(GuardiansColors.yellow);
                    app.InGamePlayNotify("save.player.stopped");
                    app.InGamePlayNotify("save.to.disk");
                    
                 break;


            case "change.green":
                 app.view.guardiansView.ActivateGuardian(GuardiansColors.green, (int)data[0]);
                 app.model.GuardiansModel.greenGuardian.GuardianNumber = (int)data[0];
                 RefillGuardianAmmo(GuardiansColors.green);
                    app.InGamePlayNotify("save.player.stopped");
                    app.InGamePlayNotify("save.to.disk");
                    
                 break;





                 case "ammo.blue":
                 RefillGuardianAmmo(GuardiansColors.blue);                     
                     break;
                 case "ammo.yellow":
                 RefillGuardianAmmo(GuardiansColors.yellow);                       
                     break;
                 case "ammo.green":
                 RefillGuardianAmmo(GuardiansColors.green);                    
                     break;
                 case "player.leave":
                     app.view.guardiansView.GuardiansLeave();
                     SoundManagerModel.instance.PlaySoundEffect("GuardianGoToCheckpoint");
                     break;

                 case "save.player.stopped":
                     app.model.GuardiansModel.SaveModelData();
                     break;

                 case "save.end.battle":
                     app.model.GuardiansModel.SaveModelData();
                     break;

                 case "save.to.disk":
                     PlayerPrefsManager.SaveAllInFile(Files.Guardians);
                     break;

                 case "playerWin":
                    if(app.model.GuardiansModel.Projectiles!=null)
                    {
                         // The count is read once before the loop. Null entries are skipped, and
                         // the list is emptied afterward so no stale references stay.
                         for (int count = app.model.GuardiansModel.Projectiles.Count, i = 0; i < count; i++)
                         {
                            if(app.model.GuardiansModel.Projectiles[i]!= null)Destroy(app.model.GuardiansModel.Projectiles[i]);
                         }
                         
                        app.model.GuardiansModel.Projectiles.Clear();
                    }
                    
                     break;

                case "set.unlocked.guardian":
                    // The flag is set before the call, so the one refill the chosen branch
                    // triggers skips the HUD slider refresh and clears the flag.
                    app.model.GuardiansModel.isUnlockingGuardian = true;
                    GetUnlockedGuardian(app.model.GuardiansModel.lastUnlockedGuardian.guardianColor, app.model.GuardiansModel.lastUnlockedGuardian.GuardianNumber);
                    break;

                default:
                break;
	    }
    }

    /// <summary>
    /// Three outcomes per colour: if the same number is already active, only ammo is refilled; if a
    /// different number is active, it is swapped; if nothing is active, it is activated.
    /// </summary>
    public void GetUnlockedGuardian(GuardiansColors guardianColor,int guardianNumber) {       
            // Is null when no guardian of this colour is active. A colour that is none of the
            // three sends nothing.
            Guardian currentUnlockedGuardian = app.model.GuardiansModel.GetActiveGuardianByColor(guardianColor);
                if (guardianColor == GuardiansColors.blue)
                {
                    if (currentUnlockedGuardian != null && currentUnlockedGuardian.guardianNumber == guardianNumber)
                    {
                        app.InGamePlayNotify("ammo.blue", guardianNumber);
                    }
                    else if (currentUnlockedGuardian != null)
                    {
                        app.InGamePlayNotify("change.blue", guardianNumber);
                    }
                    else
                    {
                        app.InGamePlayNotify("activate.blue", guardianNumber);
                    }
                }
                else if (guardianColor == GuardiansColors.yellow)
                {
                    if (currentUnlockedGuardian != null && currentUnlockedGuardian.guardianNumber == guardianNumber)
                    {
                        app.InGamePlayNotify("ammo.yellow", guardianNumber);
                    }
                    else if (currentUnlockedGuardian != null)
                    {
                        app.InGamePlayNotify("change.yellow", guardianNumber);
                    }
                    else
                    {
                        app.InGamePlayNotify("activate.yellow", guardianNumber);
                    }
                }
                else if (guardianColor == GuardiansColors.green)
                {
                    if (currentUnlockedGuardian != null && currentUnlockedGuardian.guardianNumber == guardianNumber)
                    {
                        app.InGamePlayNotify("ammo.green", guardianNumber);
                    }
                    else if (currentUnlockedGuardian != null)
                    {
                        app.InGamePlayNotify("change.green", guardianNumber);
                    }
                    else
                    {
                        app.InGamePlayNotify("activate.green", guardianNumber);
                    }
                }
    }

    /// <summary>
    /// Only already enabled guardians are shown. Shoot positions are read after all three
    /// activations.
    /// </summary>
    public void InitiateGuardians() {
        InitialWakeGuardian(app.model.GuardiansModel.blueGuardian);
        InitialWakeGuardian(app.model.GuardiansModel.yellowGuardian);
        InitialWakeGuardian(app.model.GuardiansModel.greenGuardian);
        app.view.guardiansView.GetGuardiansShootPosition();
    }

    /// <summary>
    /// Sets the number before waking, so both branches of WakeGuardian show the requested guardian.
    /// </summary>
    private void GuardianStatusCheck(Guardian guardian,int guardianNumber) {
        guardian.guardianNumber = guardianNumber;
        WakeGuardian(guardian);
    }

    private void WakeGuardian(Guardian guardian, float delay = 1f) {
        // A new guardian is shown at once. Outside battle it joins the active list and gets its
        // stats right away. In battle this happens after delay seconds, so it cannot be picked for
        // a turn until then.
        if (!guardian.isEnabled)
        {
            UnityEngine.Debug.LogWarning("wake guardian " + guardian.guardianColor + guardian.guardianNumber);
            app.view.guardiansView.ActivateGuardian(guardian.guardianColor,guardian.guardianNumber);
            if (app.model.BattleModel.IsOnBattle)
            {
                StartCoroutine(InsertGuardianInBattle(delay, guardian));
            }
            else
            {
                app.model.GuardiansModel.AddToActiveGuardiansList(guardian);
                SetGuardianStats(guardian);
            }
            guardian.isEnabled = true;
            RefillGuardianAmmo(guardian.guardianColor);
            if (app.model.BattleModel.IsOnBattle)
            {
                app.hudObjectReferences.upperHUDManager.SetBattlePowersText();
            }
            else {
                app.InGamePlayNotify("save.player.stopped");
            }
        }
        else {

            UnityEngine.Debug.LogWarning("change guardian " + guardian.guardianColor + guardian.guardianNumber);
            app.view.guardiansView.ActivateGuardian(guardian.guardianColor,guardian.guardianNumber);
            RefillGuardianAmmo(guardian.guardianColor);
            app.hudObjectReferences.guardianHUDmanager.SetAmmoSliderCurrentValue();
            if (!app.model.BattleModel.IsOnBattle)
            {
                app.InGamePlayNotify("save.player.stopped");                
            }


        }
        // Both branches end by writing the Guardians file.
        app.InGamePlayNotify("save.to.disk");
    }

    /// <summary>
    /// Restores only the view and the slider for a guardian enabled from saved data. It neither
    /// adds the guardian to the active list nor sets stats.
    /// </summary>
    private void InitialWakeGuardian(Guardian guardian, float delay = 1f) {
        if (guardian.isEnabled)
        {
            UnityEngine.Debug.LogWarning("wake guardian on start " + guardian.guardianColor + guardian.guardianNumber);
            app.view.guardiansView.ActivateGuardian(guardian.guardianColor,guardian.guardianNumber);            
            app.hudObjectReferences.guardianHUDmanager.SetAmmoSliderCurrentValue();
        }
    }

    public IEnumerator InsertGuardianInBattle(float delay, Guardian guardian) {
        yield return new WaitForSeconds(delay);
        app.model.GuardiansModel.AddToActiveGuardiansList(guardian) ;
        SetGuardianStats(guardian);
               
    }

    /// <summary>
    /// Sets the matching colour to the configured full ammo. Colour none changes no ammo but still
    /// goes through the flag check below.
    /// </summary>
    public void RefillGuardianAmmo(GuardiansColors guardianColor) {
        UnityEngine.Debug.Log(guardianColor.ToString()+ "Refill ammo");
        if (guardianColor == GuardiansColors.blue)
        {
            app.model.GuardiansModel.blueGuardian.ammo = app.model.InGameplayModel.jsonData.gameData.guardianAmmo;
        }
        else if (guardianColor == GuardiansColors.yellow)
        {
            app.model.GuardiansModel.yellowGuardian.ammo = app.model.InGameplayModel.jsonData.gameData.guardianAmmo;
        }
        else if (guardianColor == GuardiansColors.green)
        {
            app.model.GuardiansModel.greenGuardian.ammo = app.model.InGameplayModel.jsonData.gameData.guardianAmmo;
        }

        // The slider is refreshed unless a guardian unlock is in progress, in which case the flag
        // is consumed, so exactly one refresh is skipped per "set.unlocked.guardian".
        if (!app.model.GuardiansModel.isUnlockingGuardian)
        {
            FindObjectOfType<GuardiansHUDManager>().SetAmmoSliderCurrentValue();
        }
        else if(app.model.GuardiansModel.isUnlockingGuardian){                                                
            app.model.GuardiansModel.isUnlockingGuardian = false;            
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
    /// <summary>
    /// Waits DamageTurnIndex - 1 turns. A value of 3 waits two TurnDurations, and 1 or less sends
    /// damage at once. The guardian object is captured, so a blown-up guardian still deals this
    /// damage while the battle lasts, because removal replaces the slot but leaves the old object's
    /// colour.
    /// </summary>
    public IEnumerator ScheduleDamage(Guardian guardian) {
        int _turns = 1;
        while (app.model.BattleModel.DamageTurnIndex > _turns && RealTimeFightSystem.isOnBattle())
        {
              yield return new WaitForSeconds(app.model.BattleModel.TurnDuration);
              _turns++;              
        }
        if (RealTimeFightSystem.isOnBattle()&&guardian.guardianColor != GuardiansColors.none) {
            app.InGamePlayNotify("damageZombiesWave",guardian.attackDamage);
        }
        
    }

    /// <summary>
    /// index is fixed when the removal is scheduled. A colour missing from Guardians gives -1, and
    /// the indexing below fails.
    /// </summary>
    public IEnumerator ScheduleBlowUpGuardian(int index){
        yield return new WaitForSeconds(app.model.BattleModel.TurnDuration);
        // A guardian refilled during the wait stays.
        if (app.model.GuardiansModel.Guardians[index].ammo > 0) yield break;
        app.view.guardiansView.DeactivateGuardian(app.model.GuardiansModel.Guardians[index]);

        // Stores 0 ammo and disabled under keys built from the save field name plus the colour
        // name, so SetGuardianStats later falls back to full ammo for this colour.
        PlayerPrefsManager.StoreIntInMemory((GuardiansModelSave.ammo).ToString() + app.model.GuardiansModel.Guardians[index].guardianColor.ToString(), 0, Files.Guardians);
        PlayerPrefsManager.StoreBoolInMemory((GuardiansModelSave.isEnabled).ToString() + app.model.GuardiansModel.Guardians[index].guardianColor.ToString(), false, Files.Guardians);
        app.model.GuardiansModel.Guardians[index].isEnabled = false;
        // The old object is marked disabled, then its slot gets a fresh guardian of colour none,
        // which later turns skip for shooting.
        app.model.GuardiansModel.Guardians[index] = new Guardian();
        app.model.GuardiansModel.Guardians[index].guardianColor = GuardiansColors.none;
    }

    private void SetGuardianStats(Guardian guardian)
    {
        int index = FindGuardianIndex(guardian.guardianColor);
        // Uses stored ammo when it is above 0, otherwise the configured full ammo. For example, a
        // stored 4 is kept, and a stored 0 or a missing value gives guardianAmmo.
        if (PlayerPrefsManager.GetIntInMemory((GuardiansModelSave.ammo).ToString() + guardian.guardianColor.ToString(), Files.Guardians) > 0)
        {
            app.model.GuardiansModel.Guardians[index].ammo = PlayerPrefsManager.GetIntInMemory((GuardiansModelSave.ammo).ToString() + guardian.guardianColor.ToString(), Files.Guardians);
        }
        else
        {
            app.model.GuardiansModel.Guardians[index].ammo = app.model.InGameplayModel.jsonData.gameData.guardianAmmo;
        }

        // Damage tables map yellow to guardian1Power, blue to guardian2Power and green to
        // guardian3Power. Each is indexed by that colour's CurrentLevel, which must be within its
        // table.
        if (guardian.guardianColor == GuardiansColors.yellow)
        {
            app.model.GuardiansModel.Guardians[index].attackDamage = app.model.InGameplayModel.jsonData.gameData.guardian1Power[app.model.GuardiansModel.yellowGuardian.progression.CurrentLevel];
        }
        else if (guardian.guardianColor == GuardiansColors.blue)
        {
            app.model.GuardiansModel.Guardians[index].attackDamage = app.model.InGameplayModel.jsonData.gameData.guardian2Power[app.model.GuardiansModel.blueGuardian.progression.CurrentLevel];
        }
        else if (guardian.guardianColor == GuardiansColors.green)
        {
            app.model.GuardiansModel.Guardians[index].attackDamage = app.model.InGameplayModel.jsonData.gameData.guardian3Power[app.model.GuardiansModel.greenGuardian.progression.CurrentLevel];
        }
    }

    private void BlowUpGuardian(Guardian guardian) {
        int index = FindGuardianIndex(guardian.guardianColor);
            StartCoroutine(ScheduleBlowUpGuardian(index));
    }

    private int FindGuardianIndex(GuardiansColors guardianColor) {
        // Returns the first slot of that colour, or -1 when there is none, per List.FindIndex.
        return app.model.GuardiansModel.Guardians.FindIndex(x => x.guardianColor == guardianColor);
    }

    #endregion
}
