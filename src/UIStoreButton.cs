/*
 * One entry in the spell store that either sells a spell charge for gems or offers a rewarded
 * video ad for gems. InitSpell binds it to a spell. InitAdvertisement leaves storedSpell null, and
 * that null is what marks an ad entry in every other method. UpdateButtonStatus sets a spell
 * entry's state and visible parts from the player's data. For an ad entry, Update polls whether
 * the ad is ready. The ad flow is static: the success callback is kept in a static field so the ad
 * result handler can reach it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UIStoreButton : MonoBehaviour
{
    private const string REWARD_PLACEMENT_ID = "rewardedVideo";
    private const string AT_SPELL_LIMIT = "AT MAX";
    private const string NEED_MORE_GEMS = "NEED MORE";
    private const string NOT_AVAILABLE = "LOCKED";
    private const string CAN_BUY = "BUY";

    private const int GEM_REWARD_MIN = 5;
    private const int GEM_REWARD_MAX = 15;

    public Image panelBackground;
    public Text itemName;
    public Text itemDescription;
    public Image itemIcon;
    private Spell storedSpell;
    public Button itemButton;
    public Text itemPrice;
    public Image gemImage;
    public Text lockMessage;
    public Text maxedOutText;
    public GameObject lockObject;
	public GameObject spellPanel;
    private UIStorePanel ownerPanel;
	public GameObject[] charges;

    /// <summary>
    /// Shared by all entries. Each ShowAdd call replaces it, and it is not cleared after use.
    /// </summary>
    private static System.Action<int> onShowAddSuccess;

	public void InitSpell(UIStorePanel storePanel, Spell spell)
    {
        ownerPanel = storePanel;
        storedSpell = spell;
        itemDescription.text = spell.DescriptionPolished;
        itemName.text = spell.Name;
        itemIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/" + spell.Type.ToString().ToLower());
        panelBackground.color = ColourSetter.GetUIColourBySpell(spell.Type);
        itemPrice.text = spell.Cost.ToString();
    }

    public void InitAdvertisement(UIStorePanel storePanel)
    {
        ownerPanel = storePanel;
        storedSpell = null;
    }

    public void UpdateButtonStatus()
    {
        if (storedSpell != null)
        {
            string message = CAN_BUY;
            // The checks run in order, so the first match wins. A locked spell that is also at its
            // cast limit shows AT MAX.
            if (PlayerDataManager.instance.AtMaxSpellCasts(storedSpell.ID))
            {
                message = AT_SPELL_LIMIT;
            }
            else if (!PlayerDataManager.instance.GetSpellUnlocked(storedSpell.ID))
            {
                message = NOT_AVAILABLE;
            }
            else if (!PlayerDataManager.instance.CanAffordSpell(storedSpell.ID))
            {
                message = NEED_MORE_GEMS;
            }
            itemButton.interactable = message == CAN_BUY;
            // The gem icon and price show only while the spell could be bought. The price turns
            // the Haste UI colour when the player cannot afford it.
            gemImage.gameObject.SetActive(message == CAN_BUY || message == NEED_MORE_GEMS);
            maxedOutText.gameObject.SetActive(message == AT_SPELL_LIMIT);
            itemPrice.gameObject.SetActive(message == CAN_BUY || message == NEED_MORE_GEMS);
            itemPrice.color = message == CAN_BUY ? Color.white : ColourSetter.GetUIColourBySpell(SpellType.Haste);
            lockObject.gameObject.SetActive(message == NOT_AVAILABLE);
			// The spell panel is hidden only for locked spells.
			spellPanel.SetActive(message == CAN_BUY || message == NEED_MORE_GEMS || message == AT_SPELL_LIMIT);
			int count = storedSpell.NumberAvailable;
			for(int i = 0; i < charges.Length; i++)
			{
                // Shows the first count charge markers. With 2 charges and 3 markers, markers 0
                // and 1 are shown and marker 2 is hidden.
                charges[i].SetActive(i < count);
			}
        }
    }

    private void Update()
    {
        if (storedSpell == null)
        {
            // Polled every frame, so the button turns on as soon as an ad loads.
            itemButton.interactable = Advertisement.IsReady(REWARD_PLACEMENT_ID);
            itemPrice.text = itemButton.interactable ? "WATCH AD!" : "WAITING...";
        }
    }

    public void OnClickButton()
    {
        if (storedSpell != null)
        {
            SoundController.instance.PlaySFX("UI_Buy");
            PlayerDataManager.instance.PurchaseSpellCast(storedSpell.ID);
            AnalyticsController.instance.PurchaseSpell(storedSpell.ID, storedSpell.NumberAvailable, storedSpell.Cost, PlayerDataManager.instance.GemsCollected);
            // The negative cost passes the spent gems to the store refresh as a change in the
            // total.
            ownerPanel.RefreshStore(true, -storedSpell.Cost);
            UIHUD.instance.UpdateSpellButtons();
        }
        else
        {
            ShowAdd(new System.Action<int>((gems) =>
            {
                SoundController.instance.PlaySFX("UI_Gem");
                ownerPanel.RefreshStore(true, gems);
            }));
        }
    }

    public static void ShowAdd(System.Action<int> onSuccess)
    {
        onShowAddSuccess = onSuccess;
        ShowOptions options = new ShowOptions();
        options.resultCallback = OnAdvertismentComplete;
        AnalyticsController.instance.AdStart(REWARD_PLACEMENT_ID, PlayerDataManager.instance.GemsCollected);
        Advertisement.Show(REWARD_PLACEMENT_ID, options);
    }

    public static void OnAdvertismentComplete(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            // Random.Range with int arguments excludes the maximum, so the + 1 makes the reward 5
            // to 15 inclusive.
            int rewardAmount = Random.Range(GEM_REWARD_MIN, GEM_REWARD_MAX + 1);
            PlayerDataManager.instance.AwardGems(rewardAmount);
            AnalyticsController.instance.AdComplete(REWARD_PLACEMENT_ID, rewardAmount, PlayerDataManager.instance.GemsCollected);
            // The gems are already saved before this runs, so the callback only updates the
            // display. Skipped or failed ads never call it.
            if (onShowAddSuccess != null)
                onShowAddSuccess(rewardAmount);
        }
        else if (result == ShowResult.Skipped)
        {
            AnalyticsController.instance.AdSkip(REWARD_PLACEMENT_ID, PlayerDataManager.instance.GemsCollected);
            Debug.LogWarning("Player skipped AD!");
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("AD failed!");
        }
    }
}
