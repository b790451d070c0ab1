/// <summary>
/// The scene's views, filled by the scene.
/// </summary>
[System.Serializable]
public class ViewReferences
{
    public EnemyView enemyView;
    public GuardiansView guardiansView;
}
