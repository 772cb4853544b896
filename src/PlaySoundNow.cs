/*
 * Plays an audio source when this object receives a pointer press, or on a direct call to
 * PlaySound. Awake attaches the pointer-down listener to an EventTrigger, creating one if missing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlaySoundNow : MonoBehaviour {
    [SerializeField]
    private AudioSource audioSource;

    public void Awake()
    {
        EventTrigger eventComponent = GetComponent<EventTrigger>();
        if (eventComponent == null)
        {
            eventComponent = gameObject.AddComponent<EventTrigger>();
        }
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback.AddListener((data) => {
            PlaySound();
        });
        eventComponent.triggers.Add(entry);
    }

    public void PlaySound() {
        if (audioSource == null)
        {
            // Falls back to a source on this same object when none was assigned, and keeps it for
            // later calls.
            audioSource = GetComponent<AudioSource>();
        }
        audioSource.Play();
    }
}
