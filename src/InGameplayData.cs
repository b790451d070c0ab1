/// <summary>
/// The game data file's content.
/// </summary>
[System.Serializable]
public class InGameplayData
{
    public GameData gameData;
}
