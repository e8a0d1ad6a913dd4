/*
 * Builds a dictionary of level entries keyed by ID when constructed. It reads the XML list, loads
 * each entry's level JSON and adjusts star requirements from GameController settings. Lookups then
 * walk that dictionary to find the next level, or fall back to a placeholder entry.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

public class LevelContainerLoader : Singleton<LevelContainerLoader>
{
    public Dictionary<string, LevelContainer> Levels = new Dictionary<string, LevelContainer>();
    // Use this for initialization
    public LevelContainerLoader()
    {
        LoadLevels();
    }

    void LoadLevels()
    {
        if (Levels.Count > 0) return;

        LevelContainerCollection coll = LevelContainerCollection.LoadFromPath("XML/Levels");
        foreach(LevelContainer level in coll.Levels)
        {
            // Add throws on a repeated World_Stage ID, which stops the load.
            Levels.Add(level.ID, level);
            level.LoadAssociatedLevel();
            if(GameController.instance.setStarRequirementByStageWorld)
                level.CalculateStarRequirementBasedOnWorldStage();

            // Checked last, so the unlock-all setting overrides any computed requirement.
            if (GameController.instance.unlockAllLevels)
                level.StarsRequired = 0;
        }
    }

    public bool HasNextLevel(int currentWorld, int currentStage)
    {
        return GetNextLevel(currentWorld, currentStage) != null;
    }
    public LevelContainer GetNextLevel(int currentWorld, int currentStage)
    {
        // Prefers the next stage in the same world. Failing that, it takes stage 1 of the next
        // world; for example, 1,15 with no 1_16 yields 2_1. Otherwise it returns null.
        LevelContainer ret = null;
        foreach (KeyValuePair<string, LevelContainer> kvp in Levels)
        {
            if (kvp.Value.World == currentWorld && kvp.Value.Stage == currentStage + 1)
            {
                ret = kvp.Value;
                break;
            }
        }

        if (ret == null) //No level exists in this world with the next stage, next world
        {
            foreach (KeyValuePair<string, LevelContainer> kvp in Levels)
            {
                if (kvp.Value.World == currentWorld + 1 && kvp.Value.Stage == 1)
                {
                    ret = kvp.Value;
                    break;
                }
            }
        }

        return ret;
    }

    public LevelContainer GetLevelContainer(string id)
    {
        if(id != null)
            if (Levels.ContainsKey(id))
            {
                return Levels[id];
            }

        // An unknown or null ID gets a new placeholder with ID 0_0 and no level data, not null.
        return new LevelContainer()
        {
            Name = "Default",
            Stage = 0,
            World = 0
        }; //Defaulted
    }




}
[XmlRoot("Levels")]
public class LevelContainerCollection
{
    [XmlElement("LevelContainer")]
    public LevelContainer[] Levels { get; set; }

    public static LevelContainerCollection LoadFromPath(string path)
    {
        // Loads a TextAsset from a Resources folder and deserializes it using the root and element
        // names set by the attributes.
        TextAsset xml = Resources.Load(path) as TextAsset;

        using (TextReader reader = new StringReader(xml.text))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(LevelContainerCollection));
            return serializer.Deserialize(reader) as LevelContainerCollection;
        }
    }
}
