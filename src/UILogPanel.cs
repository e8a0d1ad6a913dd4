/*
 * Keeps an in-game text log behind a toggle button. AddLog appends lines to a Text while logging
 * is enabled and can echo them to the Unity console.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILogPanel : MonoSingleton<UILogPanel> {

	public GameObject button;
	public GameObject scrollView;
	public Text text;
	
	public bool printToConsole;
	public bool enableLog = true;
	
	// Use this for initialization
	protected override void Awake () {
		base.Awake();
		
		button.SetActive(enableLog);
		
		scrollView.SetActive(false);
	}

	
	#region "public" FUNCTIONS
	public void AddLog(string append) {
		if (!enableLog) {
			return;
		}

		// Each entry is preceded by a newline, so an empty log begins with a blank line.
		text.text = text.text + "\n" + append;
		
		if (printToConsole) {
			Debug.Log(append);
		}
	}
	#endregion
	
	#region UI FUNCTIONS
	public void OnClickButton() {
		scrollView.SetActive(!scrollView.activeSelf);
	}
	#endregion
}
