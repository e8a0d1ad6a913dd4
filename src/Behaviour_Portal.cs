/*
 * Runs a pair of linked portal rings. Awake builds an entry ring and an exit ring as children,
 * points the entry at the exit and hides both. EditorChangeMade places the rings and sets their
 * particle sizes from PortalData; it runs at Start, whenever the rings are shown and on editor
 * changes. Game start and end show or hide the rings with a scale animation and release the entry
 * ring's portal data. Selecting this object while editing adds two point gizmos, which are removed
 * when another object is selected or play begins.
 */
using UnityEngine;

public class Portal : Behaviour, IReactToUIEditor {
	private PortalOut portalOut;
	private PortalIn portalIn;

	private GameObject GizmoPrefab;
	private bool inEditMode = false;
	private System.Collections.Generic.List<GameObject> portalGizmos = new System.Collections.Generic.List<GameObject>();

	void Awake() {
		data = new PortalData();
		// Both rings are parented to this object, so destroying the portal destroys them too.
		GameObject outGo = Instantiate (Resources.Load<GameObject>("Components/PortalOutRing"), this.transform);
		portalOut = outGo.GetComponent<PortalOut> ();
		outGo.SetActive (false);
		GameObject inGo = Instantiate (Resources.Load<GameObject>("Components/PortalInRing"), this.transform);
		portalIn = inGo.GetComponent<PortalIn> ();
		// The entry ring gets its exit before ReleaseAllPortalData runs on it.
		portalIn.portalOut = portalOut;
		portalIn.ReleaseAllPortalData ();
		inGo.SetActive (false);
		GameController.StartGame += GameController_StartGame;
		GameController.EndGame += GameController_EndGame;
		GameController.CancelGame += GameController_EndGame;
		WorldObjectSelector.WorldObjectSelected += WorldObjectSelector_WorldObjectSelected;
	}

	void OnDestroy() {
		ClearPortalGizmos ();
		HidePortals ();
		GameController.StartGame -= GameController_StartGame;
		GameController.EndGame -= GameController_EndGame;
		GameController.CancelGame -= GameController_EndGame;
		WorldObjectSelector.WorldObjectSelected -= WorldObjectSelector_WorldObjectSelected;
	}

	void Start () {
		EditorChangeMade ();
	}

	public void EditorChangeMade() {
		PortalData pData = data as PortalData;
		// The offsets are written as world positions, not positions relative to the portal, and z
		// is always 0.
		portalIn.transform.position = new Vector3 (pData.inXOffset, pData.inYOffset);
		var p = portalIn.GetComponent<ParticleSystem> ().main;
		p.startSize = pData.inScale;

		portalOut.transform.position = new Vector3 (pData.outXOffset, pData.outYOffset);
		p = portalOut.GetComponent<ParticleSystem> ().main;
		p.startSize = pData.outScale;
	}

	void GameController_StartGame() {
		ShowPortals ();
		portalIn.ReleaseAllPortalData ();
		ClearPortalGizmos ();
	}

	void GameController_EndGame() {
		HidePortals ();
		portalIn.ReleaseAllPortalData ();
	}

	public void ShowPortals() {
		// The grow animation and layout are redone only when either ring is hidden; calling this
		// while both are visible just re-enables the collider.
		if (!portalOut.gameObject.activeSelf || !portalIn.gameObject.activeSelf) {
			portalOut.gameObject.SetActive (true);
			portalOut.GetComponent<WorldObjectScaler>().Enlarge (0f, .5f);

			portalIn.gameObject.SetActive (true);
			portalIn.GetComponent<WorldObjectScaler>().Enlarge (0f, .5f);
			EditorChangeMade ();
		}
		// Only the entry ring's collider is switched, here and in HidePortals.
		portalIn.GetComponent<Collider> ().enabled = true;
	}

	public void HidePortals() {
		if (portalOut.gameObject.activeInHierarchy) {
			portalOut.GetComponent<WorldObjectScaler> ().Shrink (0f, .5f, delegate {
				portalOut.gameObject.SetActive (false);
			});
		}

		if (portalIn.gameObject.activeInHierarchy) {
			portalIn.GetComponent<WorldObjectScaler> ().Shrink (0f, .5f, delegate {
				portalIn.gameObject.SetActive (false);
			});
		}
		// The collider goes off at once, while the rings are still shrinking and visible.
		portalIn.GetComponent<Collider> ().enabled = false;
	}

	void WorldObjectSelector_WorldObjectSelected(GameObject gameObject) {
		if (this.gameObject == gameObject) {
			if (MonoSingleton<GameController>.instance.InEditAndEditing) {
				ShowPortals ();
				CreatePortalGizmos ();
				inEditMode = true;
			}
		} else if (inEditMode) {
			HidePortals ();
			ClearPortalGizmos ();
			inEditMode = false;
		}
	}

	public void CreatePortalGizmos() {
		if(GizmoPrefab == null) {
			GizmoPrefab = Resources.Load<GameObject>("Gizmos/GizmoPortalPoint");
		}

		// Clearing first keeps the list at exactly two gizmos however often the portal is
		// reselected.
		ClearPortalGizmos ();

		GameObject gizmo = GameObject.Instantiate (GizmoPrefab);
		gizmo.transform.SetParent (MonoSingleton<GameController>.instance.GizmoParent.transform);
		gizmo.GetComponent<GizmoPortalPoint> ().linkedPortal = this;
		// The first gizmo is tied to the entry ring and the second, with linkedToOut true, to the
		// exit ring.
		gizmo.GetComponent<GizmoPortalPoint> ().linkedToOut = false;
		portalGizmos.Add (gizmo);

		gizmo = GameObject.Instantiate (GizmoPrefab);
		gizmo.transform.SetParent (MonoSingleton<GameController>.instance.GizmoParent.transform);
		gizmo.GetComponent<GizmoPortalPoint> ().linkedPortal = this;
		gizmo.GetComponent<GizmoPortalPoint> ().linkedToOut = true;
		portalGizmos.Add (gizmo);
	}

	public void ClearPortalGizmos() {
		foreach (GameObject gizmo in portalGizmos) {
			Destroy (gizmo);
		}
		portalGizmos.Clear ();
	}
}

[System.Serializable]
public class PortalData : BehaviourData {
	public float inXOffset = 0f;
	public float inYOffset = 1f;
	public float inScale = 0.6f;

	public float outXOffset = 0f;
	public float outYOffset = -1f;
	public float outScale = 0.6f;
}
