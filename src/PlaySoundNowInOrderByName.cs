/*
 * Steps through text music sheets one note per PlaySound call, matching each note token to an
 * AudioSource by object name. A sheet is a token string split on separator: a note may be followed
 * by a number that sets its pitch, and the sheet's pitchOffset is added to it. Sheets play in
 * array order and loop back to the first; a sheet plays reproduceTimes + 1 passes, and one with 0
 * is skipped. Calls are ignored for timeToStartMusic seconds after start, then until
 * timeBetweenSound has passed since the last note.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class PlaySoundNowInOrderByName : MonoBehaviour
{
    [Serializable]
    public class MusicSheetNamed
    {
        public string name;
        public float pitchOffset;
        /// <summary>
        /// By default, eight notes with the last one played at pitch 0.5.
        /// </summary>
        public string musicSheet = "do re mi fa sol la si do 0.5";
        public int reproduceTimes = 1;
    }
    [SerializeField]
    private char separator = ' ';
    [SerializeField]
    private MusicSheetNamed[] musicSheets;
    [SerializeField]
    private float timeBetweenSound;
    [SerializeField]
    private float timeToStartMusic = 3f;
    [SerializeField]
    private List<AudioSource> notes;

    private MusicSheetNamed actualSheetNamed;
    private float timeLeft;
    private string[] musicSheetSplitted;
    private int actualNoteIndex;
    private int actualSheetIndex = 0;
    private float actualPitchOffset = 0;
    private float actualTimeToStartMusic = 0;
    /// <summary>
    /// Replays of the current sheet still left after this pass, reloaded from the sheet's
    /// reproduceTimes.
    /// </summary>
    private int actualReproduceTimes = 1;
    void Start()
    {
        Init();
    }

    void Update()
    {
        timeLeft -= Time.deltaTime;
        // Counts up only until the delay is reached, then stays there.
        if (actualTimeToStartMusic < timeToStartMusic)
        {
            actualTimeToStartMusic += Time.deltaTime;
        }
    }

    /// <summary>
    /// Example with "do re": the first call plays do; re fails to parse as a pitch, so do plays at
    /// 1 plus the offset and the index ends on re. The second call plays re, the last token, so the
    /// sheet wraps without a pitch token.
    /// </summary>
    public void PlaySound()
    {
        if (timeLeft <= 0 && timeToStartMusic <= actualTimeToStartMusic)
        {
            string actualNote = musicSheetSplitted[actualNoteIndex];
            string pitchS = "1";
            // Read before NextIndex, which may load the next sheet and its offset.
            float pitchOffset = actualPitchOffset;
            // NextIndex returns false when it wrapped to the start of the sheet: pitch then
            // stays 1, and the index already stands on the next note.
            bool hasPitchToken = NextIndex();
            if (hasPitchToken)
            {
                pitchS = musicSheetSplitted[actualNoteIndex];
            }

            AudioSource audioSourceToPlay = FindAudioSource(actualNote);
            float pitch = ParsePitch(pitchS);
            // With a sheet offset of 0.2, a 0.5 token plays at 0.7.
            audioSourceToPlay.pitch = pitch + pitchOffset;
            audioSourceToPlay.Play();
            if (hasPitchToken)
            {
                NextIndex();
            }
            timeLeft = timeBetweenSound;
        }
    }

    /// <summary>
    /// Compares the exact object name of each source; an unknown note is logged and the first
    /// source in the list is played instead.
    /// </summary>
    private AudioSource FindAudioSource(string noteName)
    {
        foreach (AudioSource item in notes)
        {
            if (item.name.Equals(noteName))
            {
                return item;
            }
        }
        Debug.LogError("There is a wrong note " + noteName);
        return notes[0];
    }

    private bool NextIndex()
    {
        bool wrapped = false;
        // Reaching the last token ends a pass: a remaining replay restarts this sheet, otherwise
        // the next sheet is loaded, and the index returns to 0 either way.
        if (actualNoteIndex >= musicSheetSplitted.Length - 1)
        {
            if (actualReproduceTimes > 0)
            {
                actualReproduceTimes--;
            } else
            {
                IncrementActualSheetIndex();
            }
            actualNoteIndex = 0;
            wrapped = true;
        }
        else
        {
            actualNoteIndex++;
        }

        return !wrapped;
    }

    private void IncrementActualSheetIndex()
    {
        if (actualReproduceTimes > 0)
        {
            actualReproduceTimes--;
        }
        else
        {
            actualSheetIndex++;
            // Past the last sheet the playlist starts over from the first.
            if (actualSheetIndex >= musicSheets.Length)
            {
                actualSheetIndex = 0;
                LoadNewActualSheetIndex(actualSheetIndex);
            }
            else
            {
                LoadNewActualSheetIndex(actualSheetIndex);
            }
        }
    }

    private void LoadNewActualSheetIndex(int index)
    {
        MusicSheetNamed newMusicsheet = musicSheets[index];
        actualPitchOffset = newMusicsheet.pitchOffset;
        musicSheetSplitted = newMusicsheet.musicSheet.Split(separator);
        actualReproduceTimes = newMusicsheet.reproduceTimes;

        // A sheet with no replays is skipped: setting the index past the end makes NextIndex load
        // the following sheet at once.
        if (actualReproduceTimes==0)
        {
            actualNoteIndex = int.MaxValue;
            NextIndex();
        }
    }

    private void Init()
    {
        LoadNewActualSheetIndex(0);
    }

    private float ParsePitch(string pitchS)
    {
        float pitch = 1;

        // Pitches use a dot in any culture. A token that is not a number is taken as the next
        // note: stepping back lets the following NextIndex land on it again.
        if (!float.TryParse(pitchS, NumberStyles.Float, CultureInfo.InvariantCulture, out pitch))
        {
            pitch = 1;
            AudioSource audioSourceToPlay = FindAudioSource(pitchS);
            if (audioSourceToPlay!=null)
            {
                actualNoteIndex--;
            }
        }
        return pitch;
    }
}
