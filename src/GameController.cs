/*
 * Runs one level as a singleton. It loads a level from JSON into world objects under
 * WorldObjectParent and drives the states Spawning, then an optional tips pause, Countdown,
 * Started and Stopped, raising static events at each step. CubeController's static events feed the
 * cube counters. Update checks these counters against the time limit to end the level, after which
 * gems, stars and zone unlocks are worked out and stored through PlayerDataManager. Pause and game
 * speed share Time.timeScale, so they change only through Pause, UnPause, SetGameSpeed and
 * ResetPauseStatus.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;

public class GameController : MonoSingleton<GameController>
{
	#region Variables + Properties
	public delegate void GameModeAction();
	public static event GameModeAction SwitchToPlayMode;
	public static event GameModeAction SwitchToEditMode;

	public bool InEditMode { get { return currentGameMode == GameMode.Edit; } }
	/// <summary>
	/// True in edit mode while no level is running, that is, while the state is Stopped.
	/// </summary>
	public bool InEditAndEditing { get { return InEditMode && currentGameState == GameState.Stopped; } }

	//visible settings
	#pragma warning disable 0108
	public bool setStarRequirementByStageWorld = true;
	public bool enableDataReset = true;
	public bool enableSharingPanelOnResults = true;
	public bool enableWatchAddPanelOnResults = true;
	public bool delayOnEndLevel = true;
	[Header("Settings")]
	public GameMode currentGameMode;
	public bool unlimitedGameTime;
	public bool unlockAllLevels;
	//visible read-only
	[Header("Read Variables")]
	public GameState currentGameState;
	public float currentGameTime;
	public int cubesTotalToSpawn;
	public int cubesBonusToSpawn;
	//in-game variables
	public int cubesSpawned;
	/// <summary>
	/// Cubes still owed. For example, 10 total plus 2 bonus minus 7 spawned gives 5.
	/// </summary>
	public int cubesNotSpawned { get { return cubesTotalToSpawn + cubesBonusToSpawn - cubesSpawned; } }
	public int cubesSaved;
	public int cubesScore;

	public int cubesLost;
	const int CHEAT_GEM_AMOUNT = 10;
	public int gemsWon;
	/// <summary>
	/// Spawned cubes that are neither saved nor lost. For example, 7 spawned minus 3 saved minus 2
	/// lost gives 2.
	/// </summary>
	public int cubesInPlay { get { return cubesSpawned - cubesSaved - cubesLost; } }
	/// <summary>
	/// When this turns true during play, Update ends the level early: nothing is left to spawn and
	/// nothing is in play.
	/// </summary>
	public bool cubesAllAccounted { get { return cubesNotSpawned == 0 && cubesInPlay == 0; } }

	/// <summary>
	/// Star rating for the current cubesScore, taken from the loaded level's thresholds; it is 0
	/// when no level is set.
	/// </summary>
	public int starsWon { 
		get { 
			if (currentLevel == null)
				return 0;
			return currentLevel.GetStarLevel (cubesScore); 
		} 
	}

	//parents
	public GameObject WorldObjectParent;
	public GameObject CubeParent;
	public GameObject SpellParent;
	public GameObject GizmoParent;

	public Level currentLevel { get; set; }
	/// <summary>
	/// Looked up again on every access from GameGlobals.SelectedLevelID, so World, Level and Name
	/// follow any change to that ID at once.
	/// </summary>
	public LevelContainer currentLevelContainer
	{
		get 
		{ 
			return Singleton<LevelContainerLoader>.instance.GetLevelContainer(GameGlobals.SelectedLevelID);
		}
	}
	public int World { get { return currentLevelContainer.World; } }
	public int Level { get { return currentLevelContainer.Stage; } }
	public string Name { get { return currentLevelContainer.Name; } }

	/// <summary>
	/// Objects get this name just before Destroy. Unity removes them only at the end of the frame,
	/// so code that runs in between, such as ImportLevel's spawner count, skips anything carrying
	/// this name.
	/// </summary>
	public const string DESTROY_KEY = "Destroyed";
    /// <summary>
    /// Half-widths of the area where random objects are placed: x in [-7.5, 7.5] and y in [-5.5,
    /// 5.5].
    /// </summary>
    const float RAND_X_DIST = 7.5f;
    const float RAND_Y_DIST = 5.5f;
    const float RAND_SCALE_MIN_NORMAL = 0.5f;
    const float RAND_SCALE_MAX_NORMAL = 1.5f;
    const float RAND_SCALE_MIN_REDUCED = 1.0f;
    const float RAND_SCALE_MAX_REDUCED = 1.8f;
    const float RAND_ROTATION_MAX = 360.0f;
	const int CLEAN_ROT_STEPS = 8;
	/// <summary>
	/// Chance, in percent, that a random object gets a freezer behaviour.
	/// </summary>
	const float FREEZE_PERCENT = 25;
	/// <summary>
	/// Number of overlap-check passes run after a random object is placed.
	/// </summary>
	const int RAND_CHECK_TIMES = 5;
	#pragma warning restore 0108
	#endregion
	
	#region Event Handling
	public delegate void GamePauseAction(bool tipsPause);
	public static event GamePauseAction PauseEvent;
	public static event GamePauseAction UnPauseEvent;
	public delegate void GameStateAction();
	public static event GameStateAction StartLaunchEvent;
	public static event GameStateAction StartSpawnEvent;
	public static event GameStateAction StartCountdownEvent;
	public static event GameStateAction StartTipsEvent;
	public static event GameStateAction StartGame;
	public static event GameStateAction EndGame;
	public static event GameStateAction CancelGame;
	#endregion

	#region Unity Code
	protected override void Awake ()
	{
		base.Awake ();
		currentLevel = new Level ();
		// The cube counters are fed from CubeController's static events. OnDestroy removes these
		// handlers so a destroyed controller is not called again.
		CubeController.CubeSpawned += CubeController_CubeSpawned;
		CubeController.CubeLost += CubeController_CubeLost;
		CubeController.CubeSaved += CubeController_CubeSaved;
		WorldObjectClickMove.WorldObjectMoved += WorldObjectClickMove_WorldObjectMoved;
	}

	protected override void OnDestroy()
	{
		CubeController.CubeSpawned -= CubeController_CubeSpawned;
		CubeController.CubeLost -= CubeController_CubeLost;
		CubeController.CubeSaved -= CubeController_CubeSaved;
		WorldObjectClickMove.WorldObjectMoved -= WorldObjectClickMove_WorldObjectMoved;
		base.OnDestroy();
	}

	void Start ()
	{
		// Test loads a fixed file from disk and starts spawning at once, Play goes to the launch
		// step, and Edit opens the level builder UI.
		switch(currentGameMode)
		{
		case GameMode.Test:
			// Because fromResources is false, this relative path is read with File.ReadAllText
			// from the working directory.
			ImportLevel("test2.txt", false);
			MonoSingleton<UIHUD>.instance.FadeIn();
			StartSpawning();
			break;
		case GameMode.Play:
			Singleton<PlayerDataManager>.instance.GetTotalStarsWon();
			Singleton<LevelContainerLoader>.instance.ToString ();
			PrepareLaunch();
			break;
		case GameMode.Edit:
			GameObject.Find("Canvas").GetComponentInChildren<UILevelBuilderPanel>(true).gameObject.SetActive(true);
			MonoSingleton<UILevelBuilderPanel>.instance.Activate();
			MonoSingleton<UILaunchPanel>.instance.HideOptions();
			MonoSingleton<UILaunchPanel>.instance.DeactivateTitles();
			MonoSingleton<UILevelBuilderPanel>.instance.OnClickShowButton();
			break;
		}
	}

	/// <summary>
	/// Zones unlocked by the last EndLevel. newZoneUnlocked returns the last of them, or null when
	/// the list is empty.
	/// </summary>
	List<Zone> newZoneUnlocks = new List<Zone>();
	public bool isNewZoneUnlocked{ get { return this.newZoneUnlocks.Count > 0; } }
	public Zone newZoneUnlocked { get { return (this.newZoneUnlocks.Count > 0 ? this.newZoneUnlocks [this.newZoneUnlocks.Count - 1] : null); } }

	void Update ()
	{
		// Debug keys. X awards a cast of every spell, C adds and V spends CHEAT_GEM_AMOUNT (10)
		// gems, and Z unlocks every spell. Each key then refreshes the matching UI.
		if (Input.GetKeyDown (KeyCode.X))
		{
			foreach (var spell in Singleton<SpellLoader>.instance.GetAllSpells())
			{
				Singleton<PlayerDataManager>.instance.CheatAwardSpellCast(spell.ID);

				MonoSingleton<UIHUD>.instance.UpdateSpellButtons();
			}
		}
		else if (Input.GetKeyDown (KeyCode.C))
		{
			Singleton<PlayerDataManager>.instance.AwardGems (CHEAT_GEM_AMOUNT);
			MonoSingleton<UIStorePanel>.instance.RefreshStore (true, CHEAT_GEM_AMOUNT);
		}
		else if (Input.GetKeyDown (KeyCode.V))
		{
			Singleton<PlayerDataManager>.instance.SpendGems (CHEAT_GEM_AMOUNT);
			MonoSingleton<UIStorePanel>.instance.RefreshStore (true, -CHEAT_GEM_AMOUNT);
		}
		else if (Input.GetKeyDown (KeyCode.Z))
		{
			foreach (var spell in Singleton<SpellLoader>.instance.GetAllSpells())
			{
				Singleton<PlayerDataManager>.instance.UnlockSpell(spell.ID);
				MonoSingleton<UIHUD>.instance.UpdateSpellButtons();
			}
		}

		// The clock runs in real time. unscaledDeltaTime ignores SetGameSpeed, so at speed 2 one
		// real second still takes 1 off the clock. The Paused check freezes the clock while
		// paused.
		if (currentGameState == GameState.Started && !Paused && !unlimitedGameTime)
		{
			currentGameTime -= Time.unscaledDeltaTime;
			if(currentGameTime <= 0)
			{
				EndLevel();
			}

			// Runs only when the time check did not already end the level this frame.
			else if(cubesAllAccounted)
			{
				EndLevel();
			}
		}
	}
	#endregion
	
	#region Settings
	public void PrepareLaunch()
	{
		ClearLevel();
		StartLaunchEvent();
	}
	
	/// <summary>
	/// Only Play and Edit raise an event; switching to Test just stores the mode.
	/// </summary>
	public void SwitchGameMode(GameMode newMode)
	{
		currentGameMode = newMode;
		if(newMode == GameMode.Play)
		{
			SwitchToPlayMode();
		}
		else if(newMode == GameMode.Edit)
		{
			SwitchToEditMode();
		}
	}
	
	/// <summary>
	/// Flips between Play and Edit; in Test mode it does nothing.
	/// </summary>
	public void ToggleGameMode()
	{
		if(currentGameMode == GameMode.Play)
		{
			SwitchGameMode(GameMode.Edit);
		}
		else if(currentGameMode == GameMode.Edit)
		{
			SwitchGameMode(GameMode.Play);
		}
	}
	#endregion

	#region World Objects
	/// <summary>
	/// Takes the Objects/&lt;name&gt; prefab from the pool and puts it at the parent's origin;
	/// SetParent with false keeps the zeroed local position. It then adds a WorldObjectController
	/// that records the name, so the object can be exported and reloaded. It returns null when the
	/// pool has nothing for that name.
	/// </summary>
	public GameObject CreateWorldObject(string worldObjectName)
	{
		GameObject newWorldObject = MonoSingleton<ObjectPool>.instance.Get("Objects/" + worldObjectName);
		
		if(newWorldObject == null) { return null; }

		newWorldObject.transform.position = Vector3.zero;
		newWorldObject.transform.SetParent(WorldObjectParent.transform, false);
		
		WorldObjectController controller = newWorldObject.AddComponent<WorldObjectController>();
		controller.data.worldObjectName = worldObjectName;
		
		return newWorldObject;
	}
	
	/// <summary>
	/// Unknown names are skipped without error because CreateWorldObject returns null for them.
	/// </summary>
	public void LoadWorldObject(WorldObjectData worldObjectData)
	{
		GameObject resultObject = CreateWorldObject(worldObjectData.worldObjectName);
		if(resultObject != null)
		{
			WorldObjectController resultController = resultObject.GetComponent<WorldObjectController>();
			resultController.LoadWorldObjectData(worldObjectData);
		}
	}
	#endregion
	
	#region Create Level
	List<string> ObjectList = new List<string>();
    List<string> ReducedObjectList = new List<string>();
	
	public GameObject CreateRandomWorldObject(bool playerInteractable, bool reduceRandomness, bool canFreeze)
    {

        // Filled on the first call only, with every prefab under Objects plus a fixed short list
        // used when reduceRandomness is set.
        if (ObjectList.Count == 0)
        {
            GameObject[] objects = Resources.LoadAll<GameObject>(GameDefinitions.OBJECTS_LOCATION);
            foreach (GameObject obj in objects)
            {
                ObjectList.Add(obj.name);
            }

			ReducedObjectList.Add ("Cube");
			ReducedObjectList.Add ("PrismHexagon");
			ReducedObjectList.Add ("PrismTriangle");
			ReducedObjectList.Add ("Wedge");
            ReducedObjectList.Add("Cross");
        }

        GameObject newObject;
		if (reduceRandomness) {
			newObject = CreateWorldObject (ReducedObjectList [Random.Range (0, ReducedObjectList.Count)]);
		} else {
			newObject = CreateWorldObject (ObjectList [Random.Range (0, ObjectList.Count)]);
		}

        WorldObjectController wObjectController = newObject.GetComponent<WorldObjectController>();
        
		wObjectController.data.xPosition = Random.Range(-RAND_X_DIST , RAND_X_DIST);
        wObjectController.data.yPosition = Random.Range(-RAND_Y_DIST , RAND_Y_DIST);
		// Normal mode gives independent x and y scales in [0.5, 1.5] and any rotation. Reduced
		// mode gives one uniform scale in [1.0, 1.8], a z scale of 1.1 and a rotation snapped to
		// 45°.
		if (!reduceRandomness) {
			wObjectController.data.xScale = Random.Range (RAND_SCALE_MIN_NORMAL, RAND_SCALE_MAX_NORMAL);
			wObjectController.data.yScale = Random.Range (RAND_SCALE_MIN_NORMAL, RAND_SCALE_MAX_NORMAL);
			wObjectController.data.zScale = 1.0f;
			wObjectController.data.zRotation = Random.Range (0.0f, RAND_ROTATION_MAX);
		} else {
			float rand = Random.Range (RAND_SCALE_MIN_REDUCED, RAND_SCALE_MAX_REDUCED);
			wObjectController.data.xScale = rand;
			wObjectController.data.yScale = rand;
			wObjectController.data.zScale = 1.1f;
			// Integer Random.Range excludes its upper bound, so the step is 0 to 7 and the angle
			// is 0°, 45° and so on up to 315°.
			wObjectController.data.zRotation = 45f * Random.Range (0, CLEAN_ROT_STEPS);
		}

		// A random value in [0, 100] below 25 adds a FreezerData, about one time in four.
		if(canFreeze && FREEZE_PERCENT > Random.Range(0f,100f))
		{
			wObjectController.data.behaviourDatas.Add(new FreezerData());
		}

		wObjectController.data.playerInteractable = playerInteractable;
        // Loads the data filled in above into the object before the overlap checks use it.
        wObjectController.LoadWorldObjectData(wObjectController.data);

		// Makes RAND_CHECK_TIMES passes over every world object. Within a pass, once an overlap is
		// found, the object gets a new random position at that object and at each one visited
		// after it.
		int randRetry = RAND_CHECK_TIMES;
		while(randRetry > 0) {
			randRetry--;
			bool badSpot = false;
			foreach(WorldObjectController wObject in WorldObjectParent.GetComponentsInChildren<WorldObjectController>())
			{
				if (wObjectController != wObject && wObjectController.IntersectsWith(wObject))
				{
					badSpot = true;
				}
				if (badSpot)
				{
			        wObjectController.data.xPosition = Random.Range(-RAND_X_DIST , RAND_X_DIST);
			        wObjectController.data.yPosition = Random.Range(-RAND_Y_DIST , RAND_Y_DIST);
					wObjectController.UpdatePositionUsingData();
				}
			}
		}

        return newObject;
    }
	#endregion

	#region Play Game
	/// <summary>
	/// startSpawnWait is the pause between the spawn step and the tips step, and it also sets the
	/// scaling times. startCountdownTime is the length of the countdown.
	/// </summary>
	public float startSpawnWait = 1;
    public float startCountdownTime = 3;
	/// <summary>
	/// Starts the sequence StartSpawning, StartTips, a tips pause until CompleteTips is called,
	/// StartCountdown and StartLevel. Pause and speed are reset first, so the scaled-time waits
	/// below run at the normal rate.
	/// </summary>
	public void StartSpawning()
	{
		ResetPauseStatus();
		currentGameState = GameState.Spawning;
		StartCoroutine(DoStartSpawning());
	}

	IEnumerator DoStartSpawning()
	{
		// Every world object gets a WorldObjectScaler and an Enlarge call whose random first
		// argument lies between startSpawnWait and startCountdownTime. EndLevel and CancelLevel
		// later shrink objects through these same scalers.
		foreach (var wob in WorldObjectParent.GetComponentsInChildren<WorldObjectController>()) {
			var obSca = wob.gameObject.AddComponent<WorldObjectScaler> ();
			obSca.Enlarge (Random.Range (startSpawnWait, startCountdownTime), startSpawnWait / 2f, null);
		}

		StartSpawnEvent();
		// WaitForSeconds counts scaled time, so it stalls while Time.timeScale is 0.
		yield return new WaitForSeconds(startSpawnWait);
        StartTips();
	}

	public void StartTips()
	{
		// When tips are pending, the game pauses and raises StartTipsEvent, and the sequence
		// resumes only when CompleteTips is called. Otherwise it continues straight away.
		if (Singleton<PlayerDataManager>.instance.AutoShowTips && Singleton<TipLoader>.instance.HasPendingTips (currentLevelContainer.World, currentLevelContainer.Stage)) {
			Pause (true);
			StartTipsEvent ();
		} else {
			CompleteTips ();
		}
	}

	public void CompleteTips()
	{
		UnPause (true);
		StartCountdown ();
	}

	public void StartCountdown()
	{
		currentGameState = GameState.Countdown;
		StartCoroutine(DoStartCountdown());
	}

	IEnumerator DoStartCountdown()
	{
		// Spells due for this world and stage are unlocked before StartCountdownEvent is raised.
		if (Singleton<SpellLoader>.instance.HasPendingSpellUnlocks(currentLevelContainer.World, currentLevelContainer.Stage)) {
			foreach (var spell in Singleton<SpellLoader>.instance.GetPendingSpellUnlocks(currentLevelContainer.World, currentLevelContainer.Stage)) {
				Singleton<PlayerDataManager> .instance.UnlockSpell (spell.ID);
			}
		}

		StartCountdownEvent();
		yield return new WaitForSeconds(startCountdownTime);
		StartLevel();
	}

    public void StartLevel()
    {
        currentGameState = GameState.Started;
        StartGame();
    }
	#endregion

	#region Win Conditions
	/// <summary>
	/// val is added to cubesScore, which starsWon rates; cubesSaved only counts cubes.
	/// </summary>
	void CubeController_CubeSaved(int val)
	{
		cubesSaved++;
		cubesScore += val;
	}
	
	void CubeController_CubeLost(int val)
	{
		cubesLost++;
	}
	
	void CubeController_CubeSpawned(int val)
	{
		cubesSpawned++;
	}
	#endregion

	#region Spells
	/// <summary>
	/// Works only while the state is Started; at any other time nothing is spent and null is
	/// returned.
	/// </summary>
	public GameObject PlayerCastsSpell(Spell spell)
	{
		if(currentGameState == GameState.Started)
		{
			Singleton<PlayerDataManager>.instance.SpendSpellCast(spell.ID);
			MonoSingleton<AnalyticsController>.instance.CastSpell(World, Level, spell.ID, spell.NumberAvailable);
			GameObject newSpell = (GameObject) GameObject.Instantiate(Resources.Load("Spell"));
			newSpell.transform.position = Vector3.zero;
			newSpell.transform.SetParent(SpellParent.transform, false);
			newSpell.name = spell.ID; //used to fix cloned names
			
			// The component class is found by name, so a SpellType value X resolves to a type
			// named SpellX, which must derive from SpellBase.
			SpellBase spellBase = (SpellBase) newSpell.AddComponent(System.Type.GetType("Spell" + spell.Type.ToString()));
			spellBase.CastSpell(spell);
			return spellBase.gameObject;
		}
		return null;
	}

	/// <summary>
	/// Looks only at SpellBase components still under SpellParent.
	/// </summary>
	public bool SpellTypeIsActive(SpellType spellType)
	{
		foreach (var activeSpell in SpellParent.GetComponentsInChildren<SpellBase>()) {
			if (activeSpell.spell.Type == spellType) {
				return true;
			}
		}
		return false;
	}
	#endregion

	#region Time, Gameplay Control
	float gameSpeed = 1f;
	/// <summary>
	/// While paused, only the stored speed changes, and UnPause applies it later.
	/// </summary>
	public void SetGameSpeed(float newSpeed = 1f)
	{
		gameSpeed = newSpeed;
		if (!Paused)
			Time.timeScale = gameSpeed;
	}


	public bool Paused = false;
	public void TogglePause()
	{
		if (Paused)
		{
			UnPause(false);
		}
		else
		{
			Pause(false);
		}
	}

	/// <summary>
	/// tipsPause is passed unchanged to PauseEvent listeners.
	/// </summary>
	public void Pause(bool tipsPause)
	{
        Time.timeScale = 0f;
		Paused = true;
		PauseEvent (tipsPause);
	}

	public void UnPause(bool tipsPause)
	{
		// Restores the last speed set through SetGameSpeed, not 1.
		Time.timeScale = gameSpeed;
		Paused = false;
		UnPauseEvent (tipsPause);
	}

	/// <summary>
	/// Runs when a level starts or stops, and also drops any speed set by SetGameSpeed.
	/// </summary>
	void ResetPauseStatus()
	{
		gameSpeed = 1f;
		Time.timeScale = 1f;
		Paused = false;
	}
	#endregion

	#region End Game
	void WorldObjectClickMove_WorldObjectMoved (Vector3 position)
	{
	}

	public float cubesScaleDownTime = 0.5f;

	/// <summary>
	/// Shrinks and then destroys the world objects that have scalers, stops the level and reports a
	/// quit. Unlike EndLevel, it works out no stars or gems.
	/// </summary>
	public void CancelLevel()
	{
		ResetPauseStatus ();
		foreach (var wOS in WorldObjectParent.GetComponentsInChildren<WorldObjectScaler>()) {
			// The rename inside the callback marks the object so spawner counts skip it until
			// Unity removes it.
			wOS.Shrink (Random.Range(0f, startSpawnWait), startSpawnWait / 2f, () => {
				wOS.gameObject.name = GameController.DESTROY_KEY;
				Destroy (wOS.gameObject);
			});
		}
		currentGameState = GameState.Stopped;
		MonoSingleton<AnalyticsController>.instance.LevelQuit(World, Level, Name, Singleton<PlayerDataManager>.instance.GetTotalStarsWon(), Singleton<PlayerDataManager>.instance.GemsCollected);
		CancelGame ();
	}

	/// <summary>
	/// Update calls this when time runs out or when every cube is accounted for.
	/// </summary>
	public void EndLevel()
	{
		ResetPauseStatus ();
		foreach (var wOS in WorldObjectParent.GetComponentsInChildren<WorldObjectScaler>()) {
			wOS.Shrink (Random.Range(0f, startSpawnWait), startSpawnWait / 2f, () => {
				wOS.gameObject.name = GameController.DESTROY_KEY;
				Destroy (wOS.gameObject);
			});
		}
		currentGameState = GameState.Stopped;
		
		// Traced example: 20 cubes to spawn gives a ratio of 2.0. With 5 saved before and 14 now,
		// cubeResult is min(14, 20) - 5 = 9, which is above 2. The factor is (int)(9 / 2) = 4, and
		// integer Random.Range then gives 4 to 6 gems.
		float cubeSaveGemEarningRatio = cubesTotalToSpawn/10f;
		// Read before UpdateLevelData runs below, so this is the value stored by earlier runs.
		int prevCubesSaved = Singleton<PlayerDataManager>.instance.GetCubesSaved (GameGlobals.SelectedLevelID);
		int cubeResult = Mathf.Min(cubesSaved, cubesTotalToSpawn) - prevCubesSaved;

		if (cubeResult > cubeSaveGemEarningRatio) {
			int randomDevFactor = (int)(cubeResult / cubeSaveGemEarningRatio);
			gemsWon = UnityEngine.Random.Range (randomDevFactor, randomDevFactor + 3);
		} 
		// Gives at least one gem per star. Without the bonus branch, gemsWon keeps its earlier
		// value, which ImportLevel sets to 0.
		gemsWon = Mathf.Max (gemsWon, starsWon);

		// Passes the gap between this run's stars and the level's stored stars, read before
		// UpdateLevelData stores the new result.
		newZoneUnlocks = Singleton<PlayerDataManager>.instance.CheckAndUnlockZones (this.starsWon - Singleton<PlayerDataManager>.instance.GetStarsWon (GameGlobals.SelectedLevelID));
		//Analytics
		if (starsWon == 0) {
			MonoSingleton<AnalyticsController>.instance.LevelFail(World, Level, Name, cubesSaved, gemsWon, Singleton<PlayerDataManager>.instance.GetTotalStarsWon(), Singleton<PlayerDataManager>.instance.GemsCollected);

		} else {
			MonoSingleton<AnalyticsController>.instance.LevelComplete(World, Level, Name, cubesSaved, starsWon, gemsWon, Singleton<PlayerDataManager>.instance.GetTotalStarsWon(), Singleton<PlayerDataManager>.instance.GemsCollected);

		}

		// EndGame listeners run before the level data and gems are stored.
		EndGame();
		Singleton<PlayerDataManager>.instance.UpdateLevelData (GameGlobals.SelectedLevelID, this.cubesScore, starsWon);
		Singleton<PlayerDataManager>.instance.AwardGems (gemsWon);
    }

	/// <summary>
	/// Objects are renamed to DESTROY_KEY before Destroy because removal waits until the end of the
	/// frame. Pooled cubes are released rather than destroyed, and spells with a SpellBase expire
	/// through it.
	/// </summary>
	public void ClearLevel()
	{
		currentLevel = new Level();

		foreach (var wOC in WorldObjectParent.GetComponentsInChildren<WorldObjectController>())
		{
			wOC.gameObject.name = GameController.DESTROY_KEY;
			Destroy (wOC.gameObject);
		}
		foreach (var cube in CubeParent.GetComponentsInChildren<MonoPoolable>())
		{
			cube.Release ();
		}
		foreach (Transform spell in SpellParent.transform)
		{
			spell.gameObject.name = GameController.DESTROY_KEY;
			SpellBase checkExpire = spell.GetComponent<SpellBase>();
			if(checkExpire != null)
			{
				checkExpire.SpellExpires();
			} 
			else 
			{
				Destroy (spell.gameObject);
			}
		}
	}

	/// <summary>
	/// The ClearLevel inside ImportLevel destroys, in this same call, the objects that CancelLevel
	/// has just begun shrinking.
	/// </summary>
	public void RestartLevel()
	{
		CancelLevel ();
		ImportAndStartCurrentLevel ();
	}
	public void ImportAndStartNextLevel()
	{
		// Moves GameGlobals.SelectedLevelID, which currentLevelContainer reads, to the next level
		// before loading it.
		GameGlobals.SelectedLevelID = Singleton<LevelContainerLoader>.instance.GetNextLevel (World, Level).ID;
		ImportAndStartCurrentLevel();
	}

	public void ImportAndStartCurrentLevel()
	{
		// Resource goes through Resources.Load, so it is a path under a Resources folder with no
		// file extension.
		ImportLevel (currentLevelContainer.Resource, true);
		MonoSingleton<AnalyticsController>.instance.LevelStart(World, Level, Name, Singleton<PlayerDataManager>.instance.GetTotalStarsWon(), Singleton<PlayerDataManager>.instance.GemsCollected);
		StartSpawning ();
	}
	#endregion
	
	#region Save and Load Level
	/// <summary>
	/// Clears the scene, reads the JSON from Resources or from disk, builds the world objects and
	/// then resets the counters. TypeNameHandling.Auto matches ExportLevel, so subtype data such as
	/// FreezerData round-trips.
	/// </summary>
	public void ImportLevel(string path, bool fromResources)
	{
		ClearLevel ();
		
		string jsonString = string.Empty;
		
		if(fromResources)
		{
			TextAsset levelAsset = Resources.Load(path) as TextAsset;
			jsonString = levelAsset.text;
		}
		else
		{
			jsonString = File.ReadAllText(path);
		}
		
		using(StringReader reader = new StringReader (jsonString))
		{
			JsonSerializer serializer = new JsonSerializer();
			serializer.TypeNameHandling = TypeNameHandling.Auto;
			currentLevel = (Level)serializer.Deserialize(reader, typeof(Level));
		}
		
		foreach(WorldObjectData worldObjectData in currentLevel.dataObjects)
		{
			LoadWorldObject(worldObjectData);
		}
		
		// Counters are reset after the objects are built so that cubesTotalToSpawn sums the new
		// spawners. Objects that ClearLevel named DESTROY_KEY still exist this frame and are
		// skipped by that name.
		currentGameTime = currentLevel.TimeLimit;
		cubesSaved = 0;
		cubesScore = 0;
		cubesSpawned = 0;
		cubesLost = 0;
		cubesTotalToSpawn = 0;
		cubesBonusToSpawn = 0;
		foreach(var spawner in WorldObjectParent.GetComponentsInChildren<Spawner>())
		{
			if(spawner.gameObject.name != GameController.DESTROY_KEY)
			{
				cubesTotalToSpawn += spawner.numberToSpawn;
			}
		}
		gemsWon = 0;
		Debug.Log ("Loaded from " + path);
	}
	
	/// <summary>
	/// Calls PrepareForSerialize first and uses the same TypeNameHandling as ImportLevel.
	/// ReferenceLoopHandling.Serialize writes looping references instead of ignoring them or
	/// throwing. StreamWriter overwrites any existing file at the path.
	/// </summary>
	public void ExportLevel(string path)
	{
		currentLevel.PrepareForSerialize();
		JsonSerializer serializer = new JsonSerializer();
		serializer.ReferenceLoopHandling = ReferenceLoopHandling.Serialize;
		serializer.TypeNameHandling = TypeNameHandling.Auto;
		
		using(StreamWriter sw = new StreamWriter(path))
		{
			using(JsonWriter writer = new JsonTextWriter(sw))
			{
				serializer.Serialize(writer, currentLevel);
			}
		}
		Debug.Log ("Saved to " + path);
	}
	#endregion
}
