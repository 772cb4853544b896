/*
 * Debounces slider changes: each change cancels the pending call and schedules a new one after
 * timeWithoutChange, so only a value that rests that long raises an event. Which event fires
 * depends on the value at the time of the change, compared with valueMinToThrowEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SliderActionGreaterThan : MonoBehaviour {

    [SerializeField]
    private Slider _slider;
    [SerializeField]
    private float timeWithoutChange;
    [SerializeField]
    private float valueMinToThrowEvent;
    [SerializeField]
    private UnityEvent onValueChangeGreaterOrEqual;
    [SerializeField]
    private UnityEvent onValueChangeLower;

    public void OnValueChange()
    {
        // With no arguments this cancels every pending Invoke on this component, covering both
        // event methods.
        CancelInvoke();
        if (_slider != null)
        {
            // With threshold 0.5, moving to 0.6 and stopping raises the greater-or-equal event
            // once the delay passes.
            if (_slider.value >= valueMinToThrowEvent)
            {
                Invoke("OnValueChangeGreaterOrEqual", timeWithoutChange);
            } else
            {
                Invoke("OnValueChangeLower", timeWithoutChange);
            }
        }
    }

    private void OnValueChangeGreaterOrEqual()
    {
        if (onValueChangeGreaterOrEqual != null)
        {
            onValueChangeGreaterOrEqual.Invoke();
        }
    }

    private void OnValueChangeLower()
    {
        if (onValueChangeLower != null)
        {
            onValueChangeLower.Invoke();
        }
    }
}
