/*
 * Settings screen that copies saved player preferences into its sliders and toggles at Start and
 * writes each change back through PlayerDataManager. After each change it tells SoundController to
 * apply the new setting, usually with a tap sound. The panel is shown and hidden through a
 * UIFader, whose object is deactivated after fading out. It also fades out on its own when
 * GameController raises its unpause event.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISettingsPanel : MonoSingleton<UISettingsPanel>
{
    public UIFader settingsFader;
    public Toggle tipsToggle;
    public Slider sfxSlider;
    public Slider musicSlider;
    public Toggle sfxToggle;
    public Toggle musicToggle;
    public Button resetButton;
    /// <summary>
    /// Stays false until Start has loaded the saved values, so the change handlers ignore any calls
    /// made while the controls are being filled in.
    /// </summary>
    bool startFinished = false;

    protected override void Awake()
    {
        base.Awake();
        settingsFader.gameObject.SetActive(false);
		// The data-reset button is visible only when GameController allows data resets.
		resetButton.gameObject.SetActive(GameController.instance.enableDataReset);
		GameController.UnPauseEvent += GameController_UnPauseEvent;
	}

	protected override void OnDestroy()
	{
		// The static event is unsubscribed before the singleton's own teardown so it does not keep
		// calling a destroyed panel.
		GameController.UnPauseEvent -= GameController_UnPauseEvent;
		base.OnDestroy();
	}

	// Use this for initialization
	void Start ()
    {
        musicSlider.value = PlayerDataManager.instance.MusicLevel;
        sfxSlider.value = PlayerDataManager.instance.SFXLevel;
        tipsToggle.isOn = PlayerDataManager.instance.AutoShowTips;
        sfxToggle.isOn = PlayerDataManager.instance.SFXEnabled;
        musicToggle.isOn = PlayerDataManager.instance.MusicEnabled;
        startFinished = true;
    }

    public void Show()
    {
        SoundController.instance.PlaySFX("UI_Open");
        settingsFader.gameObject.SetActive(true);
        settingsFader.FadeIn();
    }

    void GameController_UnPauseEvent(bool tipsPause)
    {
        // Fading out only when not already faded out avoids repeating the hide on every unpause.
        // Unlike Hide, this path plays no sound.
        if (!settingsFader.FadedOut)
        {
            settingsFader.FadeOut(new System.Action(() =>
            {
                settingsFader.gameObject.SetActive(false);
            }));
        }
    }

    public void Hide()
    {
        SoundController.instance.PlaySFX("UI_Close");
        settingsFader.FadeOut(new System.Action(() =>
        {
            settingsFader.gameObject.SetActive(false);
        }));
    }

    public void OnClickBack()
    {
        Hide();
        // Returns to the launch panel's options while this panel fades away.
        UILaunchPanel.instance.ShowOptions(LaunchMode.Maintain);
    }

    public void OnClickResetData()
    {
        PlayerDataManager.instance.ResetData();
        SoundController.instance.PlaySFX("UI_Tap");
        // The launch panel's tip button is refreshed because resetting data can change what it
        // shows.
        UILaunchPanel.instance.UpdateTipButton();
    }

    public void OnMusicToggle()
    {
        if (!startFinished)
            return;
        PlayerDataManager.instance.MusicEnabled = musicToggle.isOn;
        SoundController.instance.UpdateMusicStatus();
        SoundController.instance.PlaySFX("UI_Tap");
    }

    public void OnChangeMusicSetting()
    {
        if (!startFinished)
            return;
        // The cast truncates the slider value, so 0.7 is saved as 0.
        PlayerDataManager.instance.MusicLevel = (int)musicSlider.value;
        SoundController.instance.UpdateMusicLevel();
    }

    public void OnSFXToggle()
    {
        if (!startFinished)
            return;
        PlayerDataManager.instance.SFXEnabled = sfxToggle.isOn;
        SoundController.instance.UpdateSFXStatus();
        SoundController.instance.PlaySFX("UI_Tap");
    }

    public void OnChangeSFXSetting()
    {
        if (!startFinished)
            return;
        PlayerDataManager.instance.SFXLevel = (int)sfxSlider.value;
        SoundController.instance.UpdateSFXLevel();
    }

    public void OnEndDrag()
    {
        // The tap sound plays once when a slider drag ends rather than on every value change.
        SoundController.instance.PlaySFX("UI_Tap");
    }

    public void OnToggleShowTips()
    {
        if (!startFinished)
            return;
        PlayerDataManager.instance.AutoShowTips = tipsToggle.isOn;
        SoundController.instance.PlaySFX("UI_Tap");
    }
}
