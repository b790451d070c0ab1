/// <summary>
/// A guardian's saved fields; a key is the field's name followed by the colour's.
/// </summary>
public enum GuardiansModelSave
{
    isEnabled,
    ammo,
    guardianNumber,
    attackDamage
}
