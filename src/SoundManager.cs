using UnityEngine;

/// <summary>
/// Plays the one-shot sound effects. This build has no audio output, so each sound is printed
/// instead. The music is a separate AudioSource on the "Music" object.
/// </summary>
public class SoundManager : SingletonBehaviour<SoundManager>
{
    public void PlaySound(Sounds sound)
    {
        print("Sound: " + sound);
    }
}
