/// <summary>
/// A guardian of one colour: its number, whether it is summoned, its damage, ammo and level.
/// </summary>
[System.Serializable]
public class Guardian
{
    public GuardiansColors guardianColor;
    public bool isEnabled;
    public int attackDamage;
    public int ammo;
    public int guardianNumber;
    public GuardianProgression progression = new GuardianProgression();

    /// <summary>guardianNumber under the name change.X sets: one value.</summary>
    public int GuardianNumber { get { return guardianNumber; } set { guardianNumber = value; } }
}
