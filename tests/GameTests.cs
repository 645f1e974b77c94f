/*
 * xUnit tests that play the game through Game.Load and Game.Do and check the returned screen text
 * and the values PrefsManager saved. The constructor clears PlayerPrefs, so every test starts from
 * the defaults. Scene objects live in static state that each Load replaces. play with a null scene
 * continues the loaded scene, so one test can chain several calls over a single session.
 */
using System.Linq ;
using UnityEngine ;
using Xunit ;

public class GameTests {

	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every one.
	/// </summary>
	public GameTests () { PlayerPrefs.DeleteAll () ; }

	// Loads the scene (or goes on with the loaded one when null) and types the lines; the last screen.
	static string play (string scene, params string[] lines) {
		// A null scene returns an empty screen when no lines follow.
		string screen = scene == null ? "" : Game.Load (scene) ;
		foreach (string line in lines) screen = Game.Do (line) ;
		return screen ;
	}

	static void shows (string screen, params string[] shown) {
		// Checks only that each part appears somewhere on the screen, in any order. Absence is
		// asserted separately with DoesNotContain.
		foreach (string part in shown) Assert.Contains (part, screen) ;
	}

	/// <summary>
	/// Sends one kill line per enemy, each followed by a frame, and returns the last screen.
	/// </summary>
	static string kill (int enemies) { return play (null, Enumerable.Repeat ("kill", enemies).ToArray ()) ; }

	/// <summary>
	/// The first behaviour of type T in the loaded scene.
	/// </summary>
	static T find<T> () { return MonoBehaviour.all.OfType<T> ().First () ; }

	[Fact]
	public void ShopOpensOnTheSavedGun () {
		// Saved gun 2 should be selected on opening, showing its price of 400 and the lock,
		// because gun 2 is locked by default.
		PrefsManager.setSelectedGun (2) ;
		PrefsManager.setTotalCash (70) ;
		shows (play ("Main", "wait 3"), "primaryButton2: selected", "primaryPrice: 400", "primaryLock", "cash: 70") ;
		// Reloading Main keeps PlayerPrefs. Nothing bought grenades, so the count shows its
		// default of 0.
		shows (play ("Main", "onClickGunsCatoguryButton Grenades"), "grenades: 0") ;
	}

	[Fact]
	public void CategoriesOpenTheirOwnPanel () {
		Game.Load ("Main") ;
		foreach (string category in new [] { "Secondary", "Grenades", "Primary" }) {
			string screen = play (null, "onClickGunsCatoguryButton " + category) ;
			// The chosen category's text carries the selected colour. Exactly two texts carry
			// white, RGBA(1, 1, 1. The one open object ending in Panel must begin with the
			// lower-cased category, as secondaryGunsPanel does for Secondary.
			Assert.Contains (category + " RGBA(1, 0.8", screen) ;
			Assert.Equal (2, screen.Split ("RGBA(1, 1, 1").Length - 1) ;
			Assert.Equal (category.ToLower (), screen.Split ("open: ") [1].Split (", ").Single (name => name.EndsWith ("Panel")) [..category.Length]) ;
		}
	}

	[Fact]
	public void ChoosingAPrimaryGunTurnsTheCarousel () {
		// Five seconds after choosing gun 3, the carousel is expected at 240 degrees and gun 3
		// still shows the lock.
		shows (play ("Main", "OnClickGunButton 3", "wait 5"), "primaryButton3: selected", "primaryButton0: nonSelected", "carousel turned 240", "primaryLock") ;
		Assert.Equal (3, PrefsManager.getSelectedGun ()) ;
	}

	[Fact]
	public void ChoosingASecondaryGun () {
		shows (play ("Main", "onClickGunsCatoguryButton Secondary", "OnClickSecondaryGunButton 1"), "secondaryButton1: selected", "secondaryPrice: 150") ;
		Assert.Equal (1, PrefsManager.getSelectedSecondary ()) ;
	}

	[Fact]
	public void BuyingAGunWithEnoughCash () {
		// 1000 cash, minus 400 for gun 2 and 150 for secondary 1, leaves 450. OnClickNo then
		// cancels gun 1's purchase and leaves 450 untouched.
		PrefsManager.setTotalCash (1000) ;
		shows (play ("Main", "OnClickGunButton 2", "OnClickBuy true"), "primaryBuyPopUp") ;
		string screen = play (null, "OnClickYes true", "onClickGunsCatoguryButton Secondary", "OnClickSecondaryGunButton 1", "OnClickBuy false", "OnClickYes false") ;
		Assert.DoesNotContain ("BuyPopUp", screen) ;
		shows (screen, "cash: 450") ;
		Assert.Equal (PrefsManager.unLocked, PrefsManager.getGunStatus (2)) ;
		Assert.Equal (PrefsManager.unLocked, PrefsManager.getSecondaryStatus (1)) ;
		screen = play (null, "onClickGunsCatoguryButton Primary", "OnClickGunButton 1", "OnClickBuy true", "OnClickNo true") ;
		Assert.DoesNotContain ("BuyPopUp", screen) ;
		shows (screen, "cash: 450", "primaryPrice: 250") ;
	}

