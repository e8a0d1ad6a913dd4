/*
 * Runs the stage-select screen over one pool of MAX_STAGES buttons cloned at Start, in two views.
 * The zone view lists every displayed Zone from ZoneLoader, and the level view lists one zone's
 * LevelContainers. Each view clears the pool, reinitialises buttons from index 0 and flips them in
 * with staggered delays. InZoneView records which view is up and decides what back does. Choosing
 * a level stores its ID, runs the scaler and starts the level when scaling completes.
 * LaunchingStage blocks repeat clicks until Reset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIStageSelectPanel : MonoSingleton<UIStageSelectPanel> {
    public GameObject BaseWorldSelectObject;
    public Text StarTotalText;
    public UIFader fader;
    public UIScaler scaler;
    public GameObject panel;
    public RectTransform contentTransform;

    const int MAX_STAGES = 20;
    private List<UIWorldSelectButton> ButtonObjects = new List<UIWorldSelectButton>();
    
    private const float FLIP_GAP_DIVISOR = 3f;
    float buttonWidth = 400f;

    Zone lastZone;
    bool InZoneView = false;
    bool LaunchingStage = false;

    void Start () {
        BaseWorldSelectObject.SetActive(false);
        buttonWidth = BaseWorldSelectObject.GetComponent<RectTransform>().sizeDelta.x;

        // Both views index into this pool from 0, so neither the displayed zones nor any zone's
        // levels may exceed MAX_STAGES.
        for (int i = 0; i < MAX_STAGES; i++)
        {
            // Clones go under the template's parent and keep its world position, so every button
            // starts where the hidden template sits.
            GameObject go = Instantiate(BaseWorldSelectObject, BaseWorldSelectObject.transform.parent, true);
            UIWorldSelectButton but = go.GetComponent<UIWorldSelectButton>();
            but.Hide();
            ButtonObjects.Add(but);
        }  

        panel.SetActive(false);
        
    }

    public void Show()
    {
        MonoSingleton<SoundController>.instance.PlaySFX("UI_Open");
        Reset();
        fader.FadeIn(ShowWorldButtons);
    }

    public void Hide()
    {
        // A hard clear on hide also deactivates the button objects and scrolls the content back to
        // x = 0.
        ClearExistingButtons(true, true);
        fader.FadeOut(delegate
        {
            panel.SetActive(false);
        });
    }

    // returns whether this panel hid itself, so the caller shows its own panel again
    public bool GoBackOrHide()
    {
        if (InZoneView)
        {
            Hide();
            return true;
        }
        else
        {   
            ShowWorldButtons();
            return false;
        }
    }


    public bool Active
    {
        get {
            return panel.activeSelf;
        }
    }

    /// <summary>
    /// resetPos scrolls the content to x = 0. Every button's inner graphic is hidden, and hard also
    /// deactivates each button's whole object.
    /// </summary>
    public void ClearExistingButtons(bool resetPos, bool hard)
    {
        if (resetPos)
        {
            Vector2 pos = contentTransform.anchoredPosition;
            pos.x = 0f;
            contentTransform.anchoredPosition = pos;
        }
        foreach (UIWorldSelectButton uiwsb in ButtonObjects)
        {
            uiwsb.Hide();
            if (hard)
            {
                uiwsb.gameObject.SetActive(false);
            }


        }
    }

    public void UpdateStarTotals()
    {
        StarTotalText.text = Singleton<PlayerDataManager>.instance.GetTotalStarsWon() + "/" + Singleton<ZoneLoader>.instance.GetTotalStarsAvailable();
    }

    public void ShowWorldButtons()
    {
        ClearExistingButtons(true, true);
        float delay = 0f;

        int j = 0;
        foreach (KeyValuePair<string, Zone> kv in Singleton<ZoneLoader>.instance.Zones)
        {
            if (kv.Value.IsDisplayed)
            {
                // j counts only displayed zones, so hidden zones leave no gaps in the button row.
                UIWorldSelectButton newButton = ButtonObjects[j];
                newButton.Init(this, kv.Value);
                newButton.gameObject.SetActive(true);
                newButton.Show();
                newButton.flipper.DoFlip(delay, true, false);
                // Each flip starts a third of a flip time after the previous one, so a FlipTime of
                // 0.3 gives delays of 0, 0.1, 0.2 and so on.
                delay += (newButton.flipper.FlipTime / FLIP_GAP_DIVISOR);

                j++;
            }
        }
        InZoneView = true;
    }

    public void ShowForLastSelectedWorld()
    {
        // Reset reopens the panel and clears LaunchingStage. The zone last opened is then shown
        // again, with the zone list as the fallback.
        Reset();

        if(lastZone != null)
        {
            fader.FadeIn(delegate
            {
                ShowStageButtonsFor(lastZone, false);
                
            });
            return;
        }

        Debug.LogError("Missing last zone! Loading all zones");
        fader.FadeIn(ShowWorldButtons);

    }

    public void ShowStageButtonsFor(Zone zone, bool resetButtonPos)
    {

        // ShowForLastSelectedWorld passes false here, so the scroll position and the active
        // buttons are kept.
        ClearExistingButtons(resetButtonPos, resetButtonPos);
        lastZone = zone;
        float delay = 0;
        int j = 0;
        foreach (LevelContainer lc in zone.LevelContainers)
        {
            UIWorldSelectButton newButton = ButtonObjects[j];
            newButton.Init(this, lc, zone);
            newButton.gameObject.SetActive(true);
            newButton.Show();

            // A button flips in only while its anchored x plus half a width is beyond the scroll
            // offset; others are reset and add no delay. For example, with the content at x -900
            // and a width of 400, a button at 800 flips (900 < 1000) and one at 400 does not.
            if (Mathf.Abs(contentTransform.anchoredPosition.x) < newButton.GetComponent<RectTransform>().anchoredPosition.x + buttonWidth / 2f)
            {
                newButton.flipper.DoFlip(delay, true, false);
                delay += (newButton.flipper.FlipTime / FLIP_GAP_DIVISOR);
            }
            else
            {
                newButton.flipper.Reset();
            }

            j++;
        }
        InZoneView = false;
    }

    public void StageButtonClicked(LevelContainer levelContainer)
    {
        // Once a launch has begun, further clicks are ignored until Reset clears the flag.
        if (LaunchingStage)
        {
            return;
        }

        LaunchingStage = true;

        GameGlobals.SelectedLevelID = levelContainer.ID;
        scaler.Scale(OnScaleComplete);
        MonoSingleton<UILaunchPanel>.instance.HideTitles();
    }

    private void OnScaleComplete()
    {
        // A soft clear hides the button graphics but leaves the objects active and the scroll
        // position unchanged.
        ClearExistingButtons(false, false);
        MonoSingleton<GameController>.instance.ImportAndStartCurrentLevel();
    }

    void Reset()
    {
        LaunchingStage = false;
        panel.SetActive(true);
        UpdateStarTotals();
        scaler.Reset();
    }

    public void OnClickBack()
    {
        if (LaunchingStage)
        {
            return;
        }

        // From the zone list, back closes this panel and reopens the launch panel; from a level
        // list, it returns to the zone list.
        if (InZoneView)
        {
            Hide();
            MonoSingleton<SoundController>.instance.PlaySFX("UI_Close");
            MonoSingleton<UILaunchPanel>.instance.ResetAndDisplay();
        }
        else
        {
            MonoSingleton<SoundController>.instance.PlaySFX("UI_Close");
            ShowWorldButtons();
        }

        
    }

}
