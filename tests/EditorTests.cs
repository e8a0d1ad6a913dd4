/*
 * Drives the level editor through the same command lines a player types, passed to Run from
 * GameTest, then checks the scene objects, level data and panel text that result. Each test starts
 * from a fresh edit-mode scene and an empty working folder, so objects made in one test never
 * appear in another. CreateWith and Edit wrap two recurring steps: creating a selected object with
 * a behaviour, and typing into one of that behaviour's fields. Results are read back with Find,
 * All and the builder panel singleton.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EditorTests : GameTest
{
	/// <summary>
	/// Passing GameMode.Edit makes the base constructor build the editor scene instead of the
	/// default play scene.
	/// </summary>
	public EditorTests() : base(GameMode.Edit) { }

	static UILevelBuilderPanel Builder { get { return UILevelBuilderPanel.instance; } }
	/// <summary>
	/// Level files stored beside the test binary; tests load hazard.json and basic.json from here
	/// by absolute path.
	/// </summary>
	static readonly string Levels = Path.Combine(AppContext.BaseDirectory, "Resources", "Levels");

	/// <summary>Types into the behaviour panel's field of that name (the last one shown) and sends its change.</summary>
	static void Edit(string field, string text)
	{
		// Last takes the final match in the order All returns. With two mover points both showing
		// xPosition, the test expects this to reach the point just added. Last throws when no
		// field has that title.
		UIInputField input = All<UIInputField>().Last(f => f.titleText.text == field);
		input.inputField.text = text;
		// The text is written before OnValueChanged is called, so the handler reads the new value.
		input.OnValueChanged();
	}

	/// <summary>Creates a Cross from the object list, selects it, adds the behaviour from the add panel and selects it again.</summary>
	WorldObjectController CreateWith(string behaviour)
	{
		// Button #1 is the Cross. The object is selected through its Selector before the
		// add-behaviour panel is opened.
		Run("wait 0.1\nclick UIObjectCreateButton#1.OnClickCreate\npress Selector\nclick UILevelBuilderPanel.ShowAddBehaviourPanel\nwait 0.1");
		// The behaviour name goes in as the click's argument. Callers then rely on the behaviour
		// panel and gizmos being present after the second press of Selector.
		Run("click UIAddBehaviourPanel.OnClickAddBehavior " + behaviour + "\npress Selector\nwait 0.1");
		// Find returning the new object depends on the fresh scene holding only the Cross just
		// made.
		return Find<WorldObjectController>();
	}

	[Fact]
	public void ObjectListCreatesAnObjectThatIsSelectedDraggedAndEdited()
	{
		Run("wait 0.1");
		// This order fixes the numbering used below: #1 is Cross and #2 is Cube.
		Assert.Equal(new[] { "Cross", "Cube", "PrismHexagon", "PrismTriangle", "Wedge" }, All<UIObjectCreateButton>().Select(b => b.worldObjectName));
		// The asserts expect the drag arguments 2 and 3 to become world position (2, 3, 0), and
		// the panel's yPosition to read 3.
		Run("click UIObjectCreateButton#2.OnClickCreate\npress Selector\ndrag Selector 2 3");
		WorldObjectController made = Find<WorldObjectController>();
		UIWorldObjectPanel panel = Find<UIWorldObjectPanel>();
		Assert.Equal("Cube", panel.titleText.text);
		// A new object starts interactable, as its material name shows; turning interactable off
		// below switches the material to Fixed.
		Assert.Equal("Interactable", made.GetComponentInChildren<Renderer>().material.name);
		Assert.Equal(new Vector3(2f, 3f, 0f), made.transform.position);
		Assert.Equal("3", panel.yPosition.text);
		Assert.Equal(3f, made.data.yPosition);
		Run("type UIWorldObjectPanel.zRotation 30\nclick UIWorldObjectPanel.OnEditZRotation\ntype UIWorldObjectPanel.xScale 2\nclick UIWorldObjectPanel.OnEditXScale");
		Run("type UIWorldObjectPanel.playerInteractable false\nclick UIWorldObjectPanel.OnChangeInteractable");
		Assert.Equal(30f, made.transform.localEulerAngles.z);
		Assert.Equal(2f, made.transform.localScale.x);
		Assert.False(made.data.playerInteractable);
		Assert.Equal("Fixed", made.GetComponentInChildren<Renderer>().material.name);
		// The second Cube gets its own Selector, #2, so the drag and scale edits go to it and the
		// first cube keeps yPosition 3.
		Run("click UIObjectCreateButton#2.OnClickCreate\npress Selector#2\ndrag Selector#2 0 -4\ntype UIWorldObjectPanel.xScale 3\nclick UIWorldObjectPanel.OnEditXScale");
		WorldObjectController second = All<WorldObjectController>()[1];
		// Only x became 3, which shows that the xScale edit leaves the other axes at 1.
		Assert.Equal(new Vector3(3f, 1f, 1f), second.transform.localScale);
		// The tuple compares both objects' data and the panel at once; the panel now shows the
		// second object's -4.
		Assert.Equal((3f, -4f, "-4"), (made.data.yPosition, second.data.yPosition, Find<UIWorldObjectPanel>().yPosition.text));
	}

	[Fact]
	public void BehaviourIsAddedItsListEditedWithGizmosAndRemoved()
	{
		// A new Mover starts with one point and one point gizmo. OnClickAdd then adds a second
		// point, which Edit moves to x = 4.
		WorldObjectController made = CreateWith("Mover");
		MoverData data = (MoverData)Assert.Single(made.data.behaviourDatas);
		Assert.Single(All<GizmoMoverPoint>());
		Run("click UIBehaviourDataContainerPanel.OnClickAdd");
		Edit("xPosition", "4");
		Run("wait 0.1");
		Assert.Equal(4f, data.moverPoints[1].xPosition);
		Assert.Contains(All<GizmoMoverPoint>(), g => g.transform.position.x == 4f);
		// Remove brings the list back to one point and one gizmo. Deleting the behaviour then
		// drops the component, its data entry and every gizmo.
		Run("click UIBehaviourDataContainerPanel.OnClickRemove\nwait 0.1");
		Assert.Single(data.moverPoints);
		Assert.Single(All<GizmoMoverPoint>());
		Run("click UIBehaviourPanel.OnClickDelete\nwait 0.1");
		Assert.Null(made.GetComponent<Mover>());
		Assert.Empty(made.data.behaviourDatas);
		Assert.Empty(All<GizmoMoverPoint>());
	}

	[Fact]
	public void PortalEndGizmosShowWhenSelectedAndADragMovesAnEnd()
	{
		PortalData data = (PortalData)CreateWith("Portal").GetComponent<Portal>().data;
		GizmoPortalPoint[] ends = All<GizmoPortalPoint>();
		// The two portal-end gizmos start at y = 1 and y = -1, in the order All returns them.
		Assert.Equal(new[] { 1f, -1f }, ends.Select(g => g.transform.position.y));
		// The drag target is named by its clone name; the dragged end's in-offset is expected to
		// become (3, -2).
		Run("drag GizmoPortalPoint(Clone) 3 -2\nwait 0.1");
		Assert.Equal(new[] { 3f, -2f }, new[] { data.inXOffset, data.inYOffset });
	}

	[Fact]
	public void LevelFieldsSetTimeAndStarsAndTotalsFollowTheSpawners()
	{
		// The load prompt reads the path from the next command line, so the file name follows the
		// click on a line of its own.
		Run("wait 0.1\nclick UILevelBuilderPanel.OnClickLoadButton\n" + Path.Combine(Levels, "hazard.json"));
		Assert.Equal("30", Builder.TimeLimitInputField.text);
		Assert.Equal("8", Builder.ThreeStarInputField.text);
		// Both numbers follow the spawner: after numberToSpawn becomes 10 the text changes from 6
		// (2) to 10 (4).
		Assert.Equal("Cubes: 6 (2)", Builder.CurrentTotalCubes.text);
		// Shift+N is sent between typing 45 and OnEditTimeLimitField, yet the typed 45 must still
		// reach TimeLimit.
		Run("type UILevelBuilderPanel.TimeLimitInputField 45\nkey LeftShift N\nclick UILevelBuilderPanel.OnEditTimeLimitField\ntype UILevelBuilderPanel.OneStarInputField 3\nclick UILevelBuilderPanel.OnEditOneStarField");
		Assert.Equal(45, GameController.instance.currentLevel.TimeLimit);
		Assert.Equal(3, GameController.instance.currentLevel.OneStarCubesRequired);
		Assert.NotNull(Find<Spawner>());
		Run("press Selector");
		Edit("numberToSpawn", "10");
		Assert.Equal("Cubes: 10 (4)", Builder.CurrentTotalCubes.text);
	}

	[Fact]
	public void NewSaveSaveAsAndLoadWithTheirShiftKeys()
	{
		// Shift+S on an unsaved level prints a Save File prompt and takes a.json from the next
		// line. The file lands in the temporary working directory that GameTest sets.
		string said = Run("wait 0.1\nclick UIObjectCreateButton#2.OnClickCreate\nkey LeftShift S\na.json");
		Assert.Contains("Save File", said);
		Assert.Contains("\"Cube\"", File.ReadAllText("a.json"));
		Run("key LeftShift N\nwait 0.1");
		Assert.Null(Find<WorldObjectController>());
		// After loading a.json, the second Shift+S has no path line after it, yet the Cross added
		// now must appear in the file.
		Run("key LeftShift O\na.json\nclick UIObjectCreateButton#1.OnClickCreate\nkey LeftShift S");
		Assert.Contains("\"Cross\"", File.ReadAllText("a.json"));
		// Save As writes b.json and New clears the scene; loading b.json must bring back both the
		// Cube and the Cross.
		Run("click UILevelBuilderPanel.OnClickSaveAsButton\nb.json\nkey LeftShift N\nclick UILevelBuilderPanel.OnClickLoadButton\nb.json\nwait 0.1");
		Assert.Equal(2, All<WorldObjectController>().Length);
		// An empty line answers the load prompt. The test expects no Error, and the two objects
		// stay in place.
		said = Run("click UILevelBuilderPanel.OnClickLoadButton\n\nwait 0.1");
		Assert.DoesNotContain("Error", said);
		Assert.Equal(2, All<WorldObjectController>().Length);
	}

	[Fact]
	public void TestPlayReloadsTheSavedLevelRunsItAndEndsBackInEditing()
	{
		// The object dragged to (5, 5) before Shift+Q must not sit at x = 5 once play starts, so
		// test play is expected to run the saved level, not the edited scene.
		Run("wait 0.1\nclick UILevelBuilderPanel.OnClickLoadButton\n" + Path.Combine(Levels, "basic.json") + "\ndrag Selector 5 5\nkey LeftShift Q\nwait 1.5");
		Assert.Equal(GameState.Started, GameController.instance.currentGameState);
		Assert.True(UIHUD.instance.gameObject.activeSelf);
		Assert.False(Builder.StandardObjectPanel.activeSelf);
		Assert.Equal(1, GameController.instance.cubesSpawned);
		Assert.DoesNotContain(All<WorldObjectController>(), w => w.transform.position.x == 5f);
		Run("key LeftShift W\nwait 1");
		Assert.Equal(GameState.Stopped, GameController.instance.currentGameState);
		// Shift+W stops play and returns to editing, with the standard object panel shown again.
		Assert.True(Builder.StandardObjectPanel.activeSelf);
		Assert.True(GameController.instance.InEditAndEditing);
	}

	[Fact]
	public void ModeToggleWorksOnAnEmptyLevelAndPlayHidesHiddenAndFixedObjects()
	{
		// After the first toggle, the create button makes nothing and the mode button reads Play.
		Run("wait 0.1\nclick UILevelBuilderPanel.OnClickToggleModeButton\nclick UIObjectCreateButton#1.OnClickCreate");
		Assert.Equal("Play", Builder.ModeButtonText.text);
		Assert.Null(Find<WorldObjectController>());
		Run("click UILevelBuilderPanel.OnClickToggleModeButton\nclick UIObjectCreateButton#1.OnClickCreate\npress Selector");
		Run("type UIWorldObjectPanel.playerVisible false\nclick UIWorldObjectPanel.OnChangeVisible\ntype UIWorldObjectPanel.playerInteractable false\nclick UIWorldObjectPanel.OnChangeInteractable");
		WorldObjectController made = Find<WorldObjectController>();
		// Hidden, non-interactable objects still render while editing; only the switch to play
		// hides them and removes the Selector.
		Assert.True(made.GetComponentInChildren<Renderer>().enabled);
		Run("click UILevelBuilderPanel.OnClickToggleModeButton");
		Assert.False(made.GetComponentInChildren<Renderer>().enabled);
		Assert.Null(GameObject.Find("Selector"));
	}

	[Fact]
	public void QuitGoesToTheLaunchScene()
	{
		string shown = Run("wait 0.1\nclick UILevelBuilderPanel.OnClickQuitButton\nwait 1\nshow");
		Assert.Equal(GameMode.Play, GameController.instance.currentGameMode);
		Assert.Contains("SelectLevelButton", shown);
	}

	[Fact]
	public void RemovedBurnerLeavesNoBurningBody()
	{
		CreateWith("Burner");
		Run("click UIBehaviourPanel.OnClickDelete\nwait 0.1");
		Assert.Null(Find<BurnerCollision>());
		// A pooled cube set to standard mode gives the collide command something to hit; cubesLost
		// must stay 0 once the burner is gone.
		ObjectPool.instance.Borrow("Cubes/Cube", GameController.instance.CubeParent.transform).GetComponent<CubeController>().SetToStandardMode(CubeType.Cube);
		Run("collide SoundOnCollision 1");
		Assert.Equal(0, GameController.instance.cubesLost);
	}
}
