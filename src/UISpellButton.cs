/*
 * One in-game spell button: Init binds it to a spell and sets its icon, colour and charge markers.
 * The static SpellStart and SpellEnd events do not filter by spell, so every button locks while
 * any spell runs and shows that spell's remaining time as a radial fill. Clicking casts the spell
 * if it can be cast and none is running. Otherwise it opens the store.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISpellButton : MonoBehaviour
{
    private Spell storedSpell;
    private SpellBase spellObject;
    public Button spellButton;
    public Image overlayIcon;
    public Image spellIconImage;
    public Transform spellOverlayBase;

    // Use this for initialization
    void Start ()
    {
        SpellBase.SpellStart += SpellBase_SpellStart;
        SpellBase.SpellEnd += SpellBase_SpellEnd;
    }

    private void OnDestroy()
    {
        SpellBase.SpellStart -= SpellBase_SpellStart;
        SpellBase.SpellEnd -= SpellBase_SpellEnd;
    }

    private void SpellBase_SpellStart(SpellBase baseObject, Spell spell)
    {
        // Holding the running spell lets Update read its progress each frame and lets a click see
        // that a spell is active.
        spellObject = baseObject;
        overlayIcon.gameObject.SetActive(true);
        spellButton.interactable = false;
        RefreshSpellCounts();
    }

    private void SpellBase_SpellEnd(SpellBase baseObject, Spell spell)
    {
        spellObject = null;
        overlayIcon.gameObject.SetActive(false);
        spellButton.interactable = true;
        RefreshSpellCounts();
    }

    public void Init(Spell spell)
    {
        storedSpell = spell;
        spellIconImage.sprite = Resources.Load<Sprite>("Sprites/Icons/" + spell.Type.ToString().ToLower());
        spellButton.image.color = ColourSetter.GetUIColourBySpell(spell.Type);
        overlayIcon.sprite = spellButton.image.sprite;
        overlayIcon.gameObject.SetActive(false);
        RefreshSpellCounts();
    }

    private void Update()
    {
        if (spellObject != null)
        {
            // The overlay's fill follows the active spell's remaining time.
            overlayIcon.fillAmount = 1f - spellObject.percentElapsed;
        }
    }

    public void RefreshSpellCounts()
    {
        int availableSpells = storedSpell.NumberAvailable;
        foreach (Transform child in spellOverlayBase.transform)
        {
            // Each child's name must parse as an integer, since int.Parse throws otherwise. With 2
            // charges available, children named 1 and 2 are shown and one named 3 is hidden.
            child.gameObject.SetActive(int.Parse(child.name) <= availableSpells);
        }
    }

    public void CheckSpellUnlockStatus()
    {
        gameObject.SetActive(storedSpell.Unlocked);
    }

    public void OnCick()
    {
        if (storedSpell.CanCast)
        {
            // A click while another spell is running does nothing, even if this spell can be cast.
            if (spellObject == null)
                GameController.instance.PlayerCastsSpell(storedSpell);
        }
        else
        {
            UIStorePanel.instance.Show(true);
        }
    }
}
