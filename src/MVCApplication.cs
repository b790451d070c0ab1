using UnityEngine;

/// <summary>
/// The scene's application: holds the references to its models, views, controllers and objects, and
/// hands every in-game notification to the registered controllers.
/// </summary>
public class MVCApplication : MonoBehaviour
{
    public delegate void MVCStart();
    public event MVCStart mvcStart;

    public ModelReferences model = new ModelReferences();
    public ViewReferences view = new ViewReferences();
    public ControllerReferences controller = new ControllerReferences();
    public HUDObjectReferences hudObjectReferences = new HUDObjectReferences();
    public InGameObjectReferences inGameObjectReferences = new InGameObjectReferences();

    void Start()
    {
        if (mvcStart != null)
        {
            mvcStart();
        }
    }

    /// <summary>Hands the action and its data to every registered controller, in registration order.</summary>
    public void InGamePlayNotify(string action, params object[] data)
    {
        foreach (InGamePlayNotifiable inGamePlayController in controller.InGameController.inGameplayControllers)
        {
            inGamePlayController.OnInGamePlayNotification(action, this, data);
        }
    }
}
