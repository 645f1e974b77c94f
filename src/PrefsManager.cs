/*
 * Maps each saved setting to a PlayerPrefs key, with a level or gun index appended where there is
 * one, so progress, cash, grenades and gun choices outlive scene loads. The getters supply
 * defaults for unsaved keys, and the cash and grenade setters add to the saved value instead of
 * replacing it.
 */
using UnityEngine;

// The game's saved data, kept in PlayerPrefs.
public static class PrefsManager {

	/// <summary>
	/// Values stored under the LevelStatus, GunStatus, SecondaryStatus and LevelComplete keys.
	/// </summary>
	public const int locked = 0, unLocked = 1, completed = 2 ;

	/// <summary>
	/// With nothing saved this is 0, which selects the first entry of LevelsController.levels.
	/// </summary>
	public static int getCurrentLevel () { return PlayerPrefs.GetInt ("CurrentLevel") ; }
	public static void setCurrentLevel (int level) { PlayerPrefs.SetInt ("CurrentLevel", level) ; }

	// The first level is unlocked when nothing is saved.
	public static int getCurrentLevelStatus (int level) { return PlayerPrefs.GetInt ("LevelStatus" + level, level == 0 ? unLocked : locked) ; }
	public static void setCurrentLevelStatus (int level, int status) { PlayerPrefs.SetInt ("LevelStatus" + level, status) ; }
	/// <summary>
	/// Uses its own LevelComplete key, separate from the LevelStatus key read by
	/// getCurrentLevelStatus.
	/// </summary>
	public static void setLevelCompleteStatus (int level, int status) { PlayerPrefs.SetInt ("LevelComplete" + level, status) ; }

	// Longer than any time when unset, so that the first completion is saved.
	public static int getLevelBestTime (int level) { return PlayerPrefs.GetInt ("BestTime" + level, int.MaxValue) ; }
	public static void setLevelBestTime (int level, int time) { PlayerPrefs.SetInt ("BestTime" + level, time) ; }
	public static int getLevelsStars (int level) { return PlayerPrefs.GetInt ("Stars" + level) ; }
	public static void setLevelsStars (int level, int stars) { PlayerPrefs.SetInt ("Stars" + level, stars) ; }

	// The setters add the amount to what is saved.
	public static int getTotalCash () { return PlayerPrefs.GetInt ("TotalCash") ; }
	/// <summary>
	/// Additive: setTotalCash(5) followed by setTotalCash(-2) leaves 3.
	/// </summary>
	public static void setTotalCash (int amount) { PlayerPrefs.SetInt ("TotalCash", getTotalCash () + amount) ; }
	public static int getGrenadesAmount () { return PlayerPrefs.GetInt ("Grenades") ; }
	public static void setGrenadesAmount (int amount) { setExactGrenadesAmount (getGrenadesAmount () + amount) ; }
	/// <summary>
	/// Stores the count outright, whereas setGrenadesAmount adds to it.
	/// </summary>
	public static void setExactGrenadesAmount (int amount) { PlayerPrefs.SetInt ("Grenades", amount) ; }

	public static int getSelectedGun () { return PlayerPrefs.GetInt ("SelectedGun") ; }
	/// <summary>
	/// Selections are stored as gun indices and read as 0 when unset.
	/// </summary>
	public static void setSelectedGun (int gun) { PlayerPrefs.SetInt ("SelectedGun", gun) ; }
	public static int getSelectedSecondary () { return PlayerPrefs.GetInt ("SelectedSecondary") ; }
	public static void setSelectedSecondary (int gun) { PlayerPrefs.SetInt ("SelectedSecondary", gun) ; }

	// Gun 0 and secondary 0 are unlocked when nothing is saved.
	public static int getGunStatus (int gun) { return PlayerPrefs.GetInt ("GunStatus" + gun, gun == 0 ? unLocked : locked) ; }
	public static void setGunStatus (int gun, int status) { PlayerPrefs.SetInt ("GunStatus" + gun, status) ; }
	public static int getSecondaryStatus (int gun) { return PlayerPrefs.GetInt ("SecondaryStatus" + gun, gun == 0 ? unLocked : locked) ; }
	public static void setSecondaryStatus (int gun, int status) { PlayerPrefs.SetInt ("SecondaryStatus" + gun, status) ; }
}
