/// <summary>
/// A guardian's level, the index into its colour's power array.
/// </summary>
[System.Serializable]
public class GuardianProgression
{
    public int CurrentLevel = 0;
}
