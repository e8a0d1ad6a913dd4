/*
 * Groups the level entries of one world for display and unlocking. ApplyLevelData attaches the
 * matching levels. The star properties are derived from those levels and from PlayerDataManager
 * totals on each read.
 */
using UnityEngine;
using System.Collections.Generic;

public class Zone {
    public Zone() { }

    public string Name { get; set; }
    public int World { get; set; }
    public string Resource { get; set; }
    public ColourDefs Colour { get; set; }
    public bool IsDisplayed { get; set; }

    private List<LevelContainer> levelContainers = new List<LevelContainer>();

    public string ID { get { return this.World + "_" + Name.Replace(' ', '_'); } }

    public List<LevelContainer> LevelContainers
    {
        get { return levelContainers; }
    }
    public bool Locked
    {
        // A zone unlocks once total stars reach the requirement of its cheapest level.
        get { return StarsRequired > PlayerDataManager.instance.GetTotalStarsWon(); }
    }
    public int StarsWon
    {
        get
        {
            int i = 0;
            foreach (LevelContainer container in this.LevelContainers)
                i += container.StarsWon;
            return i;
        }
    }
    public int StarsAvailable
    {
        get
        {
            // Hidden zones offer no stars. Shown zones offer 3 per level, so 15 levels give 45.
            if (this.IsDisplayed)
                return this.LevelContainers.Count * 3;
            else
                return 0;
        }
    }
    public int StarsRequired
    {
        get
        {
            // Takes the smallest requirement among its levels, so requirements of 30, 32 and 34
            // give 30. With no levels it returns 0.
            int req = int.MaxValue;
            foreach (LevelContainer container in this.LevelContainers)
                if (container.StarsRequired < req)
                    req = container.StarsRequired;

            if (req == int.MaxValue)
                return 0;

            return req;
        }
    }

    public int RemainingStarsRequired
    {
        get { return StarsRequired - PlayerDataManager.instance.GetTotalStarsWon(); }
    }

    private Sprite _icon;
    public Sprite Icon
    {
        get
        {
            if (_icon != null) return _icon;

            if (string.IsNullOrEmpty(Resource))
                Resource = GameDefinitions.DEFAULT_IMAGE;

            _icon = Resources.Load<Sprite>(Resource);
            return _icon;
        }
    }

    public void ApplyLevelData(LevelContainer[] Levels)
    {
        foreach (LevelContainer level in Levels)
        {
            // Contains compares references here, so calling again with the same objects adds
            // nothing twice.
            if (level.World == World && !this.levelContainers.Contains(level))
                this.levelContainers.Add(level);
        }
    }
}
