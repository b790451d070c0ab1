/// <summary>
/// The stage and guardian values: an entry per checkpoint in the stage arrays, and an entry per
/// level in the guardian power arrays.
/// </summary>
[System.Serializable]
public class GameData
{
    public int[] stageCurseStart;
    public int[] stageCurseRandom;
    public int[] stageEnemyPowerStart;
    public int[] stageEnemyPowerRandom;
    public float enemyPositionPerHP;
    public float enemyStartOffset;
    public int guardianSummonCost;
    public int guardianAmmo;
    public int[] guardian1Power;
    public int[] guardian2Power;
    public int[] guardian3Power;
}
