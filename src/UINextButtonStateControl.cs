/*
 * Sets the next-level button. It is disabled with "No More Levels" when there is no next level,
 * disabled with a star count when the player lacks the stars, and enabled otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINextButtonStateControl : MonoBehaviour {
    public Button NextButton;
    public Text NextText;

    const string NORMAL_TEXT = "Next Level";
    const string NO_MORE_TEXT = "No More Levels";
    const string NEED_MORE_TEXT = "Need XXX Star";

    public void UpdateState() {
		LevelContainer nextLevel = LevelContainerLoader.instance.GetNextLevel(GameController.instance.World, GameController.instance.Level);

        if (nextLevel != null) {
			// Check if we have need the required stars to unlock it
			if (nextLevel.StarsRequired > PlayerDataManager.instance.GetTotalStarsWon()) {
				NextButton.interactable = false;
				// The count is RemainingStarsRequired, and an "s" is added above one: 1 gives
				// "Need 1 Star" and 3 gives "Need 3 Stars".
				NextText.text = NEED_MORE_TEXT.Replace("XXX", nextLevel.RemainingStarsRequired.ToString());

				if (nextLevel.RemainingStarsRequired > 1) {
					NextText.text += "s";
				}
			} else {
				NextButton.interactable = true;
				NextText.text = NORMAL_TEXT;
			}
        } else {
            NextButton.interactable = false;
            NextText.text = NO_MORE_TEXT;
        }
    }


}
