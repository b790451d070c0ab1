using UnityEngine;

/// <summary>
/// The player's settings.
/// </summary>
public class PlayerModel : MonoBehaviour
{
    public float PlayerShootDamage = 1f;
}
