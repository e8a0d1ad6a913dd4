/*
 * Shows tips one at a time with previous and next navigation, in two modes. ShowNewTips, raised by
 * GameController's tips event, lists every seen tip followed by the tips TipLoader returns for the
 * current world and stage. It opens on the first of those new tips and ends with a confirm button
 * that calls CompleteTips. ShowAllTips lists only seen tips, opens on the latest and offers a back
 * button to the launch options instead. ShowTip marks each displayed tip seen and refreshes every
 * label, button and colour from it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITipsPanel : MonoSingleton<UITipsPanel>
{
    public UIFader tipsFaderPanel;

    public Image tipImage;
    public Image tipBackground;
    public Text tipTitle;
    public UIPulse pulseTitle;
    public Text tipDescription;
    public UIPulse pulseDescription;

    public Text tipCount;
    public UIPulse pulseCount;

    public GameObject previousButton;
    public GameObject nextButton;

    public GameObject backButton;
    public GameObject confirmButton;

    private List<Tip> currentTips = new List<Tip>();
    private Tip currentTip;
    private bool popupMode;

    protected override void Awake()
    {
        base.Awake();
        tipsFaderPanel.gameObject.SetActive(false);

        GameController.StartTipsEvent += ShowNewTips;
        GameController.UnPauseEvent += GameController_UnPauseEvent;
    }

    protected override void OnDestroy()
    {
        GameController.StartTipsEvent -= ShowNewTips;
        GameController.UnPauseEvent -= GameController_UnPauseEvent;
        base.OnDestroy();
    }

    public void ShowNewTips()
    {
        //Seen tips
        currentTips = TipLoader.instance.GetAllSeenTips();

        //Missing tips
        Tip t = null;
        foreach (Tip mt in TipLoader.instance.GetTipsFor(GameController.instance.currentLevelContainer.World, GameController.instance.currentLevelContainer.Stage, true))
        {
            // t ends up as the first tip returned here, so display starts at the earliest new tip
            // rather than at the seen tips listed before it.
            if (t == null)
            {
                t = mt;
            }
            currentTips.Add(mt);
        }

        popupMode = true;

        ShowTip(t);
    }

    public void ShowAllTips()
    {
        currentTips = TipLoader.instance.GetAllSeenTips();
        popupMode = false;

        // An empty list gets a placeholder tip, so the count check below always passes and the
        // panel never opens empty.
        if (currentTips.Count == 0)
        {
            Tip t = new Tip();
            t.Description = "Missing tips!";
            currentTips.Add(t);
        }

        if (currentTips.Count > 0)
        {
            ShowTip(currentTips[currentTips.Count - 1]);
        }
    }

    public void ShowTip(Tip tip)
    {
        currentTip = tip;
        int index = currentTips.IndexOf(currentTip);

        // With 5 tips and index 4, previous shows, next hides, confirm appears in popup mode, and
        // tipCount reads Tip 5/5.
        previousButton.SetActive(index > 0);
        nextButton.SetActive(index < currentTips.Count - 1);

        backButton.SetActive(!popupMode);
        confirmButton.SetActive(!nextButton.activeSelf && popupMode);

        // Marking happens on display, so any tip navigated to counts as seen.
        PlayerDataManager.instance.SetTipSeen(currentTip.ID);

        tipImage.sprite = currentTip.Icon;
        tipDescription.text = currentTip.DescriptionPolished;
        tipTitle.text = currentTip.Title;
        tipCount.text = "Tip " + (index + 1) + "/" + currentTips.Count;
        tipBackground.color = currentTip.Color;

        pulseDescription.Pulse(0.2f, 0f);

        tipsFaderPanel.gameObject.SetActive(true);

        // Only the tip shown while the panel is not already faded in plays the open sound and
        // fades in; later navigation just swaps the content.
        if (!tipsFaderPanel.FadedIn)
        {
            SoundController.instance.PlaySFX("UI_Open", false);
            tipsFaderPanel.FadeIn();
        }
    }

    public void OnClickPrevious()
    {
        int index = currentTips.IndexOf(currentTip);
        index--;
        if (index >= 0)
        {
            SoundController.instance.PlaySFX("UI_Tap", false);
            ShowTip(currentTips[index]);
        }
    }

    public void OnClickNext()
    {
        int index = currentTips.IndexOf(currentTip);
        index++;
        if (currentTips.Count > index)
        {
            SoundController.instance.PlaySFX("UI_Tap", false);
            ShowTip(currentTips[index]);
        }
    }

    private void GameController_UnPauseEvent(bool tipsPause)
    {
        if (!tipsFaderPanel.FadedOut)
        {
            tipsFaderPanel.FadeOut(() =>
            {
                tipsFaderPanel.gameObject.SetActive(false);
            });
        }
    }

    public void OnClickConfirm()
    {
        tipsFaderPanel.FadeOut(() =>
        {
            tipsFaderPanel.gameObject.SetActive(false);
        });
        // CompleteTips runs immediately while the fade-out continues on its own.
        GameController.instance.CompleteTips();
    }

    public void OnClickBack()
    {
        SoundController.instance.PlaySFX("UI_Close", false);

        tipsFaderPanel.FadeOut(() =>
        {
            tipsFaderPanel.gameObject.SetActive(false);
        });

        UILaunchPanel.instance.ShowOptions(LaunchMode.Maintain);
    }

    public Tip GetNextUnseenTip()
    {
        // Searches in list order, so seen tips come before the new ones appended by ShowNewTips;
        // returns null when every tip is seen.
        foreach (Tip t in currentTips)
        {
            if (!t.Seen)
            {
                return t;
            }
        }

        return null;
    }
}
