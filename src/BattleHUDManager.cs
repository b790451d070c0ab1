using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the battle's turn and the seconds left.
/// </summary>
public class BattleHUDManager : MVCElement
{
    public Text battleText;

    public void SetBattleHUDValue()
    {
        BattleModel battle = app.model.BattleModel;
        battleText.text = "turn " + battle.TurnIndex + ", " + (battle.BattleDurationInSeconds - battle.SecondsInBattle) + " s left";
    }
}
