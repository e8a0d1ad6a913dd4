/*
 * Controls one pooled cube, pyramid or sphere. SetToStandardMode readies it for play and raises
 * CubeSpawned. Saved or Lost then raises the matching static event once and starts cleanup, which
 * shrinks the cube and returns it to the pool. Display mode runs the same reset without gravity or
 * events and sends the cube drifting sideways.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CubeController : MonoPoolable {
	public CubeType cubeType;
	[HideInInspector]
	public MeshRenderer rend;
	[HideInInspector]
	public Collider col;
	[HideInInspector]
	public Rigidbody rig;
	Vector3 defaultScale;
	/// <summary>
	/// ended lets only the first call to Saved or Lost count until the next reset.
	/// </summary>
	bool ended = false;
	bool displayMode = false;

	public static event CubeAction CubeSpawned;
	public static event CubeAction CubeSaved;
	public static event CubeAction CubeLost;

	const float rotSpeed = 0.5f;
	const float shrinkTime = 0.3f;
	const float destroyTime = 1f;

	public delegate void CubeAction(int val);

	void Awake() {
		defaultScale = transform.localScale;
		rend = GetComponent<MeshRenderer> ();
		col = GetComponent<Collider> ();
		rig = GetComponent<Rigidbody> ();
	}

	public void Saved() {
		if (ended) {
			return;
		}
		ended = true;
		if (!displayMode) {
			// A save reports the CubeType's integer value plus one, while a loss always reports 1.
			CubeSaved ((int)cubeType + 1);
		}
		CleanUp ();
	}

	public void Lost() {
		if (ended) {
			return;
		}
		ended = true;
		if (!displayMode) {
			CubeLost (1);
		}
		CleanUp ();
	}

	public void SetToStandardMode(CubeType cubeType) {
		displayMode = false;
		rig.useGravity = true;
		this.cubeType = cubeType;
		Reset ();
		CubeSpawned (1);
	}

	void OnCollisionEnter(Collision col) {
		if (!displayMode) {
			if (col.gameObject.tag == GameDefinitions.CUBE_TAG) {
				MonoSingleton<SoundController>.instance.PlaySFX ("Cube");
			}
		}
	}

	public void SetToDisplayModeAndMoveDirection(bool goLeft) {
		displayMode = true;
		rig.useGravity = false;
		cubeType = CubeType.Cube;
		// The drift and spin are applied after the reset's frame wait, once velocities have
		// already been zeroed.
		Reset (delegate {
			rig.velocity = (goLeft ? Vector3.left : Vector3.right) / 2;
			Vector3 torque = new Vector3(Random.Range(-0.5f,0.5f), Random.Range(-0.5f,0.5f), Random.Range(-0.5f,0.5f));
			rig.AddTorque (torque);
		});
	}

	void Reset(System.Action onResetComplete = null) {
		StartCoroutine (DoReset (onResetComplete));
	}

	IEnumerator DoReset(System.Action onResetComplete = null) {
		ended = false;
		col.enabled = true;
		rig.velocity = Vector3.zero;
		transform.localEulerAngles = Vector3.zero;
		rig.angularVelocity = Vector3.zero;
		transform.localScale = defaultScale;
		yield return new WaitForEndOfFrame ();
		if (onResetComplete != null) {
			onResetComplete ();
		}
	}

	public void CleanUp(float waitTime = 0f) {
		StartCoroutine (DoCleanup (waitTime));
	}

	IEnumerator DoCleanup(float waitTime = 0f) {
		yield return new WaitForSeconds (waitTime);
		StartCoroutine (ShrinkOverTime (shrinkTime));
		// Both coroutines start together, so the 0.3 s shrink ends well before the release 1 s
		// after the wait.
		StartCoroutine (DestroyAfterTime (destroyTime));
	}

	IEnumerator ShrinkOverTime(float time) {
		float _time = time;
		while (_time > 0) {
			_time -= Time.deltaTime;
			// 0.1 s into a 0.3 s shrink the fraction is one third; Vector3.Lerp clamps, so an
			// overshooting last frame still ends at zero scale.
			transform.localScale = Vector3.Lerp (defaultScale, Vector3.zero, (time - _time) / time);
			yield return new WaitForEndOfFrame ();
		}
	}

	IEnumerator DestroyAfterTime(float time) {
		yield return new WaitForSeconds (time);
		Release ();
	}
}
