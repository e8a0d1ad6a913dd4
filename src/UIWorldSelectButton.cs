/*
 * One pooled button that UIStageSelectPanel reuses for either a zone or a level. Each Init
 * overload resets the elements that differ between the two modes and records inZoneMode, so a
 * button can switch roles between calls. Clicking opens the zone's level list or launches the
 * level through the owning panel. Hide and Show toggle only the inner button object, not this
 * component's own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWorldSelectButton : MonoBehaviour {
    UIStageSelectPanel parent;
    
    public UIFlipAffect flipper;
    public Text WorldText;
    public Button WorldButton;
    public Image LockImage;
    public Image DisplayImage;
    public Image StarImage;

    public UIStageSelectStarPanel StarPanel;
    public Text StarText;
    public Text starsRequiredText;

    public Sprite starSprite;
    public Sprite cubeSprite;

    Zone zone;
    LevelContainer levelContainer;

    /// <summary>
    /// This decides what OnClick does; every Init sets it, so it reflects the most recent Init.
    /// </summary>
    bool inZoneMode = true;


    public void Init(UIStageSelectPanel owner, Zone zone)
    {   
        inZoneMode = true;
        WorldButton.image.color = ColourSetter.GetUIColour(zone.Colour);
        StarImage.sprite = starSprite;

        this.zone = zone;
        this.parent = owner;
        StarPanel.gameObject.SetActive(false);
        // A locked zone shows the lock icon and cannot be clicked.
        LockImage.gameObject.SetActive(zone.Locked);
        WorldButton.interactable = !zone.Locked;
        if (zone.Locked)
        {
            // Icons are shown only for unlocked zones, so a reused button hides its old one.
            DisplayImage.gameObject.SetActive(false);
            starsRequiredText.text = "You need " + zone.RemainingStarsRequired + " more star" + (zone.RemainingStarsRequired > 1 ? "s" : string.Empty);
        } else
        {
            DisplayImage.gameObject.SetActive(true);
            DisplayImage.sprite = zone.Icon;
        }
        // Shows stars won over stars available, such as 4/9.
        StarText.text = zone.StarsWon + "/" + zone.StarsAvailable;
        WorldText.text = zone.World + ". " + zone.Name;
    }

    public void Init(UIStageSelectPanel owner, LevelContainer levelContainer, Zone linkedZone)
    {
        inZoneMode = false;
        WorldButton.image.color = ColourSetter.GetUIColour(linkedZone.Colour);
        StarImage.sprite = cubeSprite;

        this.parent = owner;
        this.levelContainer = levelContainer;
        // Level mode hides the zone icon and shows the star panel instead, undoing the zone-mode
        // settings.
        DisplayImage.gameObject.SetActive(false);
        StarPanel.gameObject.SetActive(true);

        StarPanel.SetScore(levelContainer.StarsWon);
        int starsRequired = levelContainer.RemainingStarsRequired;
        starsRequiredText.text = "You need " + starsRequired + " more star" + (starsRequired > 1 ? "s" : string.Empty);
        // The button stays locked while stars remain. For example, 2 still required shows the
        // lock, reads "You need 2 more stars" and disables the button.
        LockImage.gameObject.SetActive(starsRequired > 0);
        WorldButton.interactable = starsRequired <= 0;
        StarText.text = levelContainer.CubesSaved.ToString() + "/" + levelContainer.Level.ThreeStarCubesRequired;
        WorldText.text = levelContainer.Stage + ". " + levelContainer.Name;

    }

    public void OnClick()
    {
        MonoSingleton<SoundController>.instance.PlaySFX("UI_Open");
        // Both branches hand off to the owning panel, which performs the view change or the launch
        // and applies its own repeat-click guard.
        if (inZoneMode)
        {
            parent.ShowStageButtonsFor(zone, true);
        }
        else
        {
            parent.StageButtonClicked(levelContainer);
        }
    }

    public void Hide()
    {
        WorldButton.gameObject.SetActive(false);
    }

    public void Show()
    {
        WorldButton.gameObject.SetActive(true);
    }
}
