using System.Collections.Generic;

/// <summary>
/// The in-game controllers that hear notifications, null until the first one registers.
/// </summary>
[System.Serializable]
public class InGameController
{
    public List<InGamePlayNotifiable> inGameplayControllers;
}
