/*
 * While a game runs, calls Reset on every IReset component on this object every resetTime seconds,
 * either without end or numberOfResets times, and stops on game end or cancel.
 */
using UnityEngine;

public class Reseter : Behaviour {
	int resetCount;

	void Awake() {
		data = new ReseterData();
		GameController.StartGame += GameController_StartGame;
		GameController.EndGame += GameController_EndGame;
		GameController.CancelGame += GameController_EndGame;
	}

	void OnDestroy() {
		GameController.StartGame -= GameController_StartGame;
		GameController.EndGame -= GameController_EndGame;
		GameController.CancelGame -= GameController_EndGame;
	}

	void GameController_StartGame() {
		ReseterData rData = data as ReseterData;
		resetCount = rData.numberOfResets;
		// The first reset also waits resetTime, so with the defaults and a limit the resets fall
		// at 15, 30 and 45 seconds.
		InvokeRepeating ("DoReset", rData.resetTime, rData.resetTime);
	}

	void GameController_EndGame() {
		CancelInvoke ("DoReset");
	}

	public void DoReset() {
		foreach (IReset iReset in GetComponents<IReset>()) {
			iReset.Reset ();
		}

		ReseterData rData = data as ReseterData;
		if(!rData.resetIndefinately) {
			resetCount--;
			if (resetCount == 0) {
				CancelInvoke ("DoReset");
			}
		}
	}
}

[System.Serializable]
public class ReseterData : BehaviourData {
	public float resetTime = 15;
	public bool resetIndefinately = true;
	public int numberOfResets = 3;
}
