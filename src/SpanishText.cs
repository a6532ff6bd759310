/*
 * Replaces a Text component's content with text when the system language is Spanish, Basque or
 * Catalan.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpanishText : MonoBehaviour {
	public string text;

	// Use this for initialization
	void Start () {
		// Destroy is deferred, so the rest of Start still runs before this component is removed.
		Destroy(this);
		if(Application.systemLanguage != SystemLanguage.Spanish && Application.systemLanguage != SystemLanguage.Basque && Application.systemLanguage != SystemLanguage.Catalan){
			return;
		}
		Text txt = GetComponent<Text>();
		if(txt != null){
			txt.text = text;
			return;
		}
	}
}
