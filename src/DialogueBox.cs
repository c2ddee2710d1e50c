using UnityEngine;
using System.Collections;

/// <summary>
/// The NPC's dialogue panel: types a line into its label one character at a time, with the same
/// pauses as TutorialText.Speak. A new line replaces one still being typed.
/// </summary>
public class DialogueBox : MonoBehaviour {
	public GameObject TextPane;

	public void BeginSpeech(string line){
		StopCoroutine("Speak");
		StartCoroutine("Speak", line);
	}

	IEnumerator Speak(string line){
		UILabel textlabel = TextPane.GetComponent<UILabel>();
		textlabel.text = string.Empty;
		for(int i=0 ; i < line.Length ; i++){
			textlabel.text = textlabel.text + line.Substring(i, 1);
			yield return new WaitForSeconds(0.03f);
			if(line.Substring(i, 1) == "." || line.Substring(i, 1) == "!" || line.Substring(i, 1) == "?")
				yield return new WaitForSeconds(0.2f);
			if(line.Substring(i, 1) == ",")
				yield return new WaitForSeconds(0.05f);
		}
	}
}
