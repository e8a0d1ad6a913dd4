/*
 * Exercises the launch menu and the panels reached from it: world and stage select, store,
 * settings, tips, credits and the cheat keys. Tests run command lines through Run and sometimes
 * call UI handlers directly. Each test gets a fresh play-mode scene and data folder from GameTest,
 * so player data set through Data before the first Run is what the menu shows. The lookup helpers
 * find one UI element by its displayed text or object name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// First throws when nothing matches, so a missing button or item fails the test at the lookup.
	/// </summary>
	static T Part<T>(System.Func<T, bool> match) where T : Object => All<T>().First(match);
	static UIWorldSelectButton Stage(string text) => Part<UIWorldSelectButton>(b => b.WorldText.text == text);
	static UIStoreButton Item(string name) => Part<UIStoreButton>(b => b.itemName.text == name);
	/// <summary>
	/// The music source is found by its clone name; tests read isPlaying and clip from it.
	/// </summary>
	static AudioSource Music => Part<AudioSource>(a => a.gameObject.name == "Music(Clone)");

	[Fact]
	public void LaunchMenuShowsItsOptionsAndExitAsksFirst()
	{
		// After only this short wait, the music is expected to be playing already, on the default
		// track.
		Run("wait 0.03");
		Assert.True(Music.isPlaying);
		Assert.Equal(Find<MusicManager>().defaultTrack, Music.clip.name);
		string shown = Run("wait 1\nshow");
		Assert.Contains("SelectLevelButton", shown);
		Assert.Contains("QuitGameButton", shown);
		// By this point the background is expected to have at least one child cube under its
		// parent.
		Assert.True(BackgroundController.instance.CubeParent.transform.childCount > 0);
		// Cancel followed by a second Exit must leave quitRequested false; only Confirm sets it.
		// GameTest resets it to false for each test.
		Run("click UILaunchPanel.OnClickExitGame\nwait 1\nclick UIConfirmationPanel.OnClickCancel\nwait 1\nclick UILaunchPanel.OnClickExitGame\nwait 1");
		Assert.False(UnityEngine.Application.quitRequested);
		Run("click UIConfirmationPanel.OnClickConfirm");
		Assert.True(UnityEngine.Application.quitRequested);
	}

	[Fact]
	public void WorldAndStageSelectShowStarsLocksAndStartAStage()
	{
		// Gives level 1_1 a stored result before the menu opens, so the star totals below start at
		// 3.
		Data.UpdateLevelData("1_1", 5, 3);
		string worlds = Run("wait 1\nclick UILaunchPanel.OnClickPlayGame\nwait 2\nshow");
		Assert.Contains("StarTotalText: 3/42", worlds);
		Assert.Contains("StarText: 3/36", worlds);
		// With 3 stars the second world needs 27 more, 30 in all. It stays locked, and clicking it
		// prints an error instead of opening it.
		Assert.Contains("starsRequiredText: You need 27 more stars", worlds);
		Assert.False(Stage("2. Purple Zone").WorldButton.interactable);
		Assert.Contains("Error: UIWorldSelectButton#2.OnClick: its button is not interactable", Run("click UIWorldSelectButton#2.OnClick"));
		Assert.Contains("WorldText: 2. Purple Zone", Run("wait 2\nshow"));
		// The unlocked first world is opened by calling its handler directly.
		Stage("1. Teal Zone").OnClick();
		string stages = Run("wait 2\nshow");
		Assert.Contains("WorldText: 2. Slider", stages);
		// The trailing newline makes the match exact, so the singular star is checked and not
		// stars.
		Assert.Contains("starsRequiredText: You need 1 more star\n", stages);
		Assert.False(Stage("3. Shrinker").WorldButton.interactable);
		// Back from stage select returns to world select, and a second Back returns to the launch
		// menu.
		Assert.Contains("WorldText: 1. Teal Zone", Run("click UIStageSelectPanel.OnClickBack\nwait 2\nshow"));
		Assert.Contains("SelectLevelButton", Run("click UIStageSelectPanel.OnClickBack\nwait 2\nshow"));
		Run("click UILaunchPanel.OnClickPlayGame\nwait 2");
		Stage("1. Teal Zone").OnClick();
		Run("wait 2");
		Stage("2. Slider").OnClick();
		// Slider and then Drop One are clicked with no wait between. The level started must be
		// 1_2, Slider, so the second click is expected to have no effect.
		Stage("1. Drop One").OnClick();
		string started = Run("wait 2");
		Assert.Equal("1_2", GameGlobals.SelectedLevelID);
		Assert.Contains("LevelStart name=Slider", started);
		Assert.False(UILaunchPanel.instance.titleMover.gameObject.activeSelf);
	}

	[Fact]
	public void StoreSellsSpellChargesForGemsAndAdsGiveGems()
	{
		// With 30 gems and Freeze unlocked, one purchase must leave 20 gems and 3 charges shown.
		Data.AwardGems(30);
		Data.UnlockSpell("Freeze_Freeze");
		Run("wait 1\nclick UILaunchPanel.OnClickStore\nwait 1");
		UIStoreButton freeze = Item("Freeze");
		Assert.True(freeze.itemButton.interactable);
		freeze.OnClickButton();
		Assert.Equal(20, Data.GemsCollected);
		Assert.Equal(3, freeze.charges.Count(c => c.activeSelf));
		// The ad reward is checked only as a range: a total of 25 to 35, which is 5 to 15 gems on
		// top of 20.
		UIStorePanel.instance.watchAddButton.OnClickButton();
		Assert.InRange(Data.GemsCollected, 25, 35);
		Assert.Contains("gemCount: " + Data.GemsCollected, Run("wait 1\nshow"));
	}

	[Fact]
	public void StoreRefusesSpellsAtMaxLockedOrTooDear()
	{
		Data.UnlockSpell("Freeze_Freeze");
		// Four cheat awards bring Freeze to the point where the store shows it maxed out, with no
		// price.
		for (int i = 0; i < 4; i++)
			Data.CheatAwardSpellCast("Freeze_Freeze");
		Data.UnlockSpell("Haste_Haste");
		// 5 gems is too few for Haste, so its price is expected in a colour other than white.
		Data.AwardGems(5);
		Run("wait 1\nclick UILaunchPanel.OnClickStore\nwait 1");
		UIStoreButton max = Item("Freeze");
		UIStoreButton poor = Item("Haste");
		UIStoreButton locked = Item("Cubes");
		Assert.All(new[] { max, poor, locked }, b => Assert.False(b.itemButton.interactable));
		Assert.True(max.maxedOutText.gameObject.activeSelf && !max.itemPrice.gameObject.activeSelf);
		Assert.True(poor.itemPrice.gameObject.activeSelf && !poor.itemPrice.color.Equals(Color.white));
		Assert.True(locked.lockObject.activeSelf && !locked.spellPanel.activeSelf);
		// The command index is the locked button's 1-based position in All's order. Substring(6)
		// strips the leading "click " for the expected error. Nothing may be spent.
		string click = "click UIStoreButton#" + (System.Array.IndexOf(All<UIStoreButton>(), locked) + 1) + ".OnClickButton";
		Assert.Contains("Error: " + click.Substring(6) + ": its button is not interactable", Run(click));
		Assert.Equal((5, 0), (Data.GemsCollected, Data.GetNumberSpellCastsAvailable("Cubes_Cubes")));
		// A skipped ad must not award gems.
		UIStoreButton.OnAdvertismentComplete(UnityEngine.Advertisements.ShowResult.Skipped);
		Assert.Equal(5, Data.GemsCollected);
	}

	[Fact]
	public void SettingsAreKeptAndApplied()
	{
		Data.AwardGems(50);
		// Sets music to 90 and effects to 10, turns music, effects and tips off, then resets data.
		// The reset clears the 50 gems, but every setting must survive both it and the scene
		// reload.
		Run("wait 1\nclick UILaunchPanel.OnClickSettings\nwait 1\ntype UISettingsPanel.musicSlider 90\nclick UISettingsPanel.OnChangeMusicSetting\n" +
			"type UISettingsPanel.sfxSlider 10\nclick UISettingsPanel.OnChangeSFXSetting\ntype UISettingsPanel.musicToggle false\nclick UISettingsPanel.OnMusicToggle\n" +
			"type UISettingsPanel.sfxToggle false\nclick UISettingsPanel.OnSFXToggle\ntype UISettingsPanel.tipsToggle false\nclick UISettingsPanel.OnToggleShowTips\n" +
			"click UISettingsPanel.OnClickResetData\nwait 1");
		Assert.Equal(0, Data.GemsCollected);
		SceneManager.LoadScene("Launch");
		Run("wait 0.03");
		Assert.False(Music.isPlaying);
		// With effects off, playing UI_Tap must create no audio source of that name.
		SoundController.instance.PlaySFX("UI_Tap");
		Assert.DoesNotContain(Object.FindObjectsOfType(typeof(AudioSource)), a => a.name == "UI_Tap");
		UISettingsPanel settings = UISettingsPanel.instance;
		Assert.Equal(new object[] { 90f, 10f, false, false, false }, new object[] { settings.musicSlider.value, settings.sfxSlider.value, settings.musicToggle.isOn, settings.sfxToggle.isOn, settings.tipsToggle.isOn });
		SoundController.instance.mixer.GetFloat("musicVolume", out float music);
		SoundController.instance.mixer.GetFloat("sfxVolume", out float sfx);
		// The test expects mixer values of 6 and -22 for sliders at 90 and 10.
		Assert.Equal((6f, -22f), (music, sfx));
		// Entering stage 1_1 with tips off must reach the countdown with no tip shown, no pause,
		// and the tip not marked as seen.
		string level = Run("wait 1\nclick UILaunchPanel.OnClickPlayGame\nwait 1\nclick UIWorldSelectButton#1.OnClick\nwait 1\nclick UIWorldSelectButton#1.OnClick\nwait 3\nshow");
		Assert.Contains("countdownText: ", level);
		Assert.DoesNotContain("tipTitle", level);
		Assert.False(GameController.instance.Paused || Data.IsTipSeen("Save_Cubes_1_1"));
	}

	[Fact]
	public void TipsSeenCanBeBrowsedFromTheMenu()
	{
		// With no tips seen the Tips button is hidden; once two are marked seen and the scene is
		// reloaded, it appears.
		Assert.False(UILaunchPanel.instance.TipButton.activeSelf);
		Data.SetTipSeen("Save_Cubes_1_1");
		Data.SetTipSeen("Earn_Stars_1_1");
		SceneManager.LoadScene("Launch");
		string shown = Run("wait 1\nclick UILaunchPanel.OnClickTips\nwait 1\nshow");
		Assert.Contains("tipTitle: Earn Stars", shown);
		// The browser opens on the last seen tip, 2 of 2, so only Previous and Back are shown.
		Assert.Contains("tipCount: Tip 2/2", shown);
		UITipsPanel tips = UITipsPanel.instance;
		Assert.True(tips.previousButton.activeSelf && !tips.nextButton.activeSelf && tips.backButton.activeSelf && !tips.confirmButton.activeSelf);
		Assert.Contains("tipTitle: Save Cubes", Run("click UITipsPanel.OnClickPrevious\nwait 1\nshow"));
		Assert.False(tips.previousButton.activeSelf);
		Run("click UITipsPanel.OnClickBack\nwait 1");
		// Back closes the tips fader and leaves the launch panel's Tips button in the hierarchy.
		Assert.False(tips.tipsFaderPanel.gameObject.activeSelf);
		Assert.True(UILaunchPanel.instance.TipButton.activeInHierarchy);
	}

	[Fact]
	public void CreditsOpenFromTheMenuAndGoBack()
	{
		Run("wait 1\nclick UILaunchPanel.OnClickCredits\nwait 1");
		Assert.True(UICreditsPanel.instance.Active);
		// Opening credits hides the launch panel's fader, and Back shows it again.
		Assert.False(UILaunchPanel.instance.fader.gameObject.activeSelf);
		Run("click UICreditsPanel.OnClickBack\nwait 1");
		Assert.False(UICreditsPanel.instance.Active);
		Assert.True(UILaunchPanel.instance.fader.gameObject.activeSelf);
	}

	[Fact]
	public void CheatKeysGiveGemsChargesAndSpells()
	{
		// Taken together, these key presses must leave 10 gems and every spell unlocked with 3
		// charges.
		Run("wait 1\nkey C\nkey C\nkey V\nkey Z\nkey X");
		Assert.Equal(10, Data.GemsCollected);
		Assert.All(SpellLoader.instance.GetAllSpells(), s => Assert.True(s.Unlocked && s.NumberAvailable == 3));
	}

	[Fact]
	public void LaunchMenuIgnoresClicksWhileFading()
	{
		// The Credits click arrives while the Play transition is still running and must be
		// ignored: stage select ends up active and credits do not.
		Run("wait 1\nclick UILaunchPanel.OnClickPlayGame\nclick UILaunchPanel.OnClickCredits\nwait 1");
		Assert.True(UIStageSelectPanel.instance.Active);
		Assert.False(UICreditsPanel.instance.Active);
	}
}
