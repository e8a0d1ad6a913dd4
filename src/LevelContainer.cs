/*
 * Describes one level entry read from XML and links it to its JSON level data and the player's
 * saved progress. ID joins World and Stage. The progress properties look that ID up in
 * PlayerDataManager on every read.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;

public class LevelContainer
{
    public LevelContainer()
    {
    }

    public string Name { get; set; }
    public string Description { get; set; }
    public int Stage { get; set; } // Stage, 1 through 15
    public int World { get; set; } // World, corresponding with zone
    public string Resource { get; set; }
    public int StarsRequired { get; set; }
    public string ID { get { return World + "_" + Stage; } }
    [XmlIgnore]
    public Level Level { get; private set; }

    public int StarsWon { get { return PlayerDataManager.instance.GetStarsWon(this.ID); } }
    public int CubesSaved { get { return PlayerDataManager.instance.GetCubesSaved(this.ID); } }
    public int RemainingStarsRequired
    {
        get { return StarsRequired - PlayerDataManager.instance.GetTotalStarsWon(); }
    }

    public void CalculateStarRequirementBasedOnWorldStage()
    {
        // Example: world 2, stage 3 gives ((1 × 15) + 2) × 2 = 34.
        StarsRequired = ((World - 1) * 15 + Stage - 1) * 2; //World 1, stage 1 = 0 stars etc, 2 stars for each level
    }

    public void LoadAssociatedLevel()
    {
        TextAsset levelAsset = Resources.Load(Resource) as TextAsset;
        try
        {
            using (TextReader reader = new StringReader(levelAsset.text))
            {
                Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                // TypeNameHandling.All uses the stored type names to rebuild BehaviourData
                // subclasses such as SpawnerData.
                serializer.TypeNameHandling = Newtonsoft.Json.TypeNameHandling.All;
				Level = (Level)serializer.Deserialize(reader, typeof(Level));
            }
        }
        catch (System.Exception)
        {
            // Any failure, including a missing asset, only logs and leaves Level as it was.
            Debug.LogError("Cant find file " + Resource);
        }

    }
}
