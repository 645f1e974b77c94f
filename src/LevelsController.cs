using System.Collections;
using UnityEngine;

public enum LevelMode { FreeTime, Time }

public class LevelsWave {
	public GameObject waveParent ;
}

public class Level {
	public string message ;
	public LevelMode mode ;
	public int levelTime ;
	public int headShotCount ;
	public int rewardFor1HeadShot ;
	public int rewardFor1SavedFriendly ;
	public LevelsWave[] levelsWave ;
}

public class LevelsController : MonoBehaviour {

	public static bool isGameOver ;
	public Level[] levels ;
	public int levelsReward ;
	[HideInInspector]
	public Level currentLevel ;
	[HideInInspector]
	public int levelsWave, wavesEnemy, levelsHeadshot, levelsFriendly, levelsTime ;
	[HideInInspector]
	public int levelsStar = 3 ;

	void Awake () {
		isGameOver = false ;
		// The saved current level picks the entry. An index past the end of levels throws here.
		currentLevel = levels [PrefsManager.getCurrentLevel ()] ;
		if (currentLevel.mode == LevelMode.Time) {
			levelsTime = currentLevel.levelTime ;
		}
	}

	void Start () {
		UIController.instence.showStartLevel (currentLevel.message) ;
	}

	Transform wave () {
		return currentLevel.levelsWave [levelsWave].waveParent.transform ;
	}

	// The living enemies of the current wave are its active children.
	int enemiesLeft () {
		Transform parent = wave () ;
		int left = 0 ;
		for (int i = 0 ; i < parent.childCount ; i ++) {
			if (parent.GetChild (i).gameObject.activeSelf) left ++ ;
		}
		return left ;
	}

	// When the current wave has no enemy left the next one comes; after the last one the level is complete.
	void Update () {
		// Nothing is counted until the current wave's object is active, or after the game is over.
		if (isGameOver || ! wave ().gameObject.activeSelf) return ;
		wavesEnemy = enemiesLeft () ;
		if (wavesEnemy > 0) return ;
		if (levelsWave + 1 < currentLevel.levelsWave.Length) {
			levelsWave ++ ;
			// The next wave is shown here, and its enemies become the count at once.
			wave ().gameObject.SetActive (true) ;
			wavesEnemy = enemiesLeft () ;
			UIController.instence.showWavesMessage ("Wave " + (levelsWave + 1)) ;
		} else {
			isGameOver = true ;
			UIController.instence.LevelComplete () ;
		}
	}

	public void CountLevelsTime () {
		StartCoroutine (clock (1)) ;
	}

	public void levelsCountDownTime () {
		StartCoroutine (clock (-1)) ;
	}

	// A second each game second until the game is over; counting down to 0 ends the game.
	IEnumerator clock (int step) {
		do {
			yield return new WaitForSeconds (1f) ;
			// The check comes after the wait, so a game that ended meanwhile neither counts on nor
			// ends a second time.
			if (isGameOver) yield break ;
			levelsTime += step ;
		} while (step > 0 || levelsTime > 0) ;
		isGameOver = true ;
		UIController.instence.GameOver ("Time is up!") ;
	}
}
