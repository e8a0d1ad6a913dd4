/*
 * Singleton options panel that serves both as the main menu and as the in-game pause menu. A
 * LaunchMode picks the buttons. InMenu shows level select and quit game. InGame shows quit level,
 * restart and a backing image. Maintain keeps the current mode. The panel opens on
 * GameController's launch event and on pauses that are not tips pauses, and it closes on unpause.
 * Most click handlers act only when the panel is fully faded in, then hide it and hand control to
 * another panel or to GameController. Two UIMover components slide the titles in and out.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starting panel that displays the first time the game is started.
/// </summary>
public class UILaunchPanel : MonoSingleton<UILaunchPanel>
{
    public UIFader fader;
    public UIMover titleMover;
    public UIMover subMover;

    /// <summary>
    /// The mode persists between shows; only Reset or a non-Maintain argument to ShowOptions
    /// changes it.
    /// </summary>
    private LaunchMode mode = LaunchMode.InMenu;

    public GameObject SelectLevelButton;
    public GameObject QuitLevelButton;
    public GameObject RestartLevelButton;
    public GameObject TipButton;
    public GameObject QuitGameButton;
    public GameObject BackingImage;

    /// <summary>
    /// Set in ShowOptions and cleared in HideOptions, so it flips when a fade starts, not when it
    /// ends.
    /// </summary>
    public bool Showing;

    protected override void Awake()
    {
        base.Awake();
        // ShowOptions at the end of Awake turns the object back on and starts its fade-in.
        fader.gameObject.SetActive(false);

        GameController.StartLaunchEvent += ResetAndDisplay;
        GameController.PauseEvent += GameController_PauseEvent;
        GameController.UnPauseEvent += GameController_UnPauseEvent;
        ShowOptions();
    }

    protected override void OnDestroy()
    {
        GameController.StartLaunchEvent -= ResetAndDisplay;
        GameController.PauseEvent -= GameController_PauseEvent;
        GameController.UnPauseEvent -= GameController_UnPauseEvent;
        base.OnDestroy();
    }

    public void Toggle(LaunchMode newMode = LaunchMode.Maintain)
    {
        // An active fader object decides the toggle, so a panel still fading out counts as open
        // and is hidden again.
        if (fader.gameObject.activeSelf)
        {
            SoundController.instance.PlaySFX("UI_Close");
            HideOptions();
        }
        else
        {
            SoundController.instance.PlaySFX("UI_Open");
            ShowOptions(newMode);
        }
    }

    /// <summary>
    /// Show when game is actually paused
    /// </summary>
    private void GameController_PauseEvent(bool tipsPause)
    {
        // A tips pause leaves this panel closed.
        if (!tipsPause)
        {
            SoundController.instance.PlaySFX("UI_Open");
            ShowOptions(LaunchMode.InGame);
        }
    }

    private void GameController_UnPauseEvent(bool tipsPause)
    {
        // Anything not fully faded out, including a fade-in still running, is hidden.
        if (!fader.FadedOut)
        {
            SoundController.instance.PlaySFX("UI_Close");
            HideOptions();
        }
    }

    public void ShowOptions(LaunchMode newMode = LaunchMode.Maintain)
    {
        Showing = true;
        fader.gameObject.SetActive(true);
        fader.FadeIn();

        if (newMode != LaunchMode.Maintain)
        {
            mode = newMode;
        }
        UpdateButtons();
    }

    private void UpdateButtons()
    {
        SelectLevelButton.SetActive(mode == LaunchMode.InMenu);
        QuitLevelButton.SetActive(mode == LaunchMode.InGame);
        RestartLevelButton.SetActive(mode == LaunchMode.InGame);
        QuitGameButton.SetActive(mode == LaunchMode.InMenu);

        BackingImage.SetActive(mode == LaunchMode.InGame);

        UpdateTipButton();
    }

    /// <summary>
    /// Updates the state of the tip button
    /// </summary>
    public void UpdateTipButton()
    {
        // Shown only once at least one tip has been seen.
        TipButton.SetActive(TipLoader.instance.GetNumberOfSeenTips() > 0);
    }

    public void HideOptions()
    {
        Showing = false;
        // The object turns off only when the fade-out completes, and that is the state Toggle
        // checks.
        fader.FadeOut(() =>
        {
            fader.gameObject.SetActive(false);
        });
    }

    public void OnClickPlayGame()
    {
        // Clicks during a fade are ignored, so a repeated click cannot start a second hand-off.
        if (!fader.FadedIn)
        {
            return;
        }

        HideOptions();
        UIStageSelectPanel.instance.Show();
    }

    public void OnClickCredits()
    {
        if (!fader.FadedIn)
        {
            return;
        }

        HideOptions();
        UICreditsPanel.instance.Show();
    }

    public void OnClickStore()
    {
        if (!fader.FadedIn)
        {
            return;
        }

        HideOptions();
        UIStorePanel.instance.Show(false);
    }

    public void OnClickSettings()
    {
        if (!fader.FadedIn)
        {
            return;
        }

        HideOptions();
        UISettingsPanel.instance.Show();
    }

    public void OnClickBack()
    {
        // Back serves the credits and the stage select, which show only once this panel is hidden.
        if (!fader.FadedOut)
        {
            return;
        }

        // The credits close after the options start fading in. The stage select reopens the
        // options only when GoBackOrHide returns true.
        if (UICreditsPanel.instance.Active)
        {
            ShowOptions();
            UICreditsPanel.instance.Hide();
        }
        else if (UIStageSelectPanel.instance.Active)
        {
            if (UIStageSelectPanel.instance.GoBackOrHide())
            {
                ShowOptions();
            }
        }
    }

    public void OnClickTips()
    {
        if (!fader.FadedIn)
        {
            return;
        }

        HideOptions();
        UITipsPanel.instance.ShowAllTips();
    }

    public void OnClickQuit()
    {
        if (!fader.FadedIn)
        {
            return;
        }

        HideOptions();
        ShowTitles();
        SoundController.instance.PlaySFX("UI_Close");
        // Cancels the level, then opens the stage select for the last selected world with the
        // titles back in.
        GameController.instance.CancelLevel();
        UIStageSelectPanel.instance.ShowForLastSelectedWorld();
    }

    public void OnClickExitGame()
    {
        if (!fader.FadedIn)
        {
            return;
        }

        // Only a confirm callback is passed, so cancelling just closes the dialog.
        UIConfirmationPanel.instance.Show("Exit Game", "Are you sure you want to quit the game?", () => { Application.Quit(); });
    }

    public void OnClickRestart()
    {
        if (!fader.FadedIn)
        {
            return;
        }

        HideOptions();
        SoundController.instance.PlaySFX("UI_Close");
        GameController.instance.RestartLevel();
    }

    public void OnClickShare()
    {
    }

    public void HideTitles()
    {
        titleMover.MoveOut(() =>
        {
            titleMover.gameObject.SetActive(false);
        });
        subMover.MoveOut(() =>
        {
            subMover.gameObject.SetActive(false);
        });
    }

    public void ShowTitles()
    {
        // Titles that are already active are reset by their movers; inactive ones are turned on
        // and slid in.
        if (titleMover.gameObject.activeSelf == true)
        {
            titleMover.Reset();
        }
        else
        {
            titleMover.gameObject.SetActive(true);
            titleMover.MoveIn();
        }

        if (subMover.gameObject.activeSelf == true)
        {
            subMover.Reset();
        }
        else
        {
            subMover.gameObject.SetActive(true);
            subMover.MoveIn();
        }
    }

    public void DeactivateTitles()
    {
        titleMover.gameObject.SetActive(false);
        subMover.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called on the launch event: returns to menu mode with the titles shown, then fades the panel
    /// in.
    /// </summary>
    public void ResetAndDisplay()
    {
        Reset();
        ShowOptions();
    }

    public void Reset()
    {
        mode = LaunchMode.InMenu;
        ShowTitles();

        UpdateButtons();
    }
}
