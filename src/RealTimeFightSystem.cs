using UnityEngine;

/// <summary>
/// Tells the battle loops whether a battle is on.
/// </summary>
public static class RealTimeFightSystem
{
    public static bool isOnBattle()
    {
        return Object.FindObjectOfType<BattleModel>().IsOnBattle;
    }
}
