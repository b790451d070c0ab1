/// <summary>
/// The scene's in-game objects, filled by the scene.
/// </summary>
[System.Serializable]
public class InGameObjectReferences
{
    public CameraManager cameraManager;
}
