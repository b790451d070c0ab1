/// <summary>
/// A controller that hears the application's in-game notifications.
/// </summary>
public interface InGamePlayNotifiable
{
    void OnInGamePlayNotification(string action, UnityEngine.Object target, params object[] data);
}
