using UnityEngine;

/// <summary>
/// Empty component; collision and per-frame hooks have no behaviour.
/// </summary>
public class FishIA : MonoBehaviour {
    // Use this for initialization
    public void Start () { }

    private void OnCollisionEnter(Collision col) {
    }
    // Update is called once per frame
    void Update () {}
}
