/// <summary>
/// The scene's models, filled by the scene.
/// </summary>
[System.Serializable]
public class ModelReferences
{
    public BattleModel BattleModel;
    public InGameplayModel InGameplayModel;
    public WorldModel WorldModel;
    public EnemyModel enemyModel;
    public PlayerModel PlayerModel;
    public GuardiansModel GuardiansModel;
}
