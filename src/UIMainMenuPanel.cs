/*
 * Fades the main menu panel in and out and tracks whether it is showing. The quit button asks
 * GameController to prepare the launch state, then hides the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainMenuPanel : MonoSingleton<UIMainMenuPanel> {

	public UIFader MainPanelFader;
	
	public bool IsShowing;

	// Use this for initialization
	protected override void Awake () {
		base.Awake();
		
		MainPanelFader.gameObject.SetActive(false);
	}
	
	#region "public" FUNCTIONS
	public void Show() {
		MainPanelFader.gameObject.SetActive(true);

		MainPanelFader.FadeIn();
		
		IsShowing = true;
	}

	public void Hide() {
		MainPanelFader.FadeOut(() => {
			MainPanelFader.gameObject.SetActive(false);
		});

		// IsShowing turns false at once, while the fade is still running and before the panel is
		// deactivated.
		IsShowing = false;
	}
	
	public void Toggle() {
		if (IsShowing) {
			Hide();
		} else {
			Show();
		}
	}
	#endregion

	#region UI CALLBACKS
	public void OnClickQuitButton() {
		GameController.instance.PrepareLaunch();
		Hide();
    }
	#endregion
}