	[Fact]
	public void NotEnoughCash () {
		// With no cash, gun 1 at 250 can't be bought, so notEnoughCash opens. OK closes it, and
		// the store button closes it while opening storeDialog.
		shows (play ("Main", "OnClickGunButton 1", "OnClickBuy true"), "notEnoughCash") ;
		Assert.DoesNotContain ("notEnoughCash", play (null, "OnClickNotEnoughCashOK")) ;
		Assert.Contains ("open: storeDialog", play (null, "OnClickBuy true", "OnClickNotEnoughStore")) ;
		Assert.DoesNotContain ("notEnoughCash", Game.Do ("wait 0")) ;
	}

	[Fact]
	public void BuyingAGrenade () {
		// 60 cash buys one grenade at 50, leaving 10. A second purchase fails with notEnoughCash,
		// and the count stays at 1.
		PrefsManager.setTotalCash (60) ;
		shows (play ("Main", "onClickGunsCatoguryButton Grenades", "OnClickBuyGrenade"), "grenades: 1", "cash: 10") ;
		shows (play (null, "OnClickBuyGrenade"), "grenades: 1", "notEnoughCash") ;
	}

	[Fact]
	public void FreeCash () {
		shows (play ("Main", "OnClickFreeCash"), "cash: 500") ;
	}

	[Fact]
	public void HudShowsTheLevel () {
		// The HUD's sources are set directly, and the kill's frame redraws the HUD. hitPoints 42.5
		// should read as health 42 and bar 0.425, levelsTime 75 as 1 : 15, and levelsStar 2 as
		// hudStar2 without hudStar3.
		play ("Gameplay", "OnCLickLevelStart") ;
		find<FPSPlayer> ().hitPoints = 42.5f ;
		LevelsController level = find<LevelsController> () ;
		level.levelsHeadshot = 5 ;
		level.levelsTime = 75 ;
		level.levelsStar = 2 ;
		string screen = play (null, "kill") ;
		shows (screen, "wave: 1", "enemies: 2", "health: 42", "healthBar: 0.425", "ammo: 30/90", "headshots: 0", "time: 1 : 15", "hudStar2") ;
		Assert.DoesNotContain ("hudStar3", screen) ;
	}

	[Fact]
	public void LevelStartRunsTheClockInTheLevelsMode () {
		// Level 0 is FreeTime, so the clock counts up to 0 : 2 in two seconds. Level 1 counts down
		// from 30 to 0 : 28.
		string screen = play ("Gameplay", "OnCLickLevelStart", "wait 2") ;
		shows (screen, "level1Wave1, enemy1, enemy2, enemy3", "time: 0 : 2") ;
		Assert.DoesNotContain ("startDialog", screen) ;
		Assert.Equal (3, PrefsManager.getGrenadesAmount ()) ;
		PrefsManager.setCurrentLevel (1) ;
		shows (play ("Gameplay", "OnCLickLevelStart", "wait 2"), "time: 0 : 28") ;
	}

	[Fact]
	public void KillingAWaveBringsTheNext () {
		// Three kills empty wave 1 and bring wave 2; three more complete the level at one second.
		// The clock then stays put, because it stops once isGameOver is set.
		play ("Gameplay", "OnCLickLevelStart", "wait 1") ;
		shows (kill (3), "waveMessage: Wave 2", "wave: 2", "level1Wave2, enemy1, enemy2, enemy3") ;
		shows (kill (3), "levelCompleteDialog", "time: 0 : 1") ;
		shows (play (null, "wait 2"), "time: 0 : 1") ;
	}

	[Fact]
	public void PauseStopsTheClockASecondLater () {
		// Pausing and then waiting five seconds leaves the clock at 0 : 1. Unpausing resumes it,
		// so two more seconds give 0 : 3, and a pause undone at once followed by three seconds
		// gives 0 : 6.
		shows (play ("Gameplay", "OnCLickLevelStart", "OnCLickPause", "wait 5"), "pauseDialog", "time: 0 : 1") ;
		string screen = play (null, "OnCLickUnPause", "wait 2") ;
		Assert.DoesNotContain ("pauseDialog", screen) ;
		shows (screen, "time: 0 : 3") ;
		shows (play (null, "OnCLickPause", "OnCLickUnPause", "wait 3"), "time: 0 : 6") ;
	}

