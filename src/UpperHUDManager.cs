using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Shows the active guardians' summed power.
/// </summary>
public class UpperHUDManager : MVCElement
{
    public Text powersText;

    public void SetBattlePowersText()
    {
        powersText.text = "power " + app.model.GuardiansModel.Guardians.Sum(x => x.attackDamage);
    }
}
