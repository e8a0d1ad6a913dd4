/*
 * Scales the object from its configured WorldObjectController size toward ScalerData's target over
 * scaleTime, restarting at each game start and at each reset from a Reseter; repeat and pingPong
 * decide whether it loops and whether it grows back gradually.
 */
using UnityEngine;

public class Scaler : Behaviour, IReset {
	private Vector3 startScale;
	private Vector3 endScale;
	ScalerData sData;
	private bool scaling = false;
	private float timer;
	/// <summary>
	/// timer counts down from scaleTime while shrinking and back up while returning; it drives the
	/// lerp in Update.
	/// </summary>
	private bool shrinking = true;

	void Awake () {
		GameController.StartGame += GameController_StartGame;
		GameController.EndGame += GameController_EndGame;
		GameController.CancelGame += GameController_EndGame;
		data = new ScalerData ();
		sData = data as ScalerData;
	}

	public override void LoadBehaviourData(BehaviourData data) {
		base.LoadBehaviourData (data);
		sData = data as ScalerData;
	}

	void OnDestroy() {
		GameController.StartGame -= GameController_StartGame;
		GameController.EndGame -= GameController_EndGame;
		GameController.CancelGame -= GameController_EndGame;
	}

	void Update () {
		if (scaling) {
			if(shrinking) {
				timer -= Time.deltaTime;
				if(timer <= 0f) {
					timer = 0;
					shrinking = false;
					// With neither repeat nor pingPong the object stays at the target scale after
					// one pass.
					if(!sData.repeat && !sData.pingPong) {
						scaling = false;
					}
				}
			} else {
				// Without pingPong the way back is a jump, so a repeat restarts from startScale.
				timer = sData.pingPong ? timer + Time.deltaTime : sData.scaleTime;
				if(timer >= sData.scaleTime) {
					timer = sData.scaleTime;
					shrinking = true;
					if(!sData.repeat) {
						scaling = false;
					}
				}
			}

			// The fraction is elapsed over total time: with scaleTime 1 and timer 0.75 it is 0.25,
			// a quarter of the way to endScale.
			transform.localScale = Vector3.Lerp (startScale, endScale, (sData.scaleTime - timer) / sData.scaleTime);
		}
	}

	void GameController_StartGame() {
		Reset ();
	}

	void GameController_EndGame() {
		scaling = false;
	}

	public void Reset() {
		scaling = true;
		shrinking = true;
		timer = sData.scaleTime;
		WorldObjectController wObjCtrl = this.GetComponent<WorldObjectController> ();
		// Starting from the configured size rather than the current localScale lets a reset
		// mid-animation begin from the base size.
		startScale = new Vector3 (wObjCtrl.data.xScale, wObjCtrl.data.yScale, wObjCtrl.data.zScale);
		endScale = new Vector3 (sData.xScale, sData.yScale, sData.zScale);
	}
}

[System.Serializable]
public class ScalerData : BehaviourData {
	public float scaleTime = 1f;
	public float xScale = 0.25f;
	public float yScale = 0.25f;
	public float zScale = 0.25f;
	public bool repeat = true;
	public bool pingPong = true;
}
