using UnityEngine;

/// <summary>
/// The battle clock's state: the turn slot, the seconds counted and the battle's settings.
/// </summary>
public class BattleModel : MonoBehaviour
{
    public int TurnIndex = 0;
    /// <summary>A turn slot per guardian colour.</summary>
    public int NumberOfTurns = 3;
    public int SecondsInBattle = 0;
    public bool IsOnBattle = false;
    public float TurnDuration = 2f;
    public int BattleDurationInSeconds = 30;
    /// <summary>A guardian's damage lands DamageTurnIndex - 1 turns after it shoots.</summary>
    public int DamageTurnIndex = 2;
}
