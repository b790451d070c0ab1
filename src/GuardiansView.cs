using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows, hides and animates the three guardians, and flies their projectiles to the enemy.
/// </summary>
public class GuardiansView : MVCElement
{
    /// <summary>The blue, yellow and green guardians' GameObjects, in that order.</summary>
    public List<GameObject> guardians = new List<GameObject>();
    /// <summary>Each colour's shoot position, in the same order.</summary>
    public Vector3[] shootPositions = new Vector3[3];

    public void ActivateGuardian(GuardiansColors guardianColor, int guardianNumber)
    {
        GuardianObject(guardianColor).SetActive(true);
        GuardianObject(guardianColor).GetComponent<Animator>().SetInteger("GuardianNumber", guardianNumber);
    }

    public void DeactivateGuardian(Guardian guardian)
    {
        GuardianObject(guardian.guardianColor).SetActive(false);
    }

    public void GuardianShoot(Guardian guardian)
    {
        if (guardian.guardianColor != GuardiansColors.none)
        {
            GuardianObject(guardian.guardianColor).GetComponent<Animator>().SetTrigger("Shoot");
        }
    }

    /// <summary>
    /// A projectile flies from the colour's shoot position to the enemy for DamageTurnIndex - 1 turns,
    /// in Projectiles while it flies.
    /// </summary>
    public IEnumerator ShootProjectile(GuardiansColors guardianColor)
    {
        GameObject projectile = new GameObject(guardianColor + " projectile");
        app.model.GuardiansModel.Projectiles.Add(projectile);
        float flight = (app.model.BattleModel.DamageTurnIndex - 1) * app.model.BattleModel.TurnDuration;
        for (float time = 0; time < flight; time += Time.deltaTime)
        {
            projectile.transform.position = Vector3.Lerp(shootPositions[(int)guardianColor - 1], app.model.enemyModel.transform.position, time / flight);
            yield return null;
        }
        app.model.GuardiansModel.Projectiles.Remove(projectile);
        Destroy(projectile);
    }

    public void GetGuardiansShootPosition()
    {
        for (int i = 0; i < guardians.Count; i++)
        {
            shootPositions[i] = guardians[i].transform.position;
        }
    }

    public void GuardiansLeave()
    {
        foreach (GameObject guardian in guardians)
        {
            guardian.GetComponent<Animator>().SetTrigger("Leave");
        }
    }

    GameObject GuardianObject(GuardiansColors guardianColor)
    {
        return guardians[(int)guardianColor - 1];
    }
}
