/// <summary>
/// The scene's HUD managers, filled by the scene.
/// </summary>
[System.Serializable]
public class HUDObjectReferences
{
    public BattleHUDManager battleHUDManager;
    public UpperHUDManager upperHUDManager;
    public GuardiansHUDManager guardianHUDmanager;
}
