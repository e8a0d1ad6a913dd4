/*
 * Keeps the player's progress (gems, best level results, spell casts, tips seen and unlocked
 * worlds) in one serializable object, stored as a JSON file under the persistent data path. The
 * manager loads the file when it is constructed. Public methods that change progress save the
 * whole object right after the change. Spell and world entries are filled in from the spell and
 * zone loaders before they are read. Tip and audio settings live in PlayerPrefs, not in the file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

[System.Serializable]
public class PlayerLevelData {
	public int CubesSaved;
	public int StarsWon;
}

[System.Serializable]
public class PlayerSpellData {
	public bool Unlocked;
	public int CastsAvailable;
}

[System.Serializable]
public class PlayerData {
	public int GemsCollected;
	/// <summary>
	/// Keyed by level ID; each entry holds the best cubes saved and best stars won so far.
	/// </summary>
	public Dictionary<string,PlayerLevelData> LevelData = new Dictionary<string,PlayerLevelData> ();
	public Dictionary<string,PlayerSpellData> SpellData = new Dictionary<string, PlayerSpellData> ();
	public Dictionary<string,bool> TipData = new Dictionary<string, bool> ();
	public Dictionary<string,bool> WorldUnlockData = new Dictionary<string, bool> ();
}

/// <summary>
/// All progress reads and writes go through the private data object below.
/// </summary>
public class PlayerDataManager : Singleton<PlayerDataManager> {
	private PlayerData data = new PlayerData();
	/// <summary>
	/// AwardGems applies this limit; for example, 9990 gems plus 20 is stored as 9999.
	/// </summary>
	private const int GEM_CAP = 9999;

	public PlayerDataManager() {
		// The file is read once, when the singleton is first built; if no file exists, the empty
		// PlayerData stays in place.
		LoadData ();
	}

	#region Level State stuff
	public int GetTotalStarsWon() {
		int totalStarsWon = 0;
		// Sums stars over the recorded levels only, so a level never finished adds nothing.
		foreach(KeyValuePair<string, PlayerLevelData> levelData in data.LevelData) {
			totalStarsWon += levelData.Value.StarsWon;
		}
		return totalStarsWon;
	}

	public void UpdateLevelData(string ID, int CubesSaved, int StarsWon) {
		// Null or empty IDs are ignored, so no blank key enters the saved file.
		if (string.IsNullOrEmpty (ID)) {
			return;
		}
		if (data.LevelData.ContainsKey(ID)) {
			PlayerLevelData levelData = data.LevelData[ID];
			// Each value keeps its best, so a lower partner value never replaces a higher stored one.
			if (levelData.CubesSaved < CubesSaved || levelData.StarsWon < StarsWon) {
				// Example: a stored 5 cubes and 2 stars plus a new run of 3 cubes and 3 stars
				// gives 5 cubes and 3 stars.
				levelData.CubesSaved = Mathf.Max(levelData.CubesSaved, CubesSaved);
				levelData.StarsWon = Mathf.Max(levelData.StarsWon, StarsWon);
				SaveData ();
			}
		} else {
			PlayerLevelData levelData = new PlayerLevelData ();
			levelData.CubesSaved = CubesSaved;
			levelData.StarsWon = StarsWon;
			data.LevelData.Add (ID, levelData);
			SaveData ();
		}
	}

	public int GetCubesSaved(string ID) {
		// A null or unknown ID reads as 0, the same as an unplayed level.
		if (ID != null && data.LevelData.ContainsKey (ID)) {
			return data.LevelData[ID].CubesSaved;
		}
		return 0;
	}

	public int GetStarsWon(string ID) {
		if (ID != null && data.LevelData.ContainsKey (ID)) {
			return data.LevelData[ID].StarsWon;
		}
		return 0;
	}
	#endregion

	#region Spell Stuff
	public int GetNumberSpellCastsAvailable(string ID) {
		// Adds an entry for any spell the loader knows that has none yet, so a real spell never
		// misses the lookup.
		InitSpellData ();
		if (ID != null && data.SpellData.ContainsKey (ID)) {
			return data.SpellData[ID].CastsAvailable;
		}
		return 0;
	}

	public bool AtMaxSpellCasts(string ID) {
		InitSpellData ();
		if (ID != null && data.SpellData.ContainsKey (ID)) {
			// Six casts is the stock limit, also enforced by PurchaseSpellCast and
			// CheatAwardSpellCast.
			return data.SpellData[ID].CastsAvailable >= 6;
		}
		// A null or unknown ID reports full, so no purchase is offered for it.
		return true;
	}

	public bool CanAffordSpell(string ID) {
		// Only compares the gem total with the loader's price; nothing is spent.
		return GemsCollected >= Singleton<SpellLoader>.instance.GetSpellCost(ID);
	}

	public void PurchaseSpellCast(string ID) {
		if(string.IsNullOrEmpty(ID)) {
			return;
		}
		InitSpellData ();
		if (data.SpellData.ContainsKey (ID)) {
			PlayerSpellData pData = data.SpellData [ID];
			int spellCost = Singleton<SpellLoader>.instance.GetSpellCost (ID);
			// Gems are taken only when the price is affordable and stock is under six. SpendGems
			// writes the file once and the new cast count is saved by a second write.
			if (GemsCollected >= spellCost && pData.CastsAvailable < 6) {
				SpendGems (spellCost);
				pData.CastsAvailable++;
				SaveData ();
			}
		}
	}

	public void CheatAwardSpellCast(string ID) {
		if(string.IsNullOrEmpty(ID)) {
			return;
		}
		InitSpellData ();
		if (data.SpellData.ContainsKey (ID)) {
			PlayerSpellData pData = data.SpellData [ID];
			// Same six-cast limit as a purchase, but no gems are taken.
			if (pData.CastsAvailable < 6) {
				pData.CastsAvailable++;
				SaveData();
			}
		}
	}

	public void SpendSpellCast(string ID) {
		InitSpellData ();
		if (ID != null && data.SpellData.ContainsKey (ID)) {
			// Decrement then clamp, so spending at zero leaves 0 rather than -1; the file is still
			// rewritten.
			data.SpellData [ID].CastsAvailable--;
			if (data.SpellData[ID].CastsAvailable < 0) {
				data.SpellData[ID].CastsAvailable = 0; // safety
			}
			SaveData ();
		}
	}
	
	public void UnlockSpell(string ID) {
		InitSpellData ();
		if (ID != null && data.SpellData.ContainsKey (ID)) {
			data.SpellData [ID].Unlocked = true;
			// Unlocking sets the stock to exactly two casts, replacing any count already held.
			data.SpellData [ID].CastsAvailable = 2;
			SaveData ();
		}
	}

	public bool GetSpellUnlocked(string ID) {
		InitSpellData ();
		if (ID != null && data.SpellData.ContainsKey (ID)) {
			return data.SpellData [ID].Unlocked;
		}
		return false;
	}

	private void InitSpellData() {
		// Missing entries are added whenever a spell has none, even when the counts match.
		if (Singleton<SpellLoader>.instance.GetAllSpells().TrueForAll(spell => data.SpellData.ContainsKey(spell.ID))) {
			return;
		}
		foreach(Spell spell in Singleton<SpellLoader>.instance.GetAllSpells()) {
			if (!data.SpellData.ContainsKey (spell.ID)) {
				data.SpellData.Add(spell.ID, new PlayerSpellData());
			}
		}
	}
	#endregion

	#region Tip stuff
	public void SetTipSeen(string ID) {
		// An unseen tip is added as true; a tip already marked true causes no write.
		if (!data.TipData.ContainsKey (ID)) {
			data.TipData.Add (ID, true);
			SaveData ();
		} else if (data.TipData [ID] == false) {
			data.TipData [ID] = true;
			SaveData ();
		}
	}
	
	public bool IsTipSeen(string ID) {
		if (data.TipData.ContainsKey (ID)) {
			return data.TipData [ID];
		}
		return false;
	}
	#endregion

	#region World Unlock Stuff
	public void SetWorldUnlocked(string ID) {
		InitWorldUnlockData ();
		if (!data.WorldUnlockData.ContainsKey (ID)) {
			data.WorldUnlockData.Add (ID, true);
			SaveData ();
		} else if (data.WorldUnlockData [ID] == false) {
			data.WorldUnlockData [ID] = true;
			SaveData ();
		}
	}
	
	public bool IsWorldUnlocked(string ID) {
		InitWorldUnlockData ();
		if (data.WorldUnlockData.ContainsKey (ID)) {
			return data.WorldUnlockData [ID];
		}
		return false;
	}
	
	private void InitWorldUnlockData() {
		if (Singleton<ZoneLoader>.instance.GetAllZones().TrueForAll(zone => data.WorldUnlockData.ContainsKey(zone.ID))) {
			return;
		}
		foreach(Zone zone in Singleton<ZoneLoader>.instance.GetAllZones()) {
			if (!data.WorldUnlockData.ContainsKey (zone.ID)) {
				// A new zone entry starts unlocked only if the zone itself is not marked Locked.
				data.WorldUnlockData.Add(zone.ID, !zone.Locked);
			}
		}
	}

	public List<Zone> CheckAndUnlockZones(int starsJustWon) {
		InitWorldUnlockData ();
		List<Zone> zones = new List<Zone> ();
		foreach(Zone zone in Singleton<ZoneLoader>.instance.GetAllZones()) {
			// A zone opens when its stars required are at most the saved total plus the stars just
			// won; for example, 10 saved plus 3 new reaches a zone that needs 13.
			if (!IsWorldUnlocked(zone.ID) && zone.StarsRequired <= (starsJustWon + GetTotalStarsWon())) {
				zones.Add(zone);
				// Each unlock is saved at once, and the returned list holds only the zones opened
				// by this call.
				SetWorldUnlocked(zone.ID);
			}
		}
		return zones;
	}
	#endregion


	#region Gems
	public void AwardGems(int num) {
		data.GemsCollected += num;
		if (data.GemsCollected > GEM_CAP) {
			data.GemsCollected = GEM_CAP;
		}
		SaveData ();
	}

	public void SpendGems(int num) {
		// Spending more than is held floors the total at 0 without an error.
		data.GemsCollected -= num;
		if (data.GemsCollected < 0) {
			data.GemsCollected = 0;
		}
		SaveData ();
	}

	public int GemsCollected {
		get { return data.GemsCollected; }
	}
	#endregion
	
	#region UserSettings properties
	public bool AutoShowTips {
		// Settings live in PlayerPrefs, not in the data file, so ResetData leaves them as they
		// are; booleans are stored as 1 or 0 and default to on.
		get { return PlayerPrefs.GetInt ("autoShowTips", 1) == 1; }
		set { PlayerPrefs.SetInt ("autoShowTips", value ? 1 : 0); }
	}

	public int SFXLevel {
		// Volume levels default to 50 when never set; the setter stores any value given, with no
		// range check.
		get { return PlayerPrefs.GetInt ("sfxLevel", 50); }
		set { PlayerPrefs.SetInt ("sfxLevel", value); }
	}

	public int MusicLevel {
		get { return PlayerPrefs.GetInt ("musicLevel", 50); }
		set { PlayerPrefs.SetInt ("musicLevel", value); }
	}

	public bool SFXEnabled {
		get { return PlayerPrefs.GetInt ("sfxEnabled", 1) == 1; }
		set { PlayerPrefs.SetInt ("sfxEnabled", value ? 1 : 0); }
	}

	public bool MusicEnabled {
		get { return PlayerPrefs.GetInt ("musicEnabled", 1) == 1; }
		set { PlayerPrefs.SetInt ("musicEnabled", value ? 1 : 0); }
	}
	#endregion
	
	public void ResetData() {
		// Replaces all progress with empty collections and writes the file at once.
		data = new PlayerData ();
		SaveData ();
	}
	
	private void LoadData() {
		if (File.Exists (GetDataPath ())) {
			using (StreamReader sr = File.OpenText(GetDataPath())) {
				JsonSerializer serializer = new JsonSerializer();
				// With type names off, the file holds plain values with no type metadata.
				serializer.TypeNameHandling = TypeNameHandling.None;
				// Json.NET builds a new PlayerData from the file, which replaces the one created
				// with the field initialiser.
				data = (PlayerData)serializer.Deserialize(sr, typeof(PlayerData));
			}
		}
	}
	
	private void SaveData() {
		JsonSerializer serializer = new JsonSerializer();
		serializer.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
		serializer.TypeNameHandling = TypeNameHandling.None;
		// The StreamWriter overwrites the file on each save rather than appending to it.
		using (StreamWriter sw = new StreamWriter(GetDataPath ())) {
			using (JsonWriter writer = new JsonTextWriter(sw)) {
				serializer.Serialize(writer, data);
			}
		}
	}
	
	public string GetDataPath() {
		return Path.Combine (Application.persistentDataPath, "playerData.dat");
	}
}
