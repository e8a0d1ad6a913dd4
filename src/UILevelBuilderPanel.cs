/*
 * Drives the level editor's side panel. It builds one create button per object prefab under the
 * objects resource folder and keeps the current save path for save, save as, load and test runs.
 * It mirrors the level's time limit and star thresholds in input fields, and edits to those fields
 * write straight into GameController.instance.currentLevel. Each UIInputField change recalculates
 * the cube totals and tells each active IReactToUIEditor under the world object parent that the
 * editor changed. The panel starts hidden; Activate shows it and fills the fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using SFB;

public class UILevelBuilderPanel : MonoSingleton<UILevelBuilderPanel> {

	/// <summary>
	/// Path of the level's JSON file. Empty means the level has no file yet, so Save asks for one
	/// and test runs skip reloading.
	/// </summary>
	private string savePath = string.Empty;

	[Header("Object Panel")]
	public GameObject StandardObjectPanel;
	public GameObject HiddenObjectPanel;
	public UIAddBehaviourPanel AddBehaviourPanel;
	public UIBehaviourBar BehaviourBar;
	/// <summary>
	/// Template for the create buttons. It stays inactive, and each clone is activated after its
	/// name is set.
	/// </summary>
	public GameObject ObjectCreateButton;
	public GameObject ObjectCreateContent;
	public Text ModeButtonText;

	[Header("Level Panel")]
	public InputField TimeLimitInputField;
    public InputField OneStarInputField;
    public InputField TwoStarInputField;
    public InputField ThreeStarInputField;
    public Text CurrentTotalCubes;

	// Use this for initialization
	protected override void Awake () {
		base.Awake();

		// The handler is subscribed before the panel deactivates itself, so field changes are
		// still handled while it is hidden. OnDestroy removes it again so the static event keeps
		// no reference to a destroyed panel.
		UIInputField.InputFieldChange += InputFieldChanged;

		ObjectCreateButton.SetActive(false);
		HiddenObjectPanel.SetActive(false);
		// The panel stays hidden until Activate is called.
		this.gameObject.SetActive(false);

		Object[] objPrefabs = Resources.LoadAll(GameDefinitions.OBJECTS_LOCATION, typeof(GameObject));
		List<GameObject> objPrefabList = new List<GameObject>();
		foreach(Object obj in objPrefabs) {
			objPrefabList.Add(obj as GameObject);
		}
		
		// Buttons are stacked downward one button height apart, with a tenth of a height as top
		// padding plus half a height to each button's middle. With a height of 40, button 0 sits
		// at y -24 and button 1 at y -64.
		float buttonHeight = ObjectCreateButton.GetComponent<RectTransform>().sizeDelta.y;
		
		for (int i = 0; i < objPrefabList.Count; i++) {
			GameObject newButtonGO = Instantiate(ObjectCreateButton);
			newButtonGO.transform.SetParent(ObjectCreateContent.transform, false);

			newButtonGO.GetComponent<UIObjectCreateButton>().worldObjectName = objPrefabList[i].name;
			Text text = newButtonGO.GetComponentInChildren<Text>();
			if (text != null) {
				text.text = objPrefabList[i].name;
			}

			newButtonGO.SetActive(true);

			float yPadding = buttonHeight * 0.1f;
			float yOffset = yPadding + buttonHeight * (i + 0.5f);
			newButtonGO.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -yOffset);
		}

		// The content gets one spare button height beyond the stack, which covers the padding.
		// Three prefabs at height 40 give a height of 160.
		ObjectCreateContent.GetComponent<RectTransform>().sizeDelta = new Vector2(ObjectCreateContent.GetComponent<RectTransform>().sizeDelta.x, (objPrefabList.Count + 1) * buttonHeight);
	}

	protected override void OnDestroy() {
		UIInputField.InputFieldChange -= InputFieldChanged;
		base.OnDestroy();
	}
	
	#region USER ACTIONS
	public void Activate() {
		gameObject.SetActive(true);
		// RefreshUI fills the fields from whatever level is current when the panel is shown.
		RefreshUI();
	}
	#endregion

	private void Update() {
		// The shortcuts are Shift with S to save, O to load, N for new, Q to start a test and W to
		// end it. Update only runs while the panel is active.
		if (Input.GetKey(KeyCode.LeftShift)) {
			// Shift with a letter types a capital into a selected field; it is no shortcut then.
			GameObject selected = EventSystem.current.currentSelectedGameObject;
			if (selected != null && selected.GetComponent<InputField>() != null) {
				return;
			}
			if (Input.GetKeyDown(KeyCode.S)) {
				OnClickSaveButton();
			}
			if (Input.GetKeyDown(KeyCode.O)) {
				OnClickLoadButton();
			}
			if (Input.GetKeyDown(KeyCode.N)) {
				OnClickNewButton();
			}
			if (Input.GetKeyDown(KeyCode.Q)) {
				OnClickStartTest();
			}
			if (Input.GetKeyDown(KeyCode.W)) {
				OnClickEndTest();
			}
		}
	}

	#region PUBLIC UI FUNCTIONS
	public void OnClickHideButton() {
		StandardObjectPanel.SetActive(false);
		HiddenObjectPanel.SetActive(true);
	}

	public void OnClickShowButton() {
		StandardObjectPanel.SetActive(true);
		HiddenObjectPanel.SetActive(false);
	}
	
	public void OnClickNewButton() {
		// Clearing the path means the next Save opens the Save As dialog.
		GameController.instance.ClearLevel();
		BehaviourBar.DeSelectAndClear();
		savePath = string.Empty;
	}

	public void OnClickSaveButton() {
		if (string.IsNullOrEmpty(savePath)) {
			OnClickSaveAsButton();
		} else {
			GameController.instance.ExportLevel(savePath);
		}
	}

	public void OnClickSaveAsButton() {
		string path = StandaloneFileBrowser.SaveFilePanel("Save File", GameDefinitions.SAVE_LOAD_DIRECTORY, string.Empty, "json");
		// A cancelled dialog keeps the level's file.
		if (!string.IsNullOrEmpty(path)) {
			savePath = path;
			GameController.instance.ExportLevel(savePath);
		}
	}

	public void OnClickLoadButton() {
		string[] paths = StandaloneFileBrowser.OpenFilePanel("Open File", GameDefinitions.SAVE_LOAD_DIRECTORY, "json", false);
		// Only the first selected path is used, and an empty result changes nothing.
		if (paths.Length > 0) {
			savePath = paths[0];
			if (!string.IsNullOrEmpty(savePath)) {
				GameController.instance.ImportLevel(savePath, false);
				// The selection is cleared and the fields refreshed so they show the loaded level
				// rather than the previous one.
				BehaviourBar.DeSelectAndClear();
				RefreshUI();
			}
		}
	}

    public void OnClickStartTest() {
        UIHUD.instance.gameObject.SetActive(true);
        OnClickHideButton();
        // With a saved file, the level is imported from it before StartLevel. Without one, the
        // level in memory is started as it is.
        if (!string.IsNullOrEmpty(savePath)) {
            GameController.instance.ImportLevel(savePath, false);
        }
        GameController.instance.StartLevel();
    }

    public void OnClickEndTest() {
        UIHUD.instance.gameObject.SetActive(false);
        OnClickShowButton();
        GameController.instance.EndLevel();
        // After EndLevel, the saved file, if any, is imported again so editing resumes from it.
        if (!string.IsNullOrEmpty(savePath)) {
            GameController.instance.ImportLevel(savePath, false);
        }
    }

    public void OnClickToggleModeButton() {
        GameController.instance.ToggleGameMode();
        // The label reads the mode after the toggle, so it names the mode now in effect.
        ModeButtonText.text = GameController.instance.currentGameMode == GameMode.Edit ? "Edit" : "Play";
    }

    public void OnClickQuitButton() {
		SceneManager.LoadScene(GameDefinitions.LAUNCH_SCENE);
	}

    public void OnEditTimeLimitField() {
        // Text that is no whole number, such as an emptied field, keeps the last value.
        int value;
        if (int.TryParse(TimeLimitInputField.text, out value)) GameController.instance.currentLevel.TimeLimit = value;
    }

    public void OnEditOneStarField() {
        int value;
        if (int.TryParse(OneStarInputField.text, out value)) GameController.instance.currentLevel.OneStarCubesRequired = value;
    }

    public void OnEditTwoStarField() {
        int value;
        if (int.TryParse(TwoStarInputField.text, out value)) GameController.instance.currentLevel.TwoStarCubesRequired = value;
    }

    public void OnEditThreeStarField() {
        int value;
        if (int.TryParse(ThreeStarInputField.text, out value)) GameController.instance.currentLevel.ThreeStarCubesRequired = value;
    }
	
	public void ShowAddBehaviourPanel() {
		AddBehaviourPanel.Show();
	}
	
	public void RefreshUI() {
		// BehaviourBar refreshes first. The fields are then written from currentLevel, and
		// InputFieldChanged recomputes the cube label and notifies the editor reactors.
		BehaviourBar.RefreshUI();

        TimeLimitInputField.text = GameController.instance.currentLevel.TimeLimit.ToString();
        OneStarInputField.text = GameController.instance.currentLevel.OneStarCubesRequired.ToString();
        TwoStarInputField.text = GameController.instance.currentLevel.TwoStarCubesRequired.ToString();
        ThreeStarInputField.text = GameController.instance.currentLevel.ThreeStarCubesRequired.ToString();

        InputFieldChanged();
	}

    public void InputFieldChanged() {
        // For spawners totalling 15 cubes with an estimated 12 bonus, the label reads "Cubes: 15
        // (12)".
        CurrentTotalCubes.text = string.Format("Cubes: {0} ({1})", CountMaxCubes(), EstimateBonusCubes());

        // GetComponentsInChildren without arguments finds only active components, so reactors on
        // inactive objects are not told.
        foreach (IReactToUIEditor r in GameController.instance.WorldObjectParent.GetComponentsInChildren<IReactToUIEditor>()) {
            r.EditorChangeMade();
        }
    }

    /// <summary>
    /// Sums numberToSpawn over every SpawnerData on every object. Two spawners of 10 and 5 give 15,
    /// and a missing level or object list gives 0.
    /// </summary>
    private int CountMaxCubes() {
        int count = 0;
        
        // Check if data exists
        if (GameController.instance.currentLevel == null || GameController.instance.currentLevel.dataObjects == null) {
            return count;
        }

        foreach (WorldObjectData objData in GameController.instance.currentLevel.dataObjects) {
            objData.behaviourDatas.ForEach(behD => {
                if (behD is SpawnerData) {
                    count += (behD as SpawnerData).numberToSpawn;
                }
            });
        }

        return count;
    }

    /// <summary>
    /// Each spawner adds its pyramid share once and its sphere share twice, each truncated on its
    /// own. For example, 10 cubes at 25% pyramid and 50% sphere give (int)2.5 = 2 plus (int)10 =
    /// 10, so 12.
    /// </summary>
    private int EstimateBonusCubes() {
        int count = 0;

        // Check if data exists
        if (GameController.instance.currentLevel == null || GameController.instance.currentLevel.dataObjects == null) {
            return count;
        }

        foreach (WorldObjectData objData in GameController.instance.currentLevel.dataObjects) {
            objData.behaviourDatas.ForEach(behD => {
                if (behD is SpawnerData) {
                    SpawnerData spawnData = behD as SpawnerData;

                    int total = 0;

                    total += (int)(spawnData.numberToSpawn * (spawnData.pyramidPercent / 100f));

                    total += (int)(spawnData.numberToSpawn * 2 * (spawnData.spherePercent / 100f));

                    count += total;
                }
            });
        }

        return count;
    }
	#endregion
}
