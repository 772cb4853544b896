/*
 * Asks the MusicSheet to play its next sound, ignoring calls that come before timeBetweenSound has
 * passed since the last accepted one.
 */
using UnityEngine;

public class PlaySoundNowArrayInOrder : MonoBehaviour
{
    [SerializeField]
    private float timeBetweenSound;
    [SerializeField]
    private MusicSheet musicSheet;

    /// <summary>
    /// Starts at 0, so the first call plays.
    /// </summary>
    private float timeLeft;
    private int actualIndex = 0;
    // Update is called once per frame
    void Update()
    {
        timeLeft -= Time.deltaTime;
    }

    public void PlaySound()
    {
        if (timeLeft <= 0)
        {
            musicSheet.PlayNext();
            timeLeft = timeBetweenSound;
        }
    }
}
