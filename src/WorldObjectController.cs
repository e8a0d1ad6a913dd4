using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on every level object: applies its WorldObjectData to the transform, adds the behaviours
/// the data names, and keeps materials, selection and visibility in step with the data and the
/// game mode.
/// </summary>
public class WorldObjectController : MonoBehaviour
{
	#region Variables + Properties
	/// <summary>
	/// Set from the start, because GameController.CreateWorldObject writes the name into it as soon
	/// as the controller is added.
	/// </summary>
	public WorldObjectData data = new WorldObjectData();

	const string DATA_SUFFIX = "Data";
	const string MATERIALS_LOCATION = "Materials/";
	const string PHYSICS_MATERIALS_LOCATION = "PhysicsMaterials/";
	const string INTERACTABLE_MATERIAL = "Interactable";
	const string FIXED_MATERIAL = "Fixed";
	#endregion

	#region Unity Code
	/// <summary>
	/// The mode events are static and raised without a null check, so every controller subscribes
	/// and removes itself again in OnDestroy.
	/// </summary>
	void Awake()
	{
		GameController.SwitchToPlayMode += GameController_SwitchGameMode;
		GameController.SwitchToEditMode += GameController_SwitchGameMode;
	}

	void OnDestroy()
	{
		GameController.SwitchToPlayMode -= GameController_SwitchGameMode;
		GameController.SwitchToEditMode -= GameController_SwitchGameMode;
	}
	#endregion

	#region Event Handling
	void GameController_SwitchGameMode()
	{
		UpdateSelectionStatus();
		UpdateVisibilityStatus();
	}
	#endregion

	#region Load Data
	/// <summary>
	/// Keeps worldObjectData as this object's data. Each BehaviourData gets the Behaviour named as
	/// its class less "Data" (SpawnerData gives Spawner), reusing one already on the object.
	/// </summary>
	public void LoadWorldObjectData(WorldObjectData worldObjectData)
	{
		data = worldObjectData;

		UpdatePositionUsingData();
		UpdateRotationUsingData();
		UpdateScaleUsingData();

		foreach (BehaviourData behaviourData in data.behaviourDatas)
		{
			string dataName = behaviourData.GetType().Name;
			System.Type behaviourType = System.Type.GetType(dataName.Substring(0, dataName.Length - DATA_SUFFIX.Length));

			Behaviour behaviour = GetComponent(behaviourType) as Behaviour;
			if (behaviour == null)
			{
				behaviour = gameObject.AddComponent(behaviourType) as Behaviour;
			}
			behaviour.LoadBehaviourData(behaviourData);

			// Moving objects get one kinematic Rigidbody, so they are moved by their behaviours
			// and not by the cubes they hit.
			if (behaviour is IRequireRigidbody && GetComponent<Rigidbody>() == null)
			{
				Rigidbody rigid = gameObject.AddComponent<Rigidbody>();
				rigid.isKinematic = true;
				rigid.useGravity = false;
			}
		}

		UpdateMaterialUsingData();
		UpdateSelectionStatus();
		UpdateVisibilityStatus();
	}

	/// <summary>
	/// The position is local to WorldObjectParent; the object stays on its z.
	/// </summary>
	public void UpdatePositionUsingData()
	{
		transform.localPosition = new Vector3(data.xPosition, data.yPosition, transform.localPosition.z);
	}

	public void UpdateRotationUsingData()
	{
		transform.localEulerAngles = new Vector3(data.xRotation, data.yRotation, data.zRotation);
	}

	public void UpdateScaleUsingData()
	{
		transform.localScale = new Vector3(data.xScale, data.yScale, data.zScale);
	}
	#endregion

