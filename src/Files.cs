/// <summary>
/// The save files.
/// </summary>
public enum Files
{
    Guardians
}
