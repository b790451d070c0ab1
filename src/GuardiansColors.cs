/// <summary>
/// Guardian colours; none marks an empty slot, and the others count from one.
/// </summary>
public enum GuardiansColors
{
    none,
    blue,
    yellow,
    green
}
