/*
 * Builds a dictionary of zones keyed by ID from XML when constructed and gives each zone the level
 * entries of its world. It copies the entries held by LevelContainerLoader.instance into an array
 * before parsing the zones.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class ZoneLoader : Singleton<ZoneLoader> {
    public Dictionary<string, Zone> Zones = new Dictionary<string, Zone>();
    // Use this for initialization
    public ZoneLoader()
    {
        LoadZones();
    }
    //After the levels are built
    private void LoadZones()
    {
        if (Zones.Count > 0) return;

        // The array is sized from the dictionary count, so CopyTo fills it exactly.
        LevelContainer[] Levels = new LevelContainer[LevelContainerLoader.instance.Levels.Count];
        LevelContainerLoader.instance.Levels.Values.CopyTo(Levels, 0);

        ZoneCollection coll = ZoneCollection.LoadFromPath("XML/Zones");
        foreach (Zone zone in coll.Zones)
        {
            // Zone IDs join World and name, so a repeated pair makes Add throw. Every zone is
            // matched against the whole level array.
            Zones.Add(zone.ID, zone);
            zone.ApplyLevelData(Levels);
        }
    }

    public int ZoneCount
    {
        get { return Zones.Count; }
    }

    public List<Zone> GetAllZones()
    {
        List<Zone> z = new List<Zone>();
        foreach(KeyValuePair<string, Zone> kvp in Zones)
        {
            z.Add(kvp.Value);
        }
        return z;
    }

    //May just return the first one, used to set up top bar
    public string GetNameByWorld(int world)
    {
        // Returns the first zone of that world in dictionary order, or the text "Error World" when
        // none exists.
        foreach (KeyValuePair<string, Zone> kvp in Zones)
        {
            if (kvp.Value.World == world)
                return kvp.Value.Name;
        }
        return "Error World";
    }

    public int GetTotalStarsAvailable()
    {
        int ret = 0;
        foreach (KeyValuePair<string, Zone> kvp in Zones)
        {
            // Hidden zones add 0 through StarsAvailable.
            ret += kvp.Value.StarsAvailable;
        }
        return ret;
    }


}
[XmlRoot("Zones")]
public class ZoneCollection
{
    [XmlElement("Zone")]
    public Zone[] Zones { get; set; }

    public static ZoneCollection LoadFromPath(string path)
    {
        TextAsset xml = Resources.Load(path) as TextAsset;

        using (TextReader reader = new StringReader(xml.text))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ZoneCollection));
            return serializer.Deserialize(reader) as ZoneCollection;
        }
    }
}
