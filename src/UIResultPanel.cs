/*
 * Plays the end-of-level results screen. On GameController.EndGame it records the player's gem
 * total, then, at once or after a wait, fades in the results panel. Each section (result, level
 * name, cubes, stars, gems, buttons, world unlock) is scheduled to appear one UI_TIME_GAP after
 * the last, with sounds and animated counters or fills. The share and add panels are snapped aside
 * and slide in with the next button. Button handlers close everything and hand control to
 * GameController or the level-select panels; in edit mode most only hide the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIResultPanel : MonoBehaviour {
	const float UI_TIME_GAP = 0.4f;

	public UIFader resultsPanelFader;
	public UIMover sharePanelMover;
	public UIMover addPanelMover;

	public UIShowAfterTimeEffect levelPanel;
	public Text levelText;

	public UIShowAfterTimeEffect reasonPanel;
	public Text reasonText;

	public UIShowAfterTimeEffect cubePanel;
	public Text cubeText;
	public UIPulse cubePulse;
	public UISetIntOverTime cubeSetter;

	public UIShowAfterTimeEffect starPanel;
	public UIFillOverTimeEffect starOneFill;
	public UIFillOverTimeEffect starTwoFill;
	public UIFillOverTimeEffect starThreeFill;

	public UIShowAfterTimeEffect gemPanel;
	public Text gemText;
	public UIPulse gemPulse;
	public UISetIntOverTime gemSetter;
	public Text gemBonusText;
	public UISetIntOverTime gemBonusSetter;

	public UIShowAfterTimeEffect nextButtonPanel;
	public UINextButtonStateControl nextButtonControl;
	public UIShowAfterTimeEffect playButtonPanel;
    public UIShowAfterTimeEffect selectButtonPanel;

	public UIShowAfterTimeEffect worldUnlockPanel;
	public Image worldUnlockImage;
	public Text worldUnlockText;
	public UIPulse worldUnlockPulse;

	/// <summary>
	/// These flags are decided in OnEndGame and read again when the next button appears.
	/// </summary>
	bool showSocialPanel, showAddPanel;
	public float positionOffsetSocial = 75;
	bool showAddsAvailable = true;
	int gemsStart;
	
	void Start () {
		resultsPanelFader.gameObject.SetActive(false);
		sharePanelMover.gameObject.SetActive(false);
		addPanelMover.gameObject.SetActive(false);
		worldUnlockPanel.gameObject.SetActive(false);
		
		GameController.EndGame += GameController_EndGame;
	}

	void OnDestroy() {
		GameController.EndGame -= GameController_EndGame;
	}
	
	void GameController_EndGame(){
		// Read before GameController awards this level's gems, so the delayed results do not count
		// them twice.
		gemsStart = PlayerDataManager.instance.GemsCollected;
		// The edit-mode check only covers the immediate path; after the delay, results are shown
		// in either mode.
		if (GameController.instance.delayOnEndLevel) {
			StartCoroutine(DoEndGame());
		} else {
			if (GameController.instance.InEditMode) {
				return;
			}
			OnEndGame();
		}
	}
	
	IEnumerator DoEndGame(float waitTime = 5f) {
		// WaitForSeconds uses scaled time, so the wait stretches or stops with Time.timeScale.
		yield return new WaitForSeconds(waitTime);
		OnEndGame();
	}
	
	public void OnEndGame() {
		showSocialPanel = SocialMediaController.instance.SocialMediaReady && GameController.instance.enableSharingPanelOnResults;
		// The share and add panels are snapped to their offset position here and slide back in
		// once the next button appears.
		if (showSocialPanel) {
			sharePanelMover.gameObject.SetActive(true);
			sharePanelMover.SnapOut();
			
			sharePanelMover.gameObject.GetComponent<UISharePanel>().SetReadyState();
		}
		
		showAddPanel = showAddsAvailable && GameController.instance.enableWatchAddPanelOnResults;
		if (showAddPanel) {
			addPanelMover.gameObject.SetActive(true);
			addPanelMover.SnapOut();
		}

		resultsPanelFader.gameObject.SetActive(true);
		resultsPanelFader.FadeIn();
		
		int starsWon = GameController.instance.starsWon;

        string resultText = "FAILURE";
        if (starsWon >= 1) {
            resultText = "VICTORY";
        }
        levelText.text = resultText;
		reasonText.text = "World " + GameController.instance.World + " : Level " + GameController.instance.Level;

		int gemsWon = GameController.instance.gemsWon;

		// Sections appear at growing delays, starting 0.2 s after the fade. With a fadeTime of
		// 0.5, the result shows at 0.7, the level name at 1.1, cubes at 1.5 and stars at 1.9.
		float time = 0.2f + resultsPanelFader.fadeTime;

		// Level
		levelPanel.ShowAfter(time, () => {
			if (starsWon == 0) {
				SoundController.instance.PlaySFX("Lose");
			} else {
				SoundController.instance.PlaySFX("Win");
			}
		});
		time += UI_TIME_GAP;

		// Reason
		reasonPanel.ShowAfter(time, () => { SoundController.instance.PlaySFX("UI_Bam"); });
		time += UI_TIME_GAP;

		// Cubes
		cubePanel.ShowAfter(time, () => {
			SoundController.instance.PlaySFX("UI_Bam");
			
			// Cubes
			if (GameController.instance.cubesScore > 0) {
				// The "/" and the three-star target are passed as text after the number, so a
				// score of 37 against a target of 50 reads 37/50.
				cubeSetter.SetValueOverTime(0, GameController.instance.cubesScore, UI_TIME_GAP, UI_TIME_GAP, false, () => { SoundController.instance.PlaySFX("UI_Confirm"); }, string.Empty, "/" + GameController.instance.currentLevel.ThreeStarCubesRequired);
				cubePulse.Pulse(0.2f, 0.8f);
				
				time += UI_TIME_GAP;
			} else {
				cubeText.text = "0/" + GameController.instance.currentLevel.ThreeStarCubesRequired;
			}
		});
		time += UI_TIME_GAP;

		// Star
		starPanel.ShowAfter(time, () => {
				if (starsWon == 0) {
					SoundController.instance.PlaySFX("UI_Bam");
				}
		});

		// Star fills get offsets from the star panel's time. With two stars these are 0.4 and 0.8,
		// and the rest of the timeline moves on by 0.8.
		float starBaseTime = time;
		if (starsWon > 0) {
			time += UI_TIME_GAP;
			starOneFill.Fill(UI_TIME_GAP, time - starBaseTime, () => { SoundController.instance.PlaySFX("UI_Confirm"); });
		}
		if (starsWon > 1) {
			time += UI_TIME_GAP;
			starTwoFill.Fill(UI_TIME_GAP, time - starBaseTime, () => { SoundController.instance.PlaySFX("UI_Confirm"); });
		}
		if (starsWon > 2) {
			time += UI_TIME_GAP;
			starThreeFill.Fill(UI_TIME_GAP, time - starBaseTime, () => { SoundController.instance.PlaySFX("UI_Confirm"); });
		}

		// Gem
		time += UI_TIME_GAP;
		gemPanel.ShowAfter(time, () => {
			gemBonusText.gameObject.SetActive(gemsWon > 0);

			SoundController.instance.PlaySFX("UI_Bam");

			// Gems
			if (gemsWon > 0) {
				// The gem counter runs from gemsStart to gemsStart plus the level's gems, for
				// example from 100 to 105 for 5 gems.
				gemSetter.SetValueOverTime(gemsStart, gemsStart + gemsWon, UI_TIME_GAP, UI_TIME_GAP);
				gemBonusSetter.SetValueOverTime(gemsWon, 0, UI_TIME_GAP, UI_TIME_GAP, true, () => { SoundController.instance.PlaySFX("UI_Gem"); }, "(+", ")");
				gemPulse.Pulse(0.2f, 0.8f);
				
				time += UI_TIME_GAP;
			} else {
				gemText.text = gemsStart.ToString();
			}
        });
        time += UI_TIME_GAP;

        // Buttons
        playButtonPanel.ShowAfter(time, () => {
            SoundController.instance.PlaySFX("UI_Bam");
        });
        time += UI_TIME_GAP;

        selectButtonPanel.ShowAfter(time, () => {
            SoundController.instance.PlaySFX("UI_Bam");
        });
        time += UI_TIME_GAP;

        nextButtonPanel.ShowAfter(time, () => {
			// The next button's state is computed only when it appears.
			nextButtonControl.UpdateState();

			SoundController.instance.PlaySFX("UI_Bam");

			if (showSocialPanel) {
				sharePanelMover.MoveIn();
			}

			if (showAddPanel) {
				addPanelMover.MoveIn();
			}
		});

		// World Unlock
		if (GameController.instance.isNewZoneUnlocked) {
			worldUnlockPanel.gameObject.SetActive(true);
			time += UI_TIME_GAP;

			Zone newZone = GameController.instance.newZoneUnlocked;
			worldUnlockImage.color = ColourSetter.GetUIColour(newZone.Colour);
			worldUnlockText.text = newZone.Name + " Unlocked";

			worldUnlockPanel.ShowAfter(time, () => {
				SoundController.instance.PlaySFX("UI_Bam");
				worldUnlockPulse.Pulse(0.5f, 0.1f, null, true);
			});
		}
	}

	/// <summary>
	/// Treats GemsCollected as already including the extra gems. With 120 collected and 10 awarded,
	/// the counter runs from 110 to 120.
	/// </summary>
	public void AwardAdditionalGems(int gems) {
		// Gems
		int finalGems = PlayerDataManager.instance.GemsCollected;

		gemBonusText.gameObject.SetActive(true);

		gemSetter.SetValueOverTime(finalGems - gems, finalGems, UI_TIME_GAP, UI_TIME_GAP);
		gemBonusSetter.SetValueOverTime(gems, 0, UI_TIME_GAP, UI_TIME_GAP, true, () => { SoundController.instance.PlaySFX("UI_Gem"); }, "(+", ")");
		gemPulse.Pulse(0.2f, 0.8f);
	}

	
	#region UI FUNCTIONS
	public void OnClickMainMenu() {
		// In edit mode these handlers only hide the results panel, with no sound, fade or
		// slide-out.
		if (GameController.instance.InEditMode) {
			resultsPanelFader.gameObject.SetActive(false);
			return;
		}

		Close();

		GameController.instance.PrepareLaunch();
	}

	public void OnClickReplayLevel() {
		if (GameController.instance.InEditMode) {
			resultsPanelFader.gameObject.SetActive(false);
			return;
		}

		Close();

		GameController.instance.ImportAndStartCurrentLevel();
	}

	public void OnClickSelectLevel() {
		if (GameController.instance.InEditMode) {
			resultsPanelFader.gameObject.SetActive(false);
			return;
		}

		Close();

		// Close the launch panel
		UILaunchPanel.instance.Reset();

		// Show the level select panel
		UIStageSelectPanel.instance.ShowForLastSelectedWorld();
	}

	public void OnClickNextLevel() {
		Close();

		GameController.instance.ImportAndStartNextLevel();
	}

	void Close() {
		SoundController.instance.PlaySFX("UI_Close");

		// Deactivation waits for the fade-out to finish, and the share and add panels only slide
		// out if they were shown.
		resultsPanelFader.FadeOut(() => { worldUnlockPanel.gameObject.SetActive(false); resultsPanelFader.gameObject.SetActive(false); });
		
		if (sharePanelMover.gameObject.activeSelf) {
			sharePanelMover.MoveOut(() => { sharePanelMover.gameObject.SetActive(false); });
		}
		
		if (addPanelMover.gameObject.activeSelf) {
			addPanelMover.MoveOut(() => { addPanelMover.gameObject.SetActive(false); });
		}
	}
	#endregion
}
