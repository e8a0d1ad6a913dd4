/*
 * Loads tips from XML into a dictionary keyed by ID when constructed. It filters them by world,
 * stage and seen status taken from player data. HasPendingTips and GetNumberOfSeenTips count the
 * lists built by the filtering methods.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class TipLoader : Singleton<TipLoader> {
    public Dictionary<string, Tip> Tips = new Dictionary<string, Tip>();

    public TipLoader()
    {
        LoadTips();
    }

    private void LoadTips()
    {
        if (Tips.Count > 0) return;
        TipCollection coll = TipCollection.LoadFromPath("XML/Tips");

        foreach (Tip tip in coll.Tips)
        {
            // A repeated Title_World_Stage ID makes Add throw.
            Tips.Add(tip.ID, tip);
        }
    }

    public List<Tip> GetTipsFor(int world, int stage, bool unseenOnly = true)
    {
        List<Tip> tips = new List<Tip>();
        foreach(KeyValuePair<string, Tip> kvp in Tips)
        {
            // Stage is an upper limit, not an exact match. World 1, stage 4 collects tips for
            // stages 1 to 4 of world 1, and tips from other worlds never count.
            if (kvp.Value.World == world && kvp.Value.Stage <= stage)
            {
                // With unseenOnly false, every matching tip is kept; otherwise seen tips are
                // skipped.
                if (!unseenOnly || !kvp.Value.Seen)
                    tips.Add(kvp.Value);
            }
        }

        return tips;
    }

    public bool HasPendingTips(int world, int stage)
    {
        return GetTipsFor(world, stage).Count > 0;
    }

    public List<Tip> GetAllSeenTips()
    {
        List<Tip> tips = new List<Tip>();
        foreach(KeyValuePair<string, Tip> kvp in Tips)
        {
            if (kvp.Value.Seen)
                tips.Add(kvp.Value);
        }
        return tips;
    }

    public int GetNumberOfSeenTips()
    {
        return GetAllSeenTips().Count;
    }

    public Tip GetTipForID(string ID)
    {
        // A missing ID gives null.
        if(Tips.ContainsKey(ID))
        {
            return Tips[ID];
        }
        return null;
    }


}

[XmlRoot("Tips")]
public class TipCollection
{
    [XmlElement("Tip")]
    public Tip[] Tips { get; set; }

    public static TipCollection LoadFromPath(string path)
    {
        TextAsset xml = Resources.Load(path) as TextAsset;

        using(TextReader reader = new StringReader(xml.text))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(TipCollection));
            return serializer.Deserialize(reader) as TipCollection;
        }
    }
}
