/*
 * Drives game rules end to end against a running scene. Each test calls real singletons such as
 * GameController, Data, the loaders, SoundController and ObjectPool, then asserts on their state.
 * Time moves only through Run with script text such as "wait 0.1", and one script also sends
 * "collide SaverCollision 1". Import is the shared way to load a level. Several tests write Data
 * before importing or ending a level, so the order of calls inside a test matters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class RuleTests : GameTest
{
	/// <summary>
	/// The level loaded is whatever currentLevelContainer holds after SelectedLevelID is set. The
	/// id is never passed to ImportLevel itself.
	/// </summary>
	GameController Import(string id)
	{
		Run("wait 0.1");
		GameGlobals.SelectedLevelID = id;
		GameController gc = GameController.instance;
		gc.ImportLevel(gc.currentLevelContainer.Resource, true);
		return gc;
	}

	[Theory]
	[InlineData(0, 20, 10, 12)]
	[InlineData(5, 5, 3, 3)]
	public void EndLevelGemsComeOnlyFromBeatingTheBestAndNeverUnderTheStars(int best, int saved, int min, int max)
	{
		// Stars are written as 0, so the rows differ only in the stored cube best. With a best of
		// 0 and 20 saved, the award lands in 10 to 12. Saving exactly the best of 5 still yields
		// exactly 3.
		Data.UpdateLevelData("1_1", best, 0);
		GameController gc = Import("1_1");
		gc.cubesSaved = gc.cubesScore = saved;
		gc.EndLevel();
		Assert.InRange(gc.gemsWon, min, max);
		// The award must match the whole gem total, so EndLevel's gems are the only ones held at
		// this point.
		Assert.Equal(gc.gemsWon, Data.GemsCollected);
	}

	[Theory]
	[InlineData(0, 0, 0, 3)]
	[InlineData(20, 50, 20, 2)]
	[InlineData(30, 0, 10, 1)]
	[InlineData(2, 0, 1, 1)]
	[InlineData(2, 0, 0, 0)]
	public void StarLevelsFollowTheLevelsCubesWithTheirFloors(int spawn, int pyramids, int saves, int stars)
	{
		// A single object carrying a single spawner, so its count and pyramid percent are the only
		// cube data the star rule can see.
		Level level = new Level { dataObjects = new() { new WorldObjectData { behaviourDatas = new() { new SpawnerData { numberToSpawn = spawn, pyramidPercent = pyramids } } } } };
		GameController.instance.currentLevel = level;
		// Rows trace the floors. Spawning nothing gives 3 stars at 0 saves. Saving all 20 when
		// half are pyramids gives 2. Saving 10 of 30 or 1 of 2 gives 1, and 0 of 2 gives 0.
		Assert.Equal(stars, level.GetStarLevel(saves));
	}

	[Theory]
	[InlineData(1, 1, "1_2")]
	[InlineData(1, 12, "2_1")]
	[InlineData(2, 2, null)]
	public void NextLevelIsTheNextStageThenTheNextWorldsFirstThenNone(int world, int stage, string next)
	{
		// Stage 12 of world 1 rolls over to 2_1. Stage 2_2 has no successor, and ?. turns that
		// null level into a null ID.
		Assert.Equal(next, LevelContainerLoader.instance.GetNextLevel(world, stage)?.ID);
	}

	[Fact]
	public void ZonesUnlockOnceTheStarsWonReachTheirRequirement()
	{
		// At 29 nothing unlocks, yet at 27 the zone unlocks once 1_1 stores 3 stars. The argument
		// alone does not decide. A zone already unlocked is not returned again, even at 30.
		Assert.Empty(Data.CheckAndUnlockZones(29));
		Assert.False(Data.IsWorldUnlocked("2_Purple_Zone"));
		Data.UpdateLevelData("1_1", 5, 3);
		Assert.Equal("Purple Zone", Assert.Single(Data.CheckAndUnlockZones(27)).Name);
		Assert.True(Data.IsWorldUnlocked("2_Purple_Zone"));
		Assert.Empty(Data.CheckAndUnlockZones(30));
	}

	[Fact]
	public void PlayerDataKeepsGemsCastsAndBestsWithinTheirRules()
	{
		string freeze = SpellLoader.instance.GetSpellBySpellType(SpellType.Freeze).ID;
		// Awards cap at 9999 and spending past zero clamps to 0. With no gems and a locked spell,
		// a purchase adds no cast.
		Data.AwardGems(20000);
		Assert.Equal(9999, Data.GemsCollected);
		Data.SpendGems(10005);
		Assert.Equal(0, Data.GemsCollected);
		Data.PurchaseSpellCast(freeze);
		Assert.Equal(0, Data.GetNumberSpellCastsAvailable(freeze));
		Data.AwardGems(100);
		Data.CheatAwardSpellCast(freeze);
		Data.UnlockSpell(freeze);
		// The cheat cast plus the unlock together give 2 casts.
		Assert.Equal(2, Data.GetNumberSpellCastsAvailable(freeze));
		for (int i = 0; i < 5; i++)
			Data.PurchaseSpellCast(freeze);
		Assert.Equal(6, Data.GetNumberSpellCastsAvailable(freeze));
		// Five purchases cost 40 gems, 8 each (100 to 60), and bring casts to 6, the maximum.
		Assert.Equal(60, Data.GemsCollected);
		Assert.True(Data.AtMaxSpellCasts(freeze));
		for (int i = 0; i < 7; i++)
			Data.SpendSpellCast(freeze);
		// Seven spends against 6 casts stop at 0 rather than going negative.
		Assert.Equal(0, Data.GetNumberSpellCastsAvailable(freeze));
		Data.UpdateLevelData("1_1", 5, 2);
		Data.UpdateLevelData("1_1", 4, 3);
		Data.UpdateLevelData("1_1", 3, 1);
		// Each best is kept on its own. Cubes stay at 5 from the first call and stars rise to 3
		// from the second; the lower third call changes neither.
		Assert.Equal((5, 3), (Data.GetCubesSaved("1_1"), Data.GetStarsWon("1_1")));
	}

	[Fact]
	public void TipsAndSpellUnlocksArePendingUntilSeenOrUnlocked()
	{
		TipLoader tips = TipLoader.instance;
		Assert.Equal(2, tips.GetTipsFor(1, 2).Count);
		Assert.False(tips.HasPendingTips(2, 9));
		tips.GetTipsFor(1, 1).ForEach(t => Data.SetTipSeen(t.ID));
		// Seeing the tips of 1_1 clears the pending state for 1_2 but not for 1_3.
		Assert.False(tips.HasPendingTips(1, 2));
		Assert.True(tips.HasPendingTips(1, 3));
		SpellLoader spells = SpellLoader.instance;
		// Pending unlocks come back in a fixed order. Unlocking Freeze removes only that entry.
		Assert.Equal(new[] { "Freeze", "Haste" }, spells.GetPendingSpellUnlocks(1, 2).Select(s => s.Name));
		Assert.False(spells.HasPendingSpellUnlocks(2, 9));
		Data.UnlockSpell(spells.GetSpellBySpellType(SpellType.Freeze).ID);
		Assert.Equal("Haste", Assert.Single(spells.GetPendingSpellUnlocks(1, 2)).Name);
	}

	[Fact]
	public void CappedSoundsAndBonusCubesKeepToTheirLimits()
	{
		SoundController sound = SoundController.instance;
		for (int i = 0; i < 5; i++)
		{
			sound.PlaySFX("Spawn");
			sound.PlaySFX("Save");
		}
		// After five plays of each sound, only 2 "Spawn" children remain while all 5 "Save"
		// children do.
		Assert.Equal(2, sound.transform.Cast<Transform>().Count(t => t.name == "Spawn"));
		Assert.Equal(5, sound.transform.Cast<Transform>().Count(t => t.name == "Save"));
		GameController gc = Import("1_1");
		((SpawnerData)Find<Spawner>().data).numberToSpawn = 1;
		// The cast is made with the state set to Started. With a spawner count of 1, the cubes
		// spell queues 1 bonus cube.
		gc.currentGameState = GameState.Started;
		gc.PlayerCastsSpell(SpellLoader.instance.GetSpellBySpellType(SpellType.Cubes));
		Assert.Equal(1, gc.cubesBonusToSpawn);
	}

	[Fact]
	public void TweensStartedAgainMidwayCallBackOnceAndAPausedCountStillWaitsItsTime()
	{
		GameObject go = new GameObject("Tweens");
		go.AddComponent<RectTransform>();
		go.AddComponent<ParticleSystem>();
		Text text = go.AddComponent<Text>();
		UIMover mover = go.AddComponent<UIMover>();
		ParticleSystemFader fader = go.AddComponent<ParticleSystemFader>();
		ParticleSystemScaler scaler = go.AddComponent<ParticleSystemScaler>();
		// A single counter across all tweens. Six callbacks are registered before the wait, and
		// only 3 may fire: one per component even though each was restarted midway.
		int done = 0;
		mover.moveTime = 0.3f;
		mover.MoveIn(() => done++);
		fader.FadeOut(0.3f, () => done++);
		scaler.Enlarge(0.3f, () => done++);
		Run("wait 0.1");
		mover.MoveOut(() => done++);
		fader.FadeIn(0.3f, () => done++);
		scaler.Shrink(0.3f, () => done++);
		Run("wait 1");
		Assert.Equal(3, done);
		// With timeScale at 0 the count still completes inside the 0.5 wait and shows "5". The
		// scale is restored before asserting so later code runs normally.
		Time.timeScale = 0f;
		go.AddComponent<UISetIntOverTime>().SetValueOverTime(0, 5, 0.1f, 0.2f, false, () => done++);
		Run("wait 0.5");
		Time.timeScale = 1f;
		Assert.Equal((4, "5"), (done, text.text));
	}

	[Fact]
	public void PoolGrowsWhenEmptyReusesReturnsAndReleasesAfterADelay()
	{
		const string key = "Components/FlamesParticleEffect";
		ObjectPool pool = ObjectPool.instance;
		Transform at = GameController.instance.transform;
		// Nothing is idle yet, so the two borrows must produce two distinct objects.
		GameObject a = pool.Borrow(key, at), b = pool.Borrow(key, at);
		Assert.NotSame(a, b);
		a.GetComponent<MonoPoolable>().Release();
		// Release deactivates the object and moves it under the pool's idle holder.
		Transform idle = a.transform.parent;
		Assert.False(a.activeSelf);
		// Borrowing again hands back the released object and leaves the idle holder empty.
		Assert.Same(a, pool.Borrow(key, at));
		Assert.Equal(0, idle.childCount);
		b.GetComponent<MonoPoolable>().ReleaseAfter(1f);
		// ReleaseAfter(1) keeps the object active at 0.9 seconds. By 1.1 seconds it is inactive
		// and back under the same idle holder.
		Run("wait 0.9");
		Assert.True(b.activeSelf);
		Run("wait 0.2");
		Assert.False(b.activeSelf);
		Assert.Same(idle, b.transform.parent);
	}

	[Theory]
	[InlineData("numberToSpawn", "12", 12, "12")]
	[InlineData("numberToSpawn", "x", 5, "x")]
	[InlineData("regularSpawnGap", ".5", 0.5f, "0.5")]
	[InlineData("regularSpawnGap", "-", 1f, "-")]
	public void InputFieldsParseNumbersAndKeepTheLastGoodValueOnBadText(string field, string text, object value, string shown)
	{
		Import("1_1");
		SpawnerData data = (SpawnerData)Find<Spawner>().data;
		Transform canvas = GameObject.Find("Canvas").transform;
		canvas.GetComponentInChildren<UIBehaviourDataPanel>(true).Init(data);
		// Several fields can carry the same title, and the last match is the one edited.
		UIInputField input = canvas.GetComponentsInChildren<UIInputField>(true).Last(f => f.titleText.text == field);
		input.inputField.text = text;
		input.OnValueChanged();
		Assert.Equal(value, typeof(SpawnerData).GetField(field).GetValue(data));
		// ".5" is shown back as "0.5". Bad text stays as typed while the field keeps its last good
		// value (5 and 1 in these rows).
		Assert.Equal(shown, input.inputField.text);
		Assert.Equal("Cubes: " + data.numberToSpawn + " (0)", canvas.GetComponentInChildren<UILevelBuilderPanel>(true).CurrentTotalCubes.text);
	}

	[Fact]
	public void LevelAndZoneListsLoadWithEveryLevelsContent()
	{
		var levels = LevelContainerLoader.instance.Levels.Values;
		Assert.Equal(14, levels.Count);
		// All 14 levels must hold at least one SpawnerData among their objects.
		Assert.All(levels, l => Assert.Contains(l.Level.dataObjects.SelectMany(o => o.behaviourDatas), b => b is SpawnerData));
		Assert.Equal(new[] { 12, 2 }, ZoneLoader.instance.GetAllZones().Select(z => z.LevelContainers.Count));
	}

	[Fact]
	public void EffectsFollowSavesDensityAndAspect()
	{
		EngineLoop.Clear();
		Screen.dpi = 480f;
		Screen.currentResolution = new Resolution { width = 2048, height = 1536 };
		Scene.Build(GameMode.Play);
		Run("wait 0.1");
		// The threshold of 30 and camera z of -12 below are read after these later screen values
		// are set.
		Screen.dpi = 160f;
		Screen.currentResolution = new Resolution { width = 1280, height = 800 };
		Assert.Equal(30, EventSystem.current.pixelDragThreshold);
		Assert.Equal(-12f, Camera.main.transform.position.z, 3);
		TipLoader.instance.GetTipsFor(1, 1).ForEach(t => Data.SetTipSeen(t.ID));
		Import("1_1").StartSpawning();
		// The script waits 6 seconds of spawning, reports one SaverCollision, then allows 0.1 more
		// before the bloom intensity is read.
		Run("wait 6\ncollide SaverCollision 1\nwait 0.1");
		Assert.True(Find<FastMobileBloom>().intensity > 1f);
	}
}
