/*
 * Runs level files from Resources/Levels through the game's own calls and checks piece behaviours
 * by positions, scales, counters and which sound objects are active. Each test imports a level
 * with Load, usually starts it with Play, then moves time forward only through Run's "wait" lines,
 * and fires contacts and drags with its "collide" and "drag" lines. Ranges stand where frame
 * timing shifts the value; exact checks are used where a piece ends at a fixed spot or scale.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BehaviourTests : GameTest
{
	/// <summary>Imports a level of Resources/Levels once the launch menu is up.</summary>
	void Load(string level)
	{
		GameGlobals.SelectedLevelID = null;
		Run("wait 0.1");
		Game.ImportLevel("Levels/" + level, true);
	}

	/// <summary>Starts the level as the game does, into its first half second of play.</summary>
	void Play()
	{
		Game.StartSpawning();
		Run("wait 4.5");
	}

	static bool Sounding(string key)
	{
		// A sound counts as playing while a direct child of the SoundController object with that
		// name is active itself; the enumeration walks a snapshot of the children, and a parent's
		// state is not looked at.
		return SoundController.instance.transform.Cast<Transform>().Any(t => t.name == key && t.gameObject.activeSelf);
	}

	[Fact]
	public void LevelFileLoadsItsBehavioursAndMoverAndRotatorRunOnceStarted()
	{
		Load("mover");
		Mover mover = Find<Mover>();
		MoverData moverData = (MoverData)mover.data;
		Assert.Equal(new[] { -3f, 3f }, moverData.moverPoints.Select(p => p.xPosition));
		Assert.True(moverData.pingPong);
		Assert.NotNull(mover.GetComponent<Rigidbody>());
		Assert.Equal(new Vector3(1.5f, 0.5f, 1f), mover.transform.localScale);
		Assert.Equal(5, ((SpawnerData)Find<Spawner>().data).numberToSpawn);
		Assert.NotNull(Find<Saver>().GetComponentInChildren<SaverCollision>());
		Transform rotated = Find<Rotator>().transform;
		Play();
		// The ranges fit a mover going about 2 units a second between -3 and 3: after half a
		// second it is near -2, and 3 seconds later it has reached 3 and come back to about 2.
		Assert.InRange(mover.transform.position.x, -2.2f, -1.8f);
		Assert.InRange(rotated.localEulerAngles.z, 20f, 25f);
		Run("wait 3");
		Assert.InRange(mover.transform.position.x, 1.8f, 2.2f);
	}

	[Fact]
	public void ScalerShrinksReseterRestartsItAndDestroyerHidesItsPiece()
	{
		Load("scaler");
		Play();
		Transform scaled = Find<Scaler>().transform;
		GameObject doomed = Find<Destroyer>().gameObject;
		Assert.InRange(scaled.localScale.x, 0.85f, 0.9f);
		// After 10 more seconds the scale is back in the same range, so the scaler has run a full
		// cycle; the Destroyer's piece is still shown then and hidden 5 seconds later.
		Run("wait 10");
		Assert.InRange(scaled.localScale.x, 0.85f, 0.9f);
		Assert.True(doomed.activeSelf);
		Run("wait 5");
		Assert.False(doomed.activeSelf);
	}

	[Fact]
	public void ScalerThatRepeatsWithoutPingPongRestartsFromItsOwnScale()
	{
		Load("scaler");
		((ScalerData)Find<Scaler>().data).pingPong = false;
		Play();
		Transform scaled = Find<Scaler>().transform;
		Run("wait 1.6");
		Assert.InRange(scaled.localScale.x, 0.9f, 1f);
	}

	[Fact]
	public void SpawnerDropsCubesThatPadsSaveBurnAndChillWithTheirSounds()
	{
		Load("hazard");
		Play();
		Run("wait 3");
		Assert.Equal(3, Game.cubesSpawned);
		Assert.Equal(new Vector3(0f, 3f, 0f), Find<CubeController>().transform.position);
		Run("collide SaverCollision 1");
		Assert.True(Sounding("Save"));
		Run("collide BurnerCollision 1");
		Assert.True(Sounding("Burn"));
		Assert.Equal(1, Game.cubesSaved);
		Assert.Equal(1, Game.cubesLost);
		GameObject ice = Find<FreezerCollision>().gameObject;
		Assert.Equal("Freeze", ice.GetComponent<Renderer>().material.name);
		Assert.Equal("Slippery", ice.GetComponent<Collider>().material.name);
		Run("collide FreezerCollision 1");
		Assert.True(Sounding("Ice"));
		Run("collide SoundOnCollision 1");
		Assert.True(Sounding("Bounce"));
	}

	[Fact]
	public void PortalPullsAndSendsACubeToItsExitAndWindPushesIt()
	{
		Load("portal");
		Play();
		Run("wait 1");
		CubeController cube = Find<CubeController>();
		// The short wait after the contact lets the teleport finish before the cube's exit
		// position is read.
		Run("collide PortalIn 1\nwait 0.1");
		Assert.Equal(new Vector3(4f, 2f, 0f), cube.transform.position);
		Assert.True(Sounding("Teleport") && cube.rig.useGravity);
		Run("collide WindPhysics 1");
		// The comparer accepts any velocity within 0.01 of the expected one.
		Assert.Equal(new Vector3(0.17f, 0.29f, 0f), cube.rig.velocity, (a, b) => Vector3.Distance(a, b) < 0.01f);
	}

	[Fact]
	public void TestModePlaysTest2FromTheCurrentFolderToItsEnd()
	{
		// Test mode reads test2.txt from the current folder, so the basic level's text is written
		// there and the loop is cleared before the scene is built.
		File.WriteAllText("test2.txt", Resources.Load<TextAsset>("Levels/basic").text);
		EngineLoop.Clear();
		Scene.Build(GameMode.Test);
		string said = Run("wait 10\ncollide SaverCollision\nwait 1");
		Assert.Contains("Loaded from test2.txt", said);
		Assert.Equal(5, Game.cubesSaved);
		Assert.Equal(GameState.Stopped, Game.currentGameState);
	}

	[Fact]
	public void InPlayAPieceDragsOnlyIfInteractableAndWhileMoveIsActive()
	{
		Load("basic");
		Play();
		Transform piece = Find<WorldObjectSelector>().transform.parent;
		Assert.Equal("PrismTriangle", piece.GetComponent<WorldObjectController>().data.worldObjectName);
		// Before the Move spell is cast the drag leaves the piece in place; 8.5 seconds after the
		// cast it is ignored again.
		Run("drag Selector 2 1");
		Assert.Equal(Vector3.zero, piece.position);
		Game.PlayerCastsSpell(SpellLoader.instance.GetSpellBySpellType(SpellType.Move));
		Run("drag Selector 2 1");
		Assert.Equal(new Vector3(2f, 1f, 0f), piece.position);
		Assert.Equal(2f, piece.GetComponent<WorldObjectController>().data.xPosition);
		Run("wait 8.5\ndrag Selector -2 1");
		Assert.Equal(new Vector3(2f, 1f, 0f), piece.position);
	}

	[Fact]
	public void EnlargeGrowsAPieceFromNothingToItsScaleThenCallsBack()
	{
		Load("basic");
		Transform pad = Find<Saver>().transform;
		bool done = false;
		pad.gameObject.AddComponent<WorldObjectScaler>().Enlarge(0.5f, 0.5f, () => done = true);
		// The scale is still zero at 0.4 seconds and is the full (3, 0.5, 1) by 1.1 seconds, when
		// the callback has also run.
		Run("wait 0.4");
		Assert.Equal(Vector3.zero, pad.localScale);
		Run("wait 0.7");
		Assert.Equal(new Vector3(3f, 0.5f, 1f), pad.localScale);
		Assert.True(done);
		Assert.Equal(new Vector3(1.5f, 2.25f, 1.5f), pad.GetComponentInChildren<SelectionScaleAdjuster>(true).transform.localScale);
	}
}
