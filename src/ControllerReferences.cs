/// <summary>
/// The application's controllers.
/// </summary>
[System.Serializable]
public class ControllerReferences
{
    public InGameController InGameController = new InGameController();
}
