/*
 * Loads the scene with the given build index, replacing the scenes now open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneNow : MonoBehaviour {
	public void LoadScene(int sceneNumber) {
        SceneManager.LoadScene(sceneNumber);
    }
}
