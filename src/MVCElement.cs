using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the game's scripts: reaches the scene's application and runs actions after a delay.
/// </summary>
public class MVCElement : MonoBehaviour
{
    /// <summary>The scene's MVCApplication, null while there is none yet.</summary>
    public MVCApplication app { get { return FindObjectOfType<MVCApplication>(); } }

    public void ExecuteDelayed(System.Action action, float seconds)
    {
        StartCoroutine(Delayed(action, seconds));
    }

    IEnumerator Delayed(System.Action action, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