	[Fact]
	public void RunningOutOfTimeEndsTheGame () {
		PrefsManager.setCurrentLevel (1) ;
		// Level 1 counts down from 30, so by 35 seconds it has reached 0 and the game-over dialog
		// shows.
		shows (play ("Gameplay", "OnCLickLevelStart", "wait 35"), "gameOverMessage: Time is up!", "time: 0 : 0") ;
		Assert.True (LevelsController.isGameOver) ;
	}

	[Fact]
	public void VideoContinuesTheGame () {
		PrefsManager.setCurrentLevel (1) ;
		// At 30.5 seconds time is up. The video's callback runs at once and continues the level,
		// so the clock reads 0 : 28 two seconds later. The finish counts 32 seconds used, which is
		// saved as level 1's best time.
		string screen = play ("Gameplay", "OnCLickLevelStart", "wait 30.5", "OnCLickWatchVideo", "wait 2") ;
		Assert.DoesNotContain ("gameOver", screen) ;
		shows (screen, "time: 0 : 28") ;
		shows (kill (6), "usedTime: 32 sec") ;
		Assert.Equal (32, PrefsManager.getLevelBestTime (1)) ;
	}

	[Fact]
	public void LevelCompleteRewardsAndSaves () {
		// A saved best of 1 second and 1 star. A 5-second, 2-star finish keeps the best time but
		// raises the stars. A second, instant finish with 1 star saves 0 seconds and keeps 2
		// stars.
		PrefsManager.setLevelBestTime (0, 1) ;
		PrefsManager.setLevelsStars (0, 1) ;
		play ("Gameplay", "OnCLickLevelStart", "wait 5") ;
		LevelsController level = find<LevelsController> () ;
		level.levelsHeadshot = 2 ;
		level.levelsFriendly = 1 ;
		level.levelsStar = 2 ;
		string screen = kill (6) ;
		shows (screen, "rewardCash: 270", "rewardHeadshots: 2", "usedTime: 5 sec", "star2") ;
		Assert.DoesNotContain ("star3", screen) ;
		Assert.Equal (270, PrefsManager.getTotalCash ()) ;
		Assert.Equal (PrefsManager.completed, PlayerPrefs.GetInt ("LevelComplete0")) ;
		Assert.Equal (PrefsManager.unLocked, PrefsManager.getCurrentLevelStatus (1)) ;
		Assert.Equal (1, PrefsManager.getLevelBestTime (0)) ;
		Assert.Equal (2, PrefsManager.getLevelsStars (0)) ;
		play ("Gameplay", "OnCLickLevelStart") ;
		find<LevelsController> ().levelsStar = 1 ;
		kill (6) ;
		Assert.Equal (0, PrefsManager.getLevelBestTime (0)) ;
		Assert.Equal (2, PrefsManager.getLevelsStars (0)) ;
	}

	[Fact]
	public void ReplayNextLevelAndHomeLoadTheirScenes () {
		play ("Gameplay", "OnCLickLevelStart") ;
		// Replay reloads level 0. Next level saves and unlocks level 1 and loads its start
		// message. Home returns to the Main scene.
		shows (play (null, "OnCLickReplay"), "startMessage: Clear both waves") ;
		Assert.Equal (0, PrefsManager.getCurrentLevel ()) ;
		shows (play (null, "OnCLickNextLevel"), "startMessage: Clear both waves in 30 seconds") ;
		Assert.Equal (1, PrefsManager.getCurrentLevel ()) ;
		Assert.Equal (PrefsManager.unLocked, PrefsManager.getCurrentLevelStatus (1)) ;
		Assert.StartsWith ("scene: Main", play (null, "OnCLickHome")) ;
	}

	[Fact]
	public void PrefsDefaultsAndSums () {
		// Index 0 reads unlocked (1) and index 1 locked (0) for levels, guns and secondaries. The
		// best time defaults above any real time, and the cash and grenade setters add up.
		int[] statuses = { PrefsManager.getCurrentLevelStatus (0), PrefsManager.getGunStatus (0), PrefsManager.getSecondaryStatus (0), PrefsManager.getCurrentLevelStatus (1), PrefsManager.getGunStatus (1), PrefsManager.getSecondaryStatus (1) } ;
		Assert.Equal (new [] { 1, 1, 1, 0, 0, 0 }, statuses) ;
		Assert.True (PrefsManager.getLevelBestTime (0) > 1000000) ;
		PrefsManager.setTotalCash (5) ;
		PrefsManager.setTotalCash (-2) ;
		PrefsManager.setGrenadesAmount (2) ;
		PrefsManager.setGrenadesAmount (1) ;
		Assert.Equal (3, PrefsManager.getTotalCash ()) ;
		Assert.Equal (3, PrefsManager.getGrenadesAmount ()) ;
	}
}
