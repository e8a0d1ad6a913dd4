/*
 * Describes a tip read from XML, with a cached icon, a UI colour and a description whose markers
 * become rich text. Seen is read from PlayerDataManager by ID.
 */
using UnityEngine;

public class Tip {
    public Tip() {
    }

    public string Title { get; set; }
    public string Description { get; set; }
    public int World { get; set; }
    public int Stage { get; set; }
    public string Resource { get; set; }
    public ColourDefs Colour { get; set; }
    public bool HasLinkedSpell { get; set; }
    public SpellType LinkedSpell { get; set; }

    /// <summary>
    /// Example: title "Fast Start", world 1, stage 2 gives Fast_Start_1_2.
    /// </summary>
    public string ID { get { return Title.Replace(' ', '_') + "_" + World + "_" + Stage; } }
    public bool Seen { get { return PlayerDataManager.instance.IsTipSeen(ID); } }

    private Sprite _icon;
    public Sprite Icon
    {
        get
        {
            // A failed load leaves _icon null, so the next read tries again. An empty Resource is
            // replaced with the default and kept.
            if (_icon != null) return _icon;

            if (string.IsNullOrEmpty(Resource))
                Resource = GameDefinitions.DEFAULT_IMAGE;

            _icon = Resources.Load<Sprite>(Resource);
            return _icon;
        }
    }

    public Color Color
    {
        get { return ColourSetter.GetUIColour(Colour); }
    }

    public string DescriptionPolished
    {
        get
        {
            string d = Description.Replace("#NL#", "\n").Replace("#I#", "<i>").Replace("#/I#", "</i>").Replace("#B#", "<b>").Replace("#/B#", "</b>");
            if (HasLinkedSpell)
            {
                Spell s = SpellLoader.instance.GetSpellBySpellType(LinkedSpell);
                // LinkedSpell must match a loaded spell, because its Duration and Effect are read
                // directly.
                d = d.Replace("#XX#", s.Duration.ToString()).Replace("#YY#", s.Effect.ToString());
            }
            return d;
        }
    }



}
