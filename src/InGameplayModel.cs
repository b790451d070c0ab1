using UnityEngine;

/// <summary>
/// The ad counter and the game data, read when it wakes from Resources/GameData.
/// </summary>
public class InGameplayModel : MonoBehaviour
{
    public int FightsForNextAd = 0;
    public int FightsIntervalForAd = 1;
    public InGameplayData jsonData;

    void Awake()
    {
        jsonData = JsonUtility.FromJson<InGameplayData>(Resources.Load<TextAsset>("GameData").text);
    }
}
