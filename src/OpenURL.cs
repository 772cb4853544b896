/*
 * Opens the configured address with the platform's default handler when OpenURLNow is called.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour {
    [SerializeField]
    private string url = "https://links.example/MoreApps";
    public void OpenURLNow() {
        Application.OpenURL(url);
    }
}
