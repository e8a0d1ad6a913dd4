/*
 * Singleton dialog that shows a title and message over a blocking image and runs an optional
 * callback on confirm or cancel. Show stores both callbacks, replacing any from an earlier call,
 * then fades the panel in. Either button runs its callback if set and then calls Hide, which plays
 * a sound and turns off the panel and the blocker once the fade-out ends.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel that asks a player to make an important decision.
/// </summary>
public class UIConfirmationPanel : MonoSingleton<UIConfirmationPanel>
{
    public GameObject panel;
    public GameObject blockingImage;
    public UIFader fader;

    public Text titleText;
    public Text messageText;

    System.Action onConfirm;
    System.Action onCancel;

    protected override void Awake()
    {
        base.Awake();

        panel.SetActive(false);
        blockingImage.SetActive(false);
    }

    public void Show(string title, string message, System.Action onConfirmClicked = null, System.Action onCancelClicked = null)
    {
        titleText.text = title;
        messageText.text = message;

        onConfirm = onConfirmClicked;
        onCancel = onCancelClicked;

        SoundController.instance.PlaySFX("UI_Open");
        blockingImage.SetActive(true);
        panel.SetActive(true);
        fader.FadeIn();
    }

    public void Hide()
    {
        SoundController.instance.PlaySFX("UI_Close");
        fader.FadeOut(() =>
        {
            panel.SetActive(false);
            blockingImage.SetActive(false);
        });
    }

    public void OnClickConfirm()
    {
        // A null callback is allowed; the dialog closes either way.
        if (onConfirm != null)
        {
            onConfirm();
        }

        Hide();
    }

    public void OnClickCancel()
    {
        if (onCancel != null)
        {
            onCancel();
        }

        Hide();
    }
}
