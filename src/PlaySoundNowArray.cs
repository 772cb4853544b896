/*
 * Plays the audio source at the given index of the configured array.
 */
using UnityEngine;

public class PlaySoundNowArray : MonoBehaviour {
    [SerializeField]
    private AudioSource[] audioSources;
    
    public void PlaySound(int index) {
        audioSources[index].Play();
    }
}
