/*
 * Defines spells read from XML and a loader that keeps them in a dictionary keyed by ID. A spell's
 * available count and unlock status come from PlayerDataManager lookups on every read. SpellLoader
 * fills its dictionary when constructed and answers queries by scanning it. It returns null, -1 or
 * int.MaxValue when nothing matches.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

public class Spell {
    /// <summary>
    /// The most casts of one spell a player can hold.
    /// </summary>
    public const int SPELL_COUNT_CAP = 6;

    public Spell()
    {
    }
	
	public string Name { get; set; }
	public string Description { get; set; }
	public int Duration { get; set; }
	public int Cost { get; set; }
	public int Effect { get; set; }
	public SpellType Type { get; set; }
    public int WorldUnlock { get; set; }
    public int StageUnlock { get; set; }

	
	public string ID {
		 // Spaces become underscores and the type name is appended, so Name "Ice Wall" yields
		 // "Ice_Wall_" followed by the type.
		 get { return Name.Replace (' ', '_') + "_" + Type.ToString (); }
	}
	public int NumberAvailable {
		 get { return PlayerDataManager.instance.GetNumberSpellCastsAvailable (this.ID); }
	}
	public bool CanCast {
		 get { return NumberAvailable > 0; }
	}

    public bool Unlocked
    {
        get { return PlayerDataManager.instance.GetSpellUnlocked(ID); }
    }

    public string DescriptionPolished
    {
        // Fills #XX# with Duration and #YY# with Effect.
        get { return Description.Replace ("#XX#", Duration.ToString()).Replace("#YY#", Effect.ToString()); }
    }


}

public class SpellLoader : Singleton<SpellLoader>
{

    private Dictionary<string, Spell> Spells = new Dictionary<string, Spell>();
    // Use this for initialization
    public SpellLoader()
    {
        LoadSpells();
    }

    void LoadSpells()
    {
        if (Spells.Count > 0) return;
        SpellCollection coll = SpellCollection.LoadFromPath("XML/Spells");

        foreach(Spell sp in coll.Spells)
        {
            // Two entries with the same name and type make Add throw.
            Spells.Add(sp.ID, sp);
        }
    }

    public int SpellCount
    {
        get { return Spells.Count; }
    }

    public List<Spell> GetUnlockedSpells()
    {
        List<Spell> unlocked = new List<Spell>();
        foreach (KeyValuePair<string, Spell> kvp in Spells)
        {
            if (kvp.Value.Unlocked)
                unlocked.Add(kvp.Value);
        }
        return unlocked;
    }

    public List<Spell> GetPendingSpellUnlocks(int world, int stage)
    {
        List<Spell> pending = new List<Spell>();
        foreach (KeyValuePair<string, Spell> kvp in Spells)
        {
            // A spell is pending when it is still locked, in the same world, and at or past its
            // unlock stage. WorldUnlock 2 with StageUnlock 5 matches world 2 from stage 5 upward,
            // but never world 3.
            if (!kvp.Value.Unlocked && world == kvp.Value.WorldUnlock && stage >= kvp.Value.StageUnlock)
                pending.Add(kvp.Value);
        }

        return pending;
    }

    public bool HasPendingSpellUnlocks(int world, int stage)
    {
        return GetPendingSpellUnlocks(world, stage).Count > 0;
    }

    public List<Spell> GetAllSpells()
    {
        List<Spell> ret = new List<Spell>();
        foreach (KeyValuePair<string, Spell> kvp in Spells)
        {
            ret.Add(kvp.Value);
        }
        return ret;
    }

    public int GetSpellCost(string ID)
    {
        // An unknown ID returns int.MaxValue instead of throwing.
        if(Spells.ContainsKey(ID))
            return Spells[ID].Cost;

        return int.MaxValue;
    }
    public int GetSpellDuration(SpellType spellType)
    {
        // If several spells share a type, the first one found in dictionary order decides. -1
        // means none matched.
        foreach(KeyValuePair<string, Spell> kvp in Spells)
        {
            if (kvp.Value.Type == spellType)
                return kvp.Value.Duration;
        }
        // Return something to indicate error
        return -1;
    }

    public Spell GetSpellBySpellType(SpellType spellType)
    {
        // Uses the same first-match rule as GetSpellDuration and returns null when none matches.
        foreach(KeyValuePair<string, Spell> kvp in Spells)
        {
            if (kvp.Value.Type == spellType)
                return kvp.Value;
        }

        return null;
    }


}
[XmlRoot("Spells")]
public class SpellCollection
{
    [XmlElement("Spell")]
    public Spell[] Spells { get; set; }

    public static SpellCollection LoadFromPath(string path)
    {
        // Reads the Spells TextAsset and maps each Spell element to a Spell through its public
        // properties.
        TextAsset xml = Resources.Load(path) as TextAsset;
        using(TextReader reader = new StringReader(xml.text))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(SpellCollection));
            return serializer.Deserialize(reader) as SpellCollection;
        }
    }
}
