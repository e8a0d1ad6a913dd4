/*
 * Owns a wind zone child whose placement, size and strength come from WindData. Its collider is
 * off except between game start and game end, so the wind acts only during play.
 */
using UnityEngine;

public class Wind : Behaviour, IReactToUIEditor {
	WindPhysics windPhysics;

	void Awake() {
		data = new WindData ();
		GameObject wind = Instantiate (Resources.Load<GameObject>("Components/WindZone"), this.transform);
		windPhysics = wind.GetComponent<WindPhysics> ();
		// Disabling the collider right away keeps the zone inert in the editor before any game
		// starts.
		GameController_EndGame ();
		GameController.StartGame += GameController_StartGame;
		GameController.EndGame += GameController_EndGame;
		GameController.CancelGame += GameController_EndGame;
	}

	void OnDestroy() {
		GameController.StartGame -= GameController_StartGame;
		GameController.EndGame -= GameController_EndGame;
		GameController.CancelGame -= GameController_EndGame;
	}

	void Start () {
		UpdateWindObject ();
	}
	
	public void EditorChangeMade() {
		UpdateWindObject ();
	}

	void UpdateWindObject() {
		WindData wData = data as WindData;
		// Position and scale are local to this object, but the rotation is set in world space,
		// about z only.
		windPhysics.transform.localPosition = new Vector3 (wData.xOffset, wData.yOffset);
		windPhysics.transform.eulerAngles = new Vector3 (0f, 0f, wData.rotation);
		windPhysics.transform.localScale = new Vector3 (wData.xScale, wData.yScale, 1f);
		// Speed is reapplied on every editor change along with the layout.
		windPhysics.SetSpeed (wData.speed);
	}

	void GameController_StartGame() {
		windPhysics.GetComponent<Collider> ().enabled = true;
	}

	void GameController_EndGame() {
		windPhysics.GetComponent<Collider> ().enabled = false;
	}
}

[System.Serializable]
public class WindData : BehaviourData {
	public float rotation = 0f;
	public float speed = 5f;
	public float xScale = 1.5f;
	public float yScale = 1.5f;
	public float xOffset = 1f;
	public float yOffset = 1f;
}
