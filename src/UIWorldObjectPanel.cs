/*
 * Editor panel for one placed world object. Init copies the object's data into input fields and
 * toggles, and each edit handler parses its field back into the data and asks the controller to
 * reapply scale, position, rotation, material or visibility. Position also flows the other way: a
 * static WorldObjectMoved event from dragging writes the new x and y into both the data and the
 * text fields. Init has to run before any edit handler, because those use the stored controller
 * directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWorldObjectPanel : MonoBehaviour
{
    public Text titleText;

    public InputField xScale;
    public InputField yScale;
    public InputField zScale;
    public InputField xPosition;
    public InputField yPosition;
    public InputField xRotation;
    public InputField yRotation;
    public InputField zRotation;
    public Toggle playerInteractable;
    public Toggle playerVisible;

    private WorldObjectController worldObjectController;

    private void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so the static event never calls back into
        // a destroyed panel.
        WorldObjectClickMove.WorldObjectMoved += WorldObjectClickMove_WorldObjectMoved;
    }

    private void OnDestroy()
    {
        WorldObjectClickMove.WorldObjectMoved -= WorldObjectClickMove_WorldObjectMoved;
    }

    private void WorldObjectClickMove_WorldObjectMoved(Vector3 position)
    {
        // Moves that arrive before Init has assigned a controller are ignored.
        if (worldObjectController != null)
        {
            // The z of the moved position is dropped, since the panel has no z position field.
            worldObjectController.data.xPosition = position.x;
            worldObjectController.data.yPosition = position.y;

            xPosition.text = worldObjectController.data.xPosition.ToString();
            yPosition.text = worldObjectController.data.yPosition.ToString();
        }
    }



    public void Init(WorldObjectController worldObjectController)
    {
        this.worldObjectController = worldObjectController;

        titleText.text = worldObjectController.data.worldObjectName;

        xScale.text = worldObjectController.data.xScale.ToString();
        yScale.text = worldObjectController.data.yScale.ToString();
        zScale.text = worldObjectController.data.zScale.ToString();
        xPosition.text = worldObjectController.data.xPosition.ToString();
        yPosition.text = worldObjectController.data.yPosition.ToString();
        xRotation.text = worldObjectController.data.xRotation.ToString();
        yRotation.text = worldObjectController.data.yRotation.ToString();
        zRotation.text = worldObjectController.data.zRotation.ToString();
        playerInteractable.isOn = worldObjectController.data.playerInteractable;
        playerVisible.isOn = worldObjectController.data.playerVisible;
    }

    public void OnEditXScale()
    {
        float v = 0f;
        // TryParse leaves the data untouched on text that is not a number, such as an empty field
        // or "abc"; the scale stays at its last good value until the next valid edit.
        if (float.TryParse(xScale.text, out v))
        {
            worldObjectController.data.xScale = v;
            // Each handler changes one data field and then reapplies the whole scale from data, so
            // the other two axes keep their stored values.
            worldObjectController.UpdateScaleUsingData();
        }
    }

    public void OnEditYScale()
    {
        float v = 0f;
        if (float.TryParse(yScale.text, out v))
        {
            worldObjectController.data.yScale = v;
            worldObjectController.UpdateScaleUsingData();
        }
    }

    public void OnEditZScale()
    {
        float v = 0f;
        if (float.TryParse(zScale.text, out v))
        {
            worldObjectController.data.zScale = v;
            worldObjectController.UpdateScaleUsingData();
        }
    }

    public void OnEditXPosition()
    {
        float v = 0f;
        if (float.TryParse(xPosition.text, out v))
        {
            worldObjectController.data.xPosition = v;
            worldObjectController.UpdatePositionUsingData();
        }
    }

    public void OnEditYPosition()
    {
        float v = 0f;
        if (float.TryParse(yPosition.text, out v))
        {
            worldObjectController.data.yPosition = v;
            worldObjectController.UpdatePositionUsingData();
        }
    }

    public void OnEditXRotation()
    {
        float v = 0f;
        if (float.TryParse(xRotation.text, out v))
        {
            worldObjectController.data.xRotation = v;
            worldObjectController.UpdateRotationUsingData();
        }
    }

    public void OnEditYRotation()
    {
        float v = 0f;
        if (float.TryParse(yRotation.text, out v))
        {
            worldObjectController.data.yRotation = v;
            worldObjectController.UpdateRotationUsingData();
        }
    }

    public void OnEditZRotation()
    {
        float v = 0f;
        if (float.TryParse(zRotation.text, out v))
        {
            worldObjectController.data.zRotation = v;
            worldObjectController.UpdateRotationUsingData();
        }
    }

    public void OnChangeInteractable()
    {
        worldObjectController.data.playerInteractable = playerInteractable.isOn;
        worldObjectController.UpdateMaterialUsingData();
        // The material is refreshed before the selection status here, and before the visibility
        // status in OnChangeVisible.
        worldObjectController.UpdateSelectionStatus();
    }

    public void OnChangeVisible()
    {
        worldObjectController.data.playerVisible = playerVisible.isOn;
        worldObjectController.UpdateMaterialUsingData();
        worldObjectController.UpdateVisibilityStatus();
    }

    public void OnClickAddBehaviour()
    {
        UILevelBuilderPanel.instance.ShowAddBehaviourPanel();
    }

    public void OnClickDelete()
    {
        // The selector is deselected before the object is destroyed; it is looked up in children,
        // so one on a child object is found too.
        WorldObjectSelector selector = worldObjectController.GetComponentInChildren<WorldObjectSelector>();
        if (selector != null)
        {
            selector.ForceDeselect();
        }

        // Disabling the controller first stops its updates for the rest of this frame, because
        // Destroy only takes effect at the end of the frame.
        worldObjectController.enabled = false;
        Destroy(worldObjectController.gameObject);

        UILevelBuilderPanel.instance.RefreshUI();
    }
}