	#region Materials, Selection, Visibility
	/// <summary>
	/// A texture or physics material named by an IOverwriteMaterial behaviour (Freeze, Burn, Save,
	/// Slippery) wins over the interactable or fixed default; the last one named wins. Both are put
	/// on the children tagged ObjectChild, which carry the object's meshes and colliders.
	/// </summary>
	public void UpdateMaterialUsingData()
	{
		string textureMaterial = data.playerInteractable ? INTERACTABLE_MATERIAL : FIXED_MATERIAL;
		string physicsMaterial = data.playerInteractable ? INTERACTABLE_MATERIAL : FIXED_MATERIAL;

		foreach (IOverwriteMaterial overwrite in GetComponents<IOverwriteMaterial>())
		{
			if (!string.IsNullOrEmpty(overwrite.GetTextureMaterial()))
			{
				textureMaterial = overwrite.GetTextureMaterial();
			}
			if (!string.IsNullOrEmpty(overwrite.GetPhysicsMaterial()))
			{
				physicsMaterial = overwrite.GetPhysicsMaterial();
			}
		}

		Material material = Resources.Load<Material>(MATERIALS_LOCATION + textureMaterial);
		PhysicMaterial physicMaterial = Resources.Load<PhysicMaterial>(PHYSICS_MATERIALS_LOCATION + physicsMaterial);

		foreach (Transform child in transform)
		{
			if (child.tag == GameDefinitions.OBJECT_CHILD_TAG)
			{
				Renderer rend = child.GetComponent<Renderer>();
				if (rend != null)
				{
					rend.material = material;
				}
				Collider col = child.GetComponent<Collider>();
				if (col != null)
				{
					col.material = physicMaterial;
				}
			}
		}
	}

	/// <summary>
	/// The children tagged Selector are what can be picked and dragged: all of them in edit mode,
	/// in play only those of a playerInteractable object.
	/// </summary>
	public void UpdateSelectionStatus()
	{
		bool selectable = GameController.instance.InEditMode || data.playerInteractable;

		foreach (Transform child in transform)
		{
			if (child.tag == GameDefinitions.SELECTOR_TAG)
			{
				child.gameObject.SetActive(selectable);
			}
		}
	}

	/// <summary>
	/// An object that is not playerVisible has its ObjectChild renderers off in play, so it still
	/// collides; while editing it is shown.
	/// </summary>
	public void UpdateVisibilityStatus()
	{
		bool visible = GameController.instance.InEditMode || data.playerVisible;

		foreach (Transform child in transform)
		{
			if (child.tag == GameDefinitions.OBJECT_CHILD_TAG)
			{
				Renderer rend = child.GetComponent<Renderer>();
				if (rend != null)
				{
					rend.enabled = visible;
				}
			}
		}
	}
	#endregion

	#region Placement
	/// <summary>
	/// Compares axis-aligned bounds taken from each object's position and lossyScale, so a unit
	/// mesh scaled by the object fills them; rotation is not taken into account.
	/// </summary>
	public bool IntersectsWith(WorldObjectController other)
	{
		Vector3 distance = transform.position - other.transform.position;
		Vector3 size = transform.lossyScale;
		Vector3 otherSize = other.transform.lossyScale;

		return Mathf.Abs(distance.x) * 2f < Mathf.Abs(size.x) + Mathf.Abs(otherSize.x)
			&& Mathf.Abs(distance.y) * 2f < Mathf.Abs(size.y) + Mathf.Abs(otherSize.y)
			&& Mathf.Abs(distance.z) * 2f < Mathf.Abs(size.z) + Mathf.Abs(otherSize.z);
	}
	#endregion

	#region Editor
	/// <summary>
	/// Called by the level builder after it adds a behaviour.
	/// </summary>
	public void OnAddBehavior()
	{
		UpdateBehaviourDatas();
		UpdateMaterialUsingData();
	}

	/// <summary>
	/// Called by the level builder after it disables and destroys a behaviour; the destroy only
	/// lands at the end of the frame, so the disabled one is left out here.
	/// </summary>
	public void OnRemoveBehavior()
	{
		UpdateBehaviourDatas();
		UpdateMaterialUsingData();
	}

	void UpdateBehaviourDatas()
	{
		List<BehaviourData> behaviourDatas = new List<BehaviourData>();
		foreach (Behaviour behaviour in GetComponents<Behaviour>())
		{
			if (behaviour.enabled)
			{
				behaviourDatas.Add(behaviour.data);
			}
		}
		data.behaviourDatas = behaviourDatas;
	}
	#endregion
}
