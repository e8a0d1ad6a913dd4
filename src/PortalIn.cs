/*
 * Pulls cubes that enter a trigger sphere toward the portal centre and teleports them to the
 * linked exit once they are close enough. Entering cubes lose gravity and are tracked in a
 * dictionary. Update speeds each tracked cube toward the centre, harder the longer it is pulled.
 * Leaving the trigger restores gravity.
 */
using UnityEngine;
using System.Collections.Generic;

public class PortalIn : MonoBehaviour {
	private const float GRAVITY_MIN = 40.0f;
	private const float GRAVITY_MAX = 200.0f;
	private const float DISTANCE_THRESHOLD = 0.3f;
	
	public PortalOut portalOut;
	private Dictionary<GameObject, CubePortalData> portalData = new Dictionary<GameObject, CubePortalData>();
	private List<GameObject> toRemove = new List<GameObject>();

	public void OnEnable() {
		SphereCollider collider = GetComponent<SphereCollider>();
		float highestScale = transform.lossyScale.x;
		if (transform.lossyScale.y > highestScale)
			highestScale = transform.lossyScale.y;
		if (transform.lossyScale.z > highestScale)
			highestScale = transform.lossyScale.z;
		// Dividing by the largest world scale keeps the trigger about 0.75 world units across in
		// radius; for example, a scale of 1.5 gives a local radius of 0.5.
		collider.radius = (0.75f / highestScale);
	}
	
	private void OnTriggerEnter(Collider col) {
		// The key check keeps one record per cube, so repeated trigger events do not reset its
		// pull time.
		if (col.tag == GameDefinitions.CUBE_TAG && !portalData.ContainsKey(col.gameObject)) {
			// Start to be manhandled...
			CubePortalData data = new CubePortalData();
			data.cubeControl = col.GetComponent<CubeController>();
			data.cubeControl.rig.useGravity = false;
			portalData.Add(col.gameObject, data);
		}
	}

	private void OnTriggerExit(Collider col) {
		if (col.tag == GameDefinitions.CUBE_TAG && portalData.ContainsKey(col.gameObject)) {
			portalData[col.gameObject].cubeControl.rig.useGravity = true;
			portalData.Remove(col.gameObject);
		}
	}

	private void Update () {
		foreach(KeyValuePair<GameObject, CubePortalData> entry in portalData) {
			if (entry.Key != null) {
				if (Vector3.Distance(transform.position, entry.Key.transform.position) < DISTANCE_THRESHOLD) {
					// TELEPORT!!!!
					MonoSingleton<SoundController>.instance.PlaySFX ("Teleport");
					entry.Value.cubeControl.rig.velocity = Vector3.zero;
					entry.Value.cubeControl.rig.useGravity = true;
					entry.Value.cubeControl.transform.position = portalOut.transform.position;
					// Teleported cubes are queued rather than removed, because the dictionary
					// cannot change while it is being enumerated.
					toRemove.Add(entry.Key);
				} else {
					// Keep being pulled...
					entry.Value.gravityDuration += Time.deltaTime;
					entry.Value.gravityDuration = Mathf.Min(CubePortalData.MAX_GRAV_DURATION, entry.Value.gravityDuration);

					Vector3 prevVel = entry.Value.cubeControl.rig.velocity;
					// The pull grows linearly: at a gravity duration of 0.5 the strength is 40 +
					// 80 = 120 per second, times the frame time, with the duration capped by
					// MAX_GRAV_DURATION.
					float gravityScale = Time.deltaTime * (GRAVITY_MIN + (160f * entry.Value.gravityDuration));
					Vector3 toBeAdded = (transform.position - entry.Key.transform.position).normalized;
					prevVel += toBeAdded * gravityScale;
					entry.Value.cubeControl.rig.velocity = prevVel;
				}
			}
		}
		if (toRemove.Count > 0) {
			foreach(GameObject obj in toRemove) {
				portalData.Remove(obj);
			}
			toRemove.Clear();
		}
	}

	/**
	 * This should be called when the parent game object is disabled.
	 */
	public void ReleaseAllPortalData() {
		foreach(KeyValuePair<GameObject, CubePortalData> entry in portalData) {
			if (entry.Key != null) {
			}
		}
		portalData.Clear();
	}
}
