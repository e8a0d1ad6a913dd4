/*
 * Spins the object about its local x and z axes at RotatorData speeds, in degrees per second, both
 * during play and in edit mode so the editor shows the motion.
 */
using UnityEngine;

public class Rotator : Behaviour, IRequireRigidbody {
	private bool rotating;
	RotatorData rotData;
	private Vector3 newRotation;

	void Awake() {
		data = new RotatorData();
		rotData = data as RotatorData;
		GameController.StartGame += GameController_StartGame;
		GameController.EndGame += GameController_EndGame;
		GameController.CancelGame += GameController_EndGame;
	}

	public override void LoadBehaviourData(BehaviourData data) {
		base.LoadBehaviourData (data);
		// The cached rotData must follow loaded data, or Update would keep using the defaults made
		// in Awake.
		rotData = data as RotatorData;
	}

	void OnDestroy() {
		GameController.StartGame -= GameController_StartGame;
		GameController.EndGame -= GameController_EndGame;
		GameController.CancelGame -= GameController_EndGame;
	}

	void GameController_StartGame() {
		rotating = true;
	}

	void GameController_EndGame() {
		rotating = false;
	}

	void Update() {
		if (rotating || MonoSingleton<GameController>.instance.InEditMode) {
			newRotation = transform.localEulerAngles;
			// Speed is scaled by frame time: at 50 degrees per second and 60 frames per second, z
			// grows about 0.83 degrees per frame.
			newRotation.x += Time.deltaTime * rotData.xRotationSpeed;
			newRotation.z += Time.deltaTime * rotData.zRotationSpeed;
			transform.localEulerAngles = newRotation;
		}
	}
}

[System.Serializable]
public class RotatorData : BehaviourData {
	public float xRotationSpeed = 0;
	public float zRotationSpeed = 50;
}
