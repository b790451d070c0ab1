/// <summary>
/// A controller that registers itself with the application's list of in-game controllers.
/// </summary>
public interface RegistrableInGameplayController
{
    void UnregisterInGameplayController(InGamePlayNotifiable inGamePlayController);
    void AddToInGameplayControllerList(RegistrableInGameplayController controller);
}
