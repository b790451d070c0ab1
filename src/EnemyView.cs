using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the enemy, plays its animations and moves it as its HP changes, on the enemy's GameObject.
/// </summary>
public class EnemyView : MVCElement
{
    public void EnableEnemy()
    {
        gameObject.SetActive(true);
    }

    public void TakeHit()
    {
        GetComponent<Animator>().SetTrigger("TakeHit");
    }

    public void Lose()
    {
        GetComponent<Animator>().SetTrigger("Lose");
    }

    public void Win()
    {
        GetComponent<Animator>().SetTrigger("Win");
    }

    public void LoseTimeOut()
    {
        GetComponent<Animator>().SetTrigger("LoseTimeOut");
    }

    /// <summary>
    /// Moves the enemy over one turn from the height for initialHP to the height for initialHP + delta.
    /// </summary>
    public IEnumerator UpdateEnemyPosition(float initialHP, float delta)
    {
        Vector3 from = PositionForHP(initialHP);
        Vector3 to = PositionForHP(initialHP + delta);
        float duration = app.model.BattleModel.TurnDuration;
        for (float time = 0; time < duration; time += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(from, to, time / duration);
            yield return null;
        }
        transform.position = to;
    }

    // GenerateEnemy's rule: HP times enemyPositionPerHP, plus enemyStartOffset, above the start.
    Vector3 PositionForHP(float hp)
    {
        GameData gameData = app.model.InGameplayModel.jsonData.gameData;
        return app.model.enemyModel.InitialPosition + (hp * gameData.enemyPositionPerHP + gameData.enemyStartOffset) * Vector3.up;
    }
}
