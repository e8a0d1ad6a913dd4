using UnityEngine;

/// <summary>
/// One button in the level builder's object list for each prefab under Resources/Objects; the
/// builder sets worldObjectName to the prefab's name. A click creates that object while editing.
/// </summary>
public class UIObjectCreateButton : MonoBehaviour
{
    public string worldObjectName;

    /// <summary>
    /// Follows the play/edit switch. The buttons exist whether or not the level holds objects, so
    /// the switch always has these listeners.
    /// </summary>
    private bool editing;

    private void Awake()
    {
        editing = GameController.instance.InEditMode;
        GameController.SwitchToPlayMode += GameController_SwitchToPlayMode;
        GameController.SwitchToEditMode += GameController_SwitchToEditMode;
    }

    private void OnDestroy()
    {
        GameController.SwitchToPlayMode -= GameController_SwitchToPlayMode;
        GameController.SwitchToEditMode -= GameController_SwitchToEditMode;
    }

    private void GameController_SwitchToPlayMode()
    {
        editing = false;
    }

    private void GameController_SwitchToEditMode()
    {
        editing = true;
    }

    /// <summary>
    /// The new object gets its default data applied, so its materials, selection and visibility
    /// are set, and the builder is refreshed.
    /// </summary>
    public void OnClickCreate()
    {
        if (!editing)
        {
            return;
        }

        GameObject newObject = GameController.instance.CreateWorldObject(worldObjectName);
        WorldObjectController controller = newObject.GetComponent<WorldObjectController>();
        controller.LoadWorldObjectData(controller.data);

        UILevelBuilderPanel.instance.RefreshUI();
    }
}
