/*
 * Plays a random source from the array on request, ignoring requests until timeBetweenSound has
 * passed since the previous sound.
 */
using UnityEngine;

public class PlaySoundNowArrayRandom : MonoBehaviour
{
    [SerializeField]
    private AudioSource[] audioSources;
    [SerializeField]
    private float timeBetweenSound;
    private float timeLeft;
    // Update is called once per frame
    private void Update()
    {
        timeLeft -= Time.deltaTime;
    }

    public void PlaySound()
    {
        if (timeLeft <= 0)
        {
            // The integer overload excludes the upper bound, so any index from 0 to Length - 1 can
            // be picked.
            int randomValue = Random.Range(0, audioSources.Length);
            audioSources[randomValue].Play();
            timeLeft = timeBetweenSound;
        }
    }
}
