using UnityEngine;

/// <summary>
/// The enemy's HP, attack and place, on the enemy's GameObject.
/// </summary>
public class EnemyModel : MonoBehaviour
{
    public float HP;
    public float AttackDamage;
    public float MaxHP = 100;
    /// <summary>The HP change during the turn, which the end-of-turn move shows.</summary>
    public float EnemyHPDelta;
    /// <summary>The HP at the start of the turn, which the end-of-turn move starts from.</summary>
    public float EnemyInitialHP;
    public Vector3 InitialPosition;
    public Coroutine moveCoroutine;

    /// <summary>EnemyInitialHP under the name GenerateEnemy sets: one value.</summary>
    public float InitialHp { get { return EnemyInitialHP; } set { EnemyInitialHP = value; } }

    void Awake()
    {
        InitialPosition = transform.position;
    }
}
