/*
 * Defines items for sale, priced in cents and in coins, and a loader that reads them from XML into
 * a dictionary keyed by ID when constructed. The ID is the name with spaces replaced by
 * underscores. So names that differ only by a space versus an underscore produce the same ID.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

public class StoreItem {
    public StoreItem()
    {
    }
	
    public string Name { get; set; }
	public string Description { get; set; }
	public int PriceCents { get; set; }
    public int PriceCoins { get; set; }
    public string ID { get { return Name.Replace(' ', '_'); } }
	


}

public class StoreItemLoader : Singleton<StoreItemLoader>
{

    private Dictionary<string, StoreItem> StoreItems = new Dictionary<string, StoreItem>();
    // Use this for initialization
    public StoreItemLoader()
    {
        LoadStoreItems();
    }

    /// <summary>
    /// Loads the store items from XML/StoreItems.
    /// </summary>
    void LoadStoreItems()
    {
        // A second call returns early once the dictionary has entries.
        if (StoreItems.Count > 0) return;
        StoreItemCollection coll = StoreItemCollection.LoadFromPath("XML/StoreItems");

        foreach(StoreItem item in coll.StoreItems)
        {
            // A repeated ID makes Add throw and stops loading the rest.
            StoreItems.Add(item.ID, item);
        }
    }
}
[XmlRoot("StoreItems")]
public class StoreItemCollection
{
    [XmlElement("StoreItem")]
    public StoreItem[] StoreItems { get; set; }

    public static StoreItemCollection LoadFromPath(string path)
    {
        TextAsset xml = Resources.Load(path) as TextAsset;

        using (TextReader reader = new StringReader(xml.text))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(StoreItemCollection));
            return serializer.Deserialize(reader) as StoreItemCollection;
        }
    }
}
