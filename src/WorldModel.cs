using UnityEngine;

/// <summary>
/// The world's state: the battle's pause and the current checkpoint, counted from 1.
/// </summary>
public class WorldModel : MonoBehaviour
{
    public bool pauseBattle = false;
    public int currentCheckPoint = 1;
}
