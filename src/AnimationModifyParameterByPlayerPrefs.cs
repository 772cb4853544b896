/*
 * Each time the object is enabled, copies the integer saved in PlayerPrefs under the configured
 * key into an Animator integer parameter, using -1 when the key is absent.
 */
using UnityEngine;

public class AnimationModifyParameterByPlayerPrefs : MonoBehaviour {
	[SerializeField]
	private string indexPlayerPrefsStringID;
	[SerializeField]
	private string paramName;
	[SerializeField]
	private Animator animatorToModify;

	public void OnEnable() {
		var numberRandom = PlayerPrefs.GetInt(indexPlayerPrefsStringID, -1);
		animatorToModify.SetInteger(paramName, numberRandom);
	}
}
