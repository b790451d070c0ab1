using UnityEngine;

/// <summary>
/// Plays the game's sound effects, loaded by name from Resources/Sounds, through its AudioSource.
/// </summary>
public class SoundManagerModel : MonoBehaviour
{
    public static SoundManagerModel instance;

    void Awake()
    {
        instance = this;
    }

    public void PlaySoundEffect(string name)
    {
        GetComponent<AudioSource>().PlayOneShot(Resources.Load<AudioClip>("Sounds/" + name));
    }
}
