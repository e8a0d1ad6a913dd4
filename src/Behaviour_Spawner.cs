/*
 * Releases a stream of pooled cubes from a spawn light placed at an offset from this object. At
 * game start it shows the light and spawns numberToSpawn cubes through InvokeRepeating, the first
 * after initialSpawnGap and then one every regularSpawnGap; each cube may come out as a pyramid or
 * a sphere. When the remaining count reaches zero, or the game ends, spawning stops and the light
 * hides. SpawnAdditionalCubes tops up the count during play, and in Test mode selecting the object
 * shows the light.
 */
using UnityEngine;

public class Spawner : Behaviour, IReactToUIEditor, IIgnoreSpellMove {
	public int cubesRemaining { get; private set; }
	GameObject SpawnLocation;

	public int numberToSpawn {
		get {
			if (data != null) {
				// Returns 0 until data exists.
				return (data as SpawnerData).numberToSpawn;
			}
			return 0;
		}
	}

	void Awake () {
		WorldObjectSelector.WorldObjectSelected += WorldObjectSelector_WorldObjectSelected;
		GameController.StartGame += GameController_StartGame;
		GameController.EndGame += GameController_EndGame;
		GameController.CancelGame += GameController_EndGame;
		data = new SpawnerData ();

		SpawnLocation = Instantiate (Resources.Load<GameObject>("Components/SpawnLights"), this.transform);
		SpawnLocation.SetActive (false);
	}

	void OnDestroy() {
		WorldObjectSelector.WorldObjectSelected -= WorldObjectSelector_WorldObjectSelected;
		GameController.StartGame -= GameController_StartGame;
		GameController.EndGame -= GameController_EndGame;
		GameController.CancelGame -= GameController_EndGame;
	}

	void StartSpawningCubes() {
		ShowSpawner ();
		SpawnerData sd = data as SpawnerData;
		cubesRemaining = numberToSpawn;
		InvokeRepeating ("SpawnCube", sd.initialSpawnGap, sd.regularSpawnGap);
	}

	void SpawnCube() {
		SpawnerData sd = data as SpawnerData;
		CubeType cubeType = CubeType.Cube;
		// Range(0,100) yields 0 to 99, so a percent of 0 never hits and 100 always does. The
		// sphere roll runs second and overrides a pyramid: with 30 and 20 the odds are 20% sphere,
		// 24% pyramid and 56% cube.
		if(Random.Range(0,100) < sd.pyramidPercent) {
			cubeType = CubeType.Pyramid;
		}
		if(Random.Range(0,100) < sd.spherePercent) {
			cubeType = CubeType.Sphere;
		}
		// The pool key is built from the enum name under "Cubes/".
		GameObject cube = MonoSingleton<ObjectPool>.instance.Borrow ("Cubes/" + cubeType.ToString(), MonoSingleton<GameController>.instance.CubeParent.transform);
		cubesRemaining--;
		cube.GetComponent<CubeController> ().SetToStandardMode(cubeType);
		cube.transform.position = SpawnLocation.transform.position;
		MonoSingleton<SoundController>.instance.PlaySFX ("Spawn");
		if (cubesRemaining == 0) {
			EndSpawningCubes ();
		}
	}

	void EndSpawningCubes() {
		HideSpawner ();
		CancelInvoke ("SpawnCube");
	}

	public void SpawnAdditionalCubes(float percent = 0.2f) {
		ShowSpawner ();
		// At least one cube is added: with 50 and 0.2 that is 10; with 3 it is (int)0.6 = 0,
		// raised to 1.
		int toSpawn = Mathf.Max (1, (int)(numberToSpawn * percent));
		cubesRemaining += toSpawn;
		MonoSingleton<GameController>.instance.cubesBonusToSpawn += toSpawn;
		// If spawning had stopped it resumes at once; otherwise the running repeat simply works
		// through the larger count.
		if (!IsInvoking ("SpawnCube")) {
			SpawnerData sd = data as SpawnerData;
			InvokeRepeating ("SpawnCube", 0f, sd.regularSpawnGap);
		}
	}

	void GameController_StartGame() {
		StartSpawningCubes ();
	}

	void GameController_EndGame() {
		EndSpawningCubes ();
	}

	void ShowSpawner() {
		if (!SpawnLocation.activeSelf) {
			SetSpawnerPosition ();
			SpawnLocation.SetActive (true);
			SpawnLocation.GetComponent<WorldObjectScaler> ().Enlarge (0f, 0.5f);
		}
	}

	void HideSpawner() {
		if (SpawnLocation.activeInHierarchy) {
			SpawnLocation.GetComponent<WorldObjectScaler> ().Shrink (0f, 0.5f, delegate {
				SpawnLocation.SetActive (false);
			});
		}
	}

	void SetSpawnerPosition() {
		SpawnerData sd = data as SpawnerData;
		Vector3 newPos = transform.position;
		newPos.x += sd.xSpawnOffset;
		newPos.y += sd.ySpawnOffset;
		SpawnLocation.transform.position = newPos;
	}

	public void EditorChangeMade() {
		SetSpawnerPosition ();
	}

	void WorldObjectSelector_WorldObjectSelected(GameObject gameObject) {
		if (MonoSingleton<GameController>.instance.currentGameMode == GameMode.Test) {
			if (this.gameObject == gameObject) {
				ShowSpawner ();
			} else if(!IsInvoking ("SpawnCube")) {
				HideSpawner ();
			}
		}
	}
}

[System.Serializable]
public class SpawnerData : BehaviourData {
	public int numberToSpawn = 50;
	public float initialSpawnGap = 3f;
	public float regularSpawnGap = .5f;
	public float xSpawnOffset = 0f;
	public float ySpawnOffset = -1f;
	public int pyramidPercent = 0;
	public int spherePercent = 0;
}
