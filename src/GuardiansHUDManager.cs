using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Shows each colour's ammo out of the full ammo on a slider.
/// </summary>
public class GuardiansHUDManager : MVCElement
{
    /// <summary>The blue, yellow and green guardians' ammo sliders, in that order.</summary>
    public List<Slider> ammoSliders = new List<Slider>();

    public void SetAmmoSliderCurrentValue()
    {
        GuardiansModel guardians = app.model.GuardiansModel;
        Guardian[] colours = { guardians.blueGuardian, guardians.yellowGuardian, guardians.greenGuardian };
        for (int i = 0; i < colours.Length; i++)
        {
            ammoSliders[i].maxValue = app.model.InGameplayModel.jsonData.gameData.guardianAmmo;
            ammoSliders[i].value = colours[i].ammo;
        }
    }
}
