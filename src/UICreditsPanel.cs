/*
 * Singleton credits panel opened from the launch panel. Show and Hide play sounds and fade the
 * panel, turning it off after the fade-out. UILaunchPanel's back handler checks Active, which
 * reports whether the panel object is on. Back hides the panel and reopens the launch options in
 * their current mode.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel that displays credits for menu
/// </summary>
public class UICreditsPanel : MonoSingleton<UICreditsPanel>
{
    public GameObject panel;
    public UIFader fader;

    protected override void Awake()
    {
        base.Awake();
        panel.SetActive(false);
        GameController.UnPauseEvent += GameController_UnPauseEvent;
    }

    protected override void OnDestroy()
    {
        GameController.UnPauseEvent -= GameController_UnPauseEvent;
        base.OnDestroy();
    }

    public void Show()
    {
        SoundController.instance.PlaySFX("UI_Open");
        panel.SetActive(true);
        fader.FadeIn();
    }

    public void Hide()
    {
        SoundController.instance.PlaySFX("UI_Close");
        fader.FadeOut(() =>
        {
            panel.SetActive(false);
        });
    }

    private void GameController_UnPauseEvent(bool tipsPause)
    {
        // On unpause, a fader that is not fully faded out is faded out and its object switched
        // off.
        if (!fader.FadedOut)
        {
            fader.FadeOut(() => { fader.gameObject.SetActive(false); });
        }
    }

    public bool Active { get { return panel.activeSelf; } }

    public void OnClickBack()
    {
        Hide();
        UILaunchPanel.instance.ShowOptions(LaunchMode.Maintain);
    }
}
