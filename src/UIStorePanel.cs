/*
 * Drives the store screen. In Start it clones a hidden template button once per spell from
 * SpellLoader, and Show, Hide and RefreshStore update those buttons and the gem display. Show
 * records whether the store was opened from a spell button, which pauses the game, and OnClickBack
 * uses that flag to either unpause or return to the launch options. The panel also fades itself
 * out whenever GameController raises its unpause event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIStorePanel : MonoSingleton<UIStorePanel>
{
    public UIFader storeFader;
    public GameObject storeButtonBase;
    public UIStoreButton watchAddButton;

	public UISetIntOverTime gemCount;
	public UISetIntOverTime gemChange;
	public UIPulse gemPulse;

	private bool pausedFromSpell;

    private List<UIStoreButton> storeButtons = new List<UIStoreButton>();

    protected override void Awake()
    {
        base.Awake();
        // The template stays hidden; only its clones are shown.
        storeButtonBase.SetActive(false);
        storeFader.gameObject.SetActive(false);

        // The handler is removed in OnDestroy, so the static event keeps no reference to a
        // destroyed panel.
        GameController.UnPauseEvent += GameController_UnPauseEvent;
    }

    protected override void OnDestroy()
    {
        GameController.UnPauseEvent -= GameController_UnPauseEvent;
        base.OnDestroy();
    }

    private void Start()
    {
        foreach (Spell spell in SpellLoader.instance.GetAllSpells())
        {
            //Create button for spell
            GameObject newButton = Instantiate(storeButtonBase, storeButtonBase.transform.parent);
            newButton.SetActive(true);
            UIStoreButton newStoreButton = newButton.GetComponent<UIStoreButton>();
            newStoreButton.InitSpell(this, spell);
            storeButtons.Add(newStoreButton);
        }

        //Advert data
        watchAddButton.InitAdvertisement(this);
        // Moving the advert button to the last sibling keeps it after all the spell buttons
        // created above.
        watchAddButton.transform.SetAsLastSibling();
    }

	public void Show(bool fromSpellButton)
	{
        pausedFromSpell = fromSpellButton;
        if (pausedFromSpell)
        {
            GameController.instance.Pause(true);
        }

        SoundController.instance.PlaySFX("UI_Open", false);

        RefreshStore(false);

		storeFader.gameObject.SetActive(true);
        storeFader.FadeIn();
    }

	public void RefreshStore(bool animateGemCount = true, int changeGems = 0)
	{
        foreach (UIStoreButton sb in storeButtons)
        {
            sb.UpdateButtonStatus();
        }

		if (animateGemCount)
		{
			gemChange.SetValueOverTime(changeGems, 0, 0.5f, 0f, true, null, (changeGems > 0 ? "(+" : "("), ")");
			gemCount.SetValueOverTime(PlayerDataManager.instance.GemsCollected, 0.5f);
			gemPulse.Pulse(0.2f, 0.5f);
		}
		else
		{
			gemChange.gameObject.SetActive(false);
			gemCount.SetValue(PlayerDataManager.instance.GemsCollected);
		}
    } 

    private void GameController_UnPauseEvent(bool tipsPause)
    {
        // Checking FadedOut avoids starting a fade on a store that is already hidden.
        if (!storeFader.FadedOut)
        {
            storeFader.FadeOut(() =>
            {
                storeFader.gameObject.SetActive(false);
            });
        }
    }

    public void Hide()
    {
        SoundController.instance.PlaySFX("UI_Close", false);

        storeFader.FadeOut(() =>
        {
            storeFader.gameObject.SetActive(false);
        });
    }

    public void OnClickBack()
    {
        Hide();
        if (pausedFromSpell)
        {
            GameController.instance.UnPause(true);
        }
		else
		{
            UILaunchPanel.instance.ShowOptions(LaunchMode.Maintain);
        }
    }
}
