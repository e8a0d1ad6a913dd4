/*
 * Plays whole levels through the same command lines, from stage select through countdown, spells
 * and results to the store. Checks cover game state, HUD and result text, the analytics lines
 * printed to the console, and the saved player data. Play and Finish form the shared path: Play
 * opens a stage, answers any tips and waits out the countdown; Finish then reports saved and lost
 * cubes and returns the result screen's text. Most asserts read the text returned by Run,
 * including the output of show.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
	/// <summary>Starts stage id from the stage select, reads its new tips, and waits out the countdown.</summary>
	string Play(string id = "1_1")
	{
		Run("wait 1\nclick UILaunchPanel.OnClickPlayGame\nwait 1\nclick UIWorldSelectButton#1.OnClick\nwait 1");
		// Starting through StageButtonClicked lets any stage id be chosen without clicking its
		// numbered button.
		UIStageSelectPanel.instance.StageButtonClicked(LevelContainerLoader.instance.GetLevelContainer(id));
		string log = Run("wait 2");
		while (UITipsPanel.instance.nextButton.activeInHierarchy) log += Run("click UITipsPanel.OnClickNext");
		// A pause left at this point means a tip panel is still waiting, so Confirm closes it; a
		// stage with no new tips skips this step.
		if (Game.Paused) log += Run("click UITipsPanel.OnClickConfirm");
		// The 4-second wait outlasts the countdown, so callers begin in the Started state.
		return log + Run("wait 4");
	}

	/// <summary>Saves n cubes once all have dropped, loses the rest, and shows the results.</summary>
	string Finish(int saved)
	{
		// Waits 6 s for all cubes to drop, saves the given number, sends the rest out of bounds,
		// then waits 12 s before show captures the result screen.
		return Run("wait 6\ncollide SaverCollision " + saved + "\ncollide BoundsCollision\nwait 12\nshow");
	}

	[Fact]
	public void ALevelGrowsInPausesForTipsCountsDownDropsCubesAndEndsWhenAllAreAccounted()
	{
		// Entered by clicking the first world and then its first stage, not through Play, so the
		// tips and the pause can be checked before they are answered.
		string log = Run("wait 1\nclick UILaunchPanel.OnClickPlayGame\nwait 1\nclick UIWorldSelectButton#1.OnClick\nwait 1\nclick UIWorldSelectButton#1.OnClick\nwait 2\nshow");
		var pieces = Game.WorldObjectParent.GetComponentsInChildren<WorldObjectController>();
		Assert.Contains("Loaded from Levels/basic", log);
		Assert.Contains("tipCount: Tip 1/2", log);
		// While paused for tips, every piece is still smaller than its target xScale; after the
		// countdown each reaches it exactly.
		Assert.All(pieces, p => Assert.True(p.transform.localScale.x < p.data.xScale));
		Assert.True(Game.Paused && Time.timeScale == 0f && Game.currentGameState == GameState.Spawning);
		Assert.Contains("countdownText: 2", Run("click UITipsPanel.OnClickNext\nclick UITipsPanel.OnClickConfirm\nwait 1\nshow"));
		// Freeze already has 2 charges once the countdown is running.
		Assert.Equal((GameState.Countdown, 2), (Game.currentGameState, Data.GetNumberSpellCastsAvailable("Freeze_Freeze")));
		Run("wait 9");
		Assert.All(pieces, p => Assert.Equal(p.data.xScale, p.transform.localScale.x));
		Assert.Equal((GameState.Started, 5), (Game.currentGameState, Game.cubesSpawned));
		// 3 saved plus 2 lost accounts for all 5 spawned cubes, which must stop the level at once.
		Run("collide SaverCollision 3\ncollide BoundsCollision\nwait 0.1");
		Assert.Equal((3, 2, GameState.Stopped), (Game.cubesSaved, Game.cubesLost, Game.currentGameState));
		// The clock is only checked to lie between 20 and 24 seconds left.
		Assert.InRange(Game.currentGameTime, 20f, 24f);
	}

	[Fact]
	public void TheHudCountsTimeAndScoreWarnsInTheLastFiveSecondsAndTheLevelEndsOnTime()
	{
		Play();
		UIHUD hud = UIHUD.instance;
		string shown = Run("wait 2\ncollide SaverCollision 1\nwait 0.1\nshow");
		Assert.Contains("CubesText: 1/5", shown);
		Assert.Contains("RemainingText: Remaining: " + (5 - Game.cubesSpawned), shown);
		// The expected text adds 0.9 and truncates: 12.3 s left gives 13.2, so the timer shows 13.
		Assert.Equal(((int)(Game.currentGameTime + 0.9f)).ToString(), hud.TimerText.text);
		// Waits until 5.2 s remain, just before the warning. Invariant formatting keeps a decimal
		// point in the command whatever the culture; 0.3 s later the pulses are on and the timer
		// reads 5.
		Run(FormattableString.Invariant($"wait {Game.currentGameTime - 5.2f}"));
		Assert.False(hud.TimeWarningPulse.GetComponent<Outline>().enabled || hud.TimerPulse.GetComponent<Outline>().enabled);
		Run("wait 0.3");
		Assert.True(hud.TimeWarningPulse.GetComponent<Outline>().enabled && hud.TimerPulse.GetComponent<Outline>().enabled);
		Assert.Equal("5", hud.TimerText.text);
		Run("wait 5");
		Assert.Equal(GameState.Stopped, Game.currentGameState);
		// When the clock reaches zero the level stops and the HUD has faded out.
		Assert.True(hud.GetComponent<UIFader>().FadedOut);
	}

	[Fact]
	public void PausingStopsTheClockAndThePauseMenuRestartsOrQuitsTheLevel()
	{
		Play();
		float left = Game.currentGameTime;
		// While paused, the clock and time scale stand still and spell buttons are blocked. The
		// spell click is refused as covered, so no Freeze charge is spent.
		Run("click UIHUD.OnClickPlayResume\nwait 2");
		Assert.True(Game.Paused && Time.timeScale == 0f && Game.currentGameTime == left && UIHUD.instance.SpellBlocker.activeSelf);
		Assert.True(UILaunchPanel.instance.RestartLevelButton.activeInHierarchy && UILaunchPanel.instance.QuitLevelButton.activeInHierarchy);
		Assert.Contains("its button is covered", Run("click UISpellButton#1.OnCick"));
		Assert.Equal((2, 0f), (Data.GetNumberSpellCastsAvailable("Freeze_Freeze"), Time.timeScale));
		Run("click UIHUD.OnClickPlayResume\nwait 1");
		Assert.False(Game.Paused || UILaunchPanel.instance.Showing);
		// After resuming, the remaining time must have dropped below the paused value.
		Assert.True(Game.currentGameTime < left);
		// Restart reports a quit and then a new start, and resets to the countdown with the full
		// 30 seconds and no cubes spawned.
		string log = Run("click UIHUD.OnClickPlayResume\nwait 1\nclick UILaunchPanel.OnClickRestart\nwait 1");
		Assert.Contains("Analytics: LevelQuit name=Drop One", log);
		Assert.Contains("Analytics: LevelStart name=Drop One", log);
		Assert.Equal((GameState.Countdown, 30f, 0), (Game.currentGameState, Game.currentGameTime, Game.cubesSpawned));
		// Quit from the pause menu stops the game, returns to stage select and clears every piece
		// from the world parent.
		log = Run("wait 4\nclick UIHUD.OnClickPlayResume\nwait 1\nclick UILaunchPanel.OnClickQuit\nwait 2\nshow");
		Assert.Equal(GameState.Stopped, Game.currentGameState);
		Assert.Contains("WorldText: 1. Drop One", log);
		Assert.Empty(Game.WorldObjectParent.GetComponentsInChildren<WorldObjectController>());
	}

	[Fact]
	public void EachSpellFromItsHudButtonTakesEffectWithItsBannerSpendsAChargeAndNoneLeftOpensTheStore()
	{
		Play();
		// Set so the test can wait through all seven spells in turn.
		Game.unlimitedGameTime = true;
		Run("key Z\nwait 0.1");
		UISpellEffectPanel banner = Find<UISpellEffectPanel>();
		Func<int> pieces = () => Game.WorldObjectParent.GetComponentsInChildren<WorldObjectController>().Length;
		int start = pieces();
		// Each entry pairs a spell with the check that shows its effect; button i + 1 is expected
		// to belong to that spell, in this order.
		var effects = new (SpellType type, Func<bool> effect)[] {
			(SpellType.Freeze, () => Time.timeScale == 0.0001f),
			(SpellType.Haste, () => Time.timeScale == 3f),
			(SpellType.Cubes, () => Game.cubesBonusToSpawn == 2),
			(SpellType.Move, () => Game.SpellTypeIsActive(SpellType.Move)),
			(SpellType.Shape, () => pieces() > start),
			(SpellType.Hold, () => Game.SpellTypeIsActive(SpellType.Hold)),
			(SpellType.Piece, () => pieces() == start + 1),
		};
		for (int i = 0; i < effects.Length; i++)
		{
			Spell spell = SpellLoader.instance.GetSpellBySpellType(effects[i].type);
			// After the spell's own button is clicked, the banner pulse is on. The log of both
			// clicks must report one charge of that spell spent at level 101 and show its name,
			// with one charge left.
			string log = Run("click UISpellButton#" + (i + 1) + ".OnCick\nshow");
			Assert.True(banner.colourPulse.gameObject.activeSelf);
			log += Run("click UISpellButton#1.OnCick\nwait 1.2\nshow");
			Assert.Contains("Analytics: ItemSpent currency=Soft context=game amount=1 item=" + spell.ID + " itemType=null level=101", log);
			Assert.Contains("spellText: " + spell.Name, log);
			Assert.True(effects[i].effect(), spell.Name);
			Assert.Equal(1, spell.NumberAvailable);
			// Waiting out the spell's duration plus 3 s lets each effect end before the next;
			// after the loop, time scale is back to 1.
			Run("wait " + (spell.Duration + 3));
		}
		Assert.Equal(1f, Time.timeScale);
		Assert.False(banner.colourPulse.gameObject.activeSelf || Game.SpellTypeIsActive(SpellType.Move));
		// Spending the last Freeze charge makes the next click open the store and pause the game.
		Data.SpendSpellCast("Freeze_Freeze");
		Run("click UISpellButton#1.OnCick\nwait 0.5");
		Assert.True(UIStorePanel.instance.storeFader.gameObject.activeSelf && Game.Paused);
	}

	[Fact]
	public void AWinShowsCubesStarsAndGemsOnceReportsThemAndSavesTheProgressThenGoesOnToTheNextLevel()
	{
		Play();
		string shown = Finish(3);
		UIResultPanel results = Find<UIResultPanel>();
		Assert.Contains("levelText: VICTORY", shown);
		Assert.Contains("cubeSetter: 3/5", shown);
		// 3 of 5 saved fills the first two stars and leaves the third empty.
		Assert.Equal(new[] { 1f, 1f, 0f }, new[] { results.starOneFill, results.starTwoFill, results.starThreeFill }.Select(s => s.GetComponent<Image>().fillAmount));
		// Gems won vary, so only the 6 to 8 range is checked.
		Assert.InRange(Game.gemsWon, 6, 8);
		Assert.Contains("gemSetter: " + Data.GemsCollected + "\n", shown);
		Assert.Contains("starsWon=2, gemsWon=" + Game.gemsWon + ",", shown);
		Assert.Contains("NextText: Next Level", shown);
		// The player data file on disk already holds 3 cubes and 2 stars for 1_1.
		Assert.Contains("\"1_1\":{\"CubesSaved\":3,\"StarsWon\":2}", File.ReadAllText(Data.GetDataPath()));
		Assert.Contains("Loaded from Levels/mover", Run("click UIResultPanel.OnClickNextLevel\nwait 1"));
		Assert.Equal("1_2", GameGlobals.SelectedLevelID);
	}

	[Fact]
	public void AFailureKeepsTheNextLevelLockedUntilItsStarsAndTheResultsReplayOrGoToTheMenu()
	{
		Play();
		string shown = Finish(0);
		// With 0 saved the level fails with no gems, and Next needs 2 stars.
		Assert.Contains("Analytics: LevelFail name=Drop One index=101 {cubedSaved=0, gemsWon=0,", shown);
		Assert.Contains("levelText: FAILURE", shown);
		Assert.Contains("cubeText: 0/5", shown);
		Assert.Contains("gemText: 0", shown);
		Assert.Contains("NextText: Need 2 Stars", shown);
		Assert.Contains("its button is not interactable", Run("click UIResultPanel.OnClickNextLevel\nwait 1"));
		Assert.Equal(("1_1", GameState.Stopped), (GameGlobals.SelectedLevelID, Game.currentGameState));
		// The replay saves 1 cube; Next then needs 1 Star, so the star count still falls short.
		shown = Run("click UIResultPanel.OnClickReplayLevel\nwait 5") + Finish(1);
		Assert.Contains("Analytics: LevelStart name=Drop One", shown);
		Assert.Contains("NextText: Need 1 Star\n", shown);
		Run("click UIResultPanel.OnClickMainMenu\nwait 1");
		Assert.True(UILaunchPanel.instance.Showing && UILaunchPanel.instance.SelectLevelButton.activeSelf);
		Assert.False(Find<UIResultPanel>().resultsPanelFader.gameObject.activeSelf);
	}

	[Fact]
	public void TheStarsThatReachANewWorldUnlockItAndTheLastLevelHasNoNext()
	{
		// Stores results for stages 1_2 to 1_10, so that the stars from a full win on 2_2 unlock
		// the second world.
		for (int stage = 2; stage <= 10; stage++)
			Data.UpdateLevelData("1_" + stage, 5, 3);
		Assert.False(Data.IsWorldUnlocked("2_Purple_Zone"));
		Play("2_2");
		string shown = Finish(5);
		Assert.Contains("worldUnlockText: Purple Zone Unlocked", shown);
		Assert.True(Data.IsWorldUnlocked("2_Purple_Zone"));
		// 2_2 is the last level, so Next reads No More Levels.
		Assert.Contains("NextText: No More Levels", shown);
		Assert.Contains("WorldText: 12. Slider Three", Run("click UIResultPanel.OnClickSelectLevel\nwait 1\nshow"));
	}

	[Theory]
	[InlineData("UISharePanel.OnClickTwitter", "SocialShare type=TextOnly network=Twitter", 5, 5)]
	[InlineData("UISharePanel.OnClickFacebook", "SocialShare type=TextOnly network=Facebook", 5, 5)]
	[InlineData("UIWatchAddPanel.OnClickWatchAdButton", "AdComplete rewarded=True", 5, 15)]
	public void SharingOrWatchingAnAdFromTheResultsEarnsGems(string click, string reported, int least, int most)
	{
		Play();
		Finish(3);
		int gems = Data.GemsCollected;
		string log = Run("click " + click + "\nwait 2\nshow");
		Assert.InRange(Data.GemsCollected - gems, least, most);
		Assert.Contains("gemSetter: " + Data.GemsCollected + "\n", log);
		Assert.Contains("Analytics: " + reported, log);
		Assert.Contains("totalGems=" + Data.GemsCollected + (least == most ? ", stage=success}" : "}"), log);
		if (least == most)
		{
			// For shares, the start report must come before the success report, and a further
			// share of either kind is refused with no gems added.
			Assert.InRange(log.IndexOf("stage=start}"), 0, log.IndexOf("stage=success}"));
			gems = Data.GemsCollected;
			Assert.Contains("its button is not interactable", Run("click UISharePanel.OnClickTwitter\nclick UISharePanel.OnClickFacebook\nwait 2"));
			Assert.Equal(gems, Data.GemsCollected);
		}
	}

	[Fact]
	public void ProgressIsReadBackFromThePlayerDataFileInTheNextRun()
	{
		Play();
		Finish(3);
		int gems = Data.GemsCollected;
		// Clears the singleton's private static field so the next Data access creates a new
		// manager, which must then read the saved file.
		FieldInfo instance = typeof(Singleton<PlayerDataManager>).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
		instance.SetValue(null, null);
		// Clearing the engine loop and rebuilding the scene in the same data folder acts as the
		// next run of the game.
		EngineLoop.Clear();
		Scene.Build(GameMode.Play);
		Assert.Equal((2, 3, gems), (Data.GetStarsWon("1_1"), Data.GetCubesSaved("1_1"), Data.GemsCollected));
		Assert.True(Data.GetSpellUnlocked("Freeze_Freeze") && Data.IsTipSeen("Earn_Stars_1_1"));
		Assert.Contains("StarTotalText: 2/42", Run("wait 1\nclick UILaunchPanel.OnClickPlayGame\nwait 1\nshow"));
		// A file from a version with a spell since removed, as many entries as there are spells.
		File.WriteAllText(Data.GetDataPath(), File.ReadAllText(Data.GetDataPath()).Replace("Haste_Haste", "Removed_Spell"));
		// The reset makes the edited file load again; unlocking Haste must still work when an
		// entry names a spell that no longer exists.
		instance.SetValue(null, null);
		Data.UnlockSpell("Haste_Haste");
		Assert.True(Data.GetSpellUnlocked("Haste_Haste"));
	}

	[Fact]
	public void EffectsPlayByKeyUnlessSwitchedOff()
	{
		// Counts the Win children under the sound controller as the effects now playing.
		Func<int> playing = () => SoundController.instance.transform.Cast<Transform>().Count(t => t.name == "Win");
		// An unknown key prints a missing-effect message instead of playing anything.
		Assert.Contains("Missing SFX for key Nope", Run("click SoundController.PlaySFX Win\nclick SoundController.PlaySFX Nope"));
		Assert.Equal(1, playing());
		// Turning effects off and calling UpdateSFXStatus removes the playing Win and blocks new
		// ones.
		Data.SFXEnabled = false;
		SoundController.instance.UpdateSFXStatus();
		Run("wait 0.5\nclick SoundController.PlaySFX Win");
		Assert.Equal(0, playing());
	}

	[Fact]
	public void TheMusicFadesToARandomTrackForALevelAndBackToTheDefaultAfterIt()
	{
		Play();
		AudioSource music = SoundController.instance.GetComponentsInChildren<AudioSource>().Single(a => a.name == "Music(Clone)");
		// The level track must be one of these two.
		string[] tracks = { "BoxCat_04", "BoxCat_29" };
		Assert.Contains(music.clip.name, tracks);
		// After the saver collision the music is mid-fade at 0.5 s, and a second later it is on
		// the default track.
		Run("wait 6\ncollide SaverCollision\nwait 0.5");
		Assert.InRange(music.volume, 0.3f, 0.7f);
		Run("wait 1");
		Assert.Equal(Find<MusicManager>().defaultTrack, music.clip.name);
		// Replay fades from the default track and returns to full volume on one of the level
		// tracks.
		Run("wait 9\nclick UIResultPanel.OnClickReplayLevel\nwait 0.5");
		Assert.InRange(music.volume, 0.3f, 0.7f);
		Assert.Equal(Find<MusicManager>().defaultTrack, music.clip.name);
		Run("wait 2");
		Assert.Equal(1f, music.volume);
		Assert.Contains(music.clip.name, tracks);
	}

	[Fact]
	public void TheGameReportsALevelStartEachSpellCastAndPurchaseAndALevelQuit()
	{
		// The start is reported with totals of 0, since no stars or gems have been earned yet.
		Assert.Contains("Analytics: LevelStart name=Drop One index=101 {totalStars=0, totalGems=0}", Play());
		Data.AwardGems(10);
		// Three Freeze casts 6 s apart spend both charges, and the third opens the store. Buying
		// with the 10 awarded gems reports one new charge and 0 gems left.
		string log = Run("click UISpellButton#1.OnCick\nwait 6\nclick UISpellButton#1.OnCick\nwait 6\nclick UISpellButton#1.OnCick\nwait 0.5\nclick UIStoreButton#2.OnClickButton");
		Assert.Contains("item=Freeze_Freeze itemType=null level=101 transaction=null {remainingSpellCharges=1}", log);
		Assert.Contains("item=Freeze_Freeze itemType=null level=101 transaction=null {remainingSpellCharges=0}", log);
		Assert.Contains("Analytics: ItemAcquired currency=Soft context=store amount=1 item=Freeze_Freeze itemType=null level=null transaction=null {newSpellCharges=1, gemsSpent=10, totalGems=0}", log);
		// Quitting from the pause menu reports LevelQuit with the same totals.
		log = Run("click UIStorePanel.OnClickBack\nwait 1\nclick UIHUD.OnClickPlayResume\nwait 1\nclick UILaunchPanel.OnClickQuit");
		Assert.Contains("Analytics: LevelQuit name=Drop One index=101 {totalStars=0, totalGems=0}", log);
	}
}
