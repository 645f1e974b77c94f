/*
 * Runs the in-game HUD and the pause, level-start, game-over and level-complete dialogs. Update
 * polls the shared LevelsController, the player and the current weapon every frame to refresh the
 * HUD text, health bar and stars. Button handlers start the level clock, freeze play through a
 * delayed Time.timeScale of zero, revive the player after a rewarded video and reload scenes.
 * LevelComplete turns the level counters into cash, best time and stars saved through
 * PrefsManager, with timeUsedBeforeVideo carrying time spent before a revive into the final used
 * time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIController : MonoBehaviour {

	public GameObject pauseDialog ;
	public AudioSource source ;
	public AudioClip clickSound ;
	public Text playerHealthText ;
	public Text ammoText;
	public Image playerHealthBar ;
	public Text startLevelText;
	public Text hudWaveText ;
	public Text hudHeadshotText ;
	public Text hudEnemyText ;
	public Text hudTimeText ;
	public Text waveMessage ;
	public GameObject[] hudLevelStar ;
	public Text gameOverMessage ;
	public GameObject gameOverDialog ;
	public GameObject levelCompleteDialog ;
	public Text CashText ;
	public Text headshotText ;
	public Text usedTimeText ;
	public GameObject envoirment ;
	public GameObject[] playerLevelStar ;
	public GameObject loading;
	public GameObject levelsStartDialog;
	public LevelsController _levelController ;
	public FPSPlayer player ;
	public PlayerWeapons playerWeapon ;
    /// <summary>
    /// Static handle set in Awake; the last UIController to wake overwrites it.
    /// </summary>
    public static UIController instence ;
    [HideInInspector]
	public int timeUsedBeforeVideo ;
    [HideInInspector]
    public int bulletUsedBeforeVideo;
    public GameObject headShotEffect;
    public Slider sensitivitySlider;
	// Use this for initialization
	void Awake () {
        envoirment.SetActive (true);
		source.clip = clickSound ;
		// Time.timeScale is global and survives scene loads, so a pause or end dialog in the
		// previous scene may have left it at zero.
		Time.timeScale = 1f;
		instence = gameObject.GetComponent<UIController> ();
	}
	
	// Update is called once per frame
	void Update () {
		hudWaveText.text = (_levelController.levelsWave+1).ToString() ;
		hudEnemyText.text = _levelController.wavesEnemy.ToString() ;
		playerHealthText.text = ((int)player.hitPoints).ToString() ;
		// Treats 100 hit points as a full bar: 75 hit points fill it to 0.75.
		playerHealthBar.fillAmount = player.hitPoints / 100 ;
		ammoText.text = playerWeapon.CurrentWeaponBehaviorComponent.bulletsLeft.ToString() + "/" + playerWeapon.CurrentWeaponBehaviorComponent.bulletsToReload.ToString();
		// Shows the headshots still needed, clamped at zero: a target of 5 with 7 scored displays
		// 0.
		if ((_levelController.currentLevel.headShotCount - _levelController.levelsHeadshot) > 0) {
			hudHeadshotText.text = (_levelController.currentLevel.headShotCount - _levelController.levelsHeadshot).ToString();
		} else {
			hudHeadshotText.text = "0" ;
		}
		// Minutes and seconds are not zero-padded: 125 seconds shows as 2 : 5.
		int minutes = _levelController.levelsTime / 60;
		int seconds = _levelController.levelsTime % 60 ;
		hudTimeText.text = minutes + " : " +seconds  ;
		// Every HUD star is hidden first, then the first levelsStar are lit, so the shown count
		// can drop as well as rise.
		for(int i = 0 ; i < hudLevelStar.Length ; i ++){
			hudLevelStar [i].SetActive (false) ;
		}
		for(int i = 0 ; i < _levelController.levelsStar ; i ++){
			hudLevelStar [i].SetActive (true) ;
		}
	}

	public void enableHeadShotEffect(){
			headShotEffect.SetActive(true);
	}

	public void showStartLevel(string message){
		startLevelText.text = message;
		levelsStartDialog.SetActive (true);
	}

	public void showWavesMessage(string message){
		waveMessage.text = message ;
	}

	public void OnCLickLevelStart()
	{
		source.Play ();
        // Each level start resets the grenade stock to exactly 3.
        PrefsManager.setExactGrenadesAmount(3);
		levelsStartDialog.SetActive (false);
		// FreeTime counts up and Time counts down; any other mode starts no clock.
		if (_levelController.currentLevel.mode == LevelMode.FreeTime) {
			_levelController.CountLevelsTime ();
		}else if (_levelController.currentLevel.mode == LevelMode.Time) {
			_levelController.levelsCountDownTime ();
		}
		_levelController.currentLevel.levelsWave [0].waveParent.SetActive (true);
	}

	public void OnCLickPause()
	{
		source.Play ();
		pauseDialog.SetActive (true);
        sensitivitySlider.value = PlayerPrefs.GetFloat("Sensitivity", 0.5f);
        // The freeze lands one second after the dialog opens; OnCLickUnPause and OnCLickWatchVideo
        // cancel it so a quick resume is not frozen afterwards.
        Invoke ("timeZero", 1f) ;
        if (AddsManager.Instance)
        {
            AddsManager.Instance.ChartBoostPriority();
        }
    }
	void timeZero(){
		Time.timeScale = 0f ;
	}

	public void OnCLickUnPause()
	{
		source.Play ();
		CancelInvoke ("timeZero") ;
		Time.timeScale = 1f ;
		pauseDialog.SetActive (false);
	}
   

	public void OnCLickWatchVideo(){
		source.Play ();
		CancelInvoke ("timeZero") ;
		Time.timeScale = 1f ;
		if (AddsManager.Instance)
		{
			AddsManager.Instance.ShowRewardedVideo (OnVideoComplete);
		}
	}

	/// <summary>
	/// Revives the player: clears the game-over flag, guarantees at least one star and restarts the
	/// clock. In Time mode a 120 s level that ran out (levelsTime 0) stores 120 in
	/// timeUsedBeforeVideo and refills the countdown to 120.
	/// </summary>
	public void OnVideoComplete(){
		gameOverDialog.SetActive (false);
		LevelsController.isGameOver = false ;
		if (_levelController.levelsStar <= 0) {
			_levelController.levelsStar = 1 ;
		}

		if (_levelController.currentLevel.mode == LevelMode.FreeTime) {
			_levelController.CountLevelsTime ();
		} else if (_levelController.currentLevel.mode == LevelMode.Time) {
			timeUsedBeforeVideo = (_levelController.currentLevel.levelTime - _levelController.levelsTime);
			_levelController.levelsTime = _levelController.currentLevel.levelTime ;
			_levelController.levelsCountDownTime ();
		}
	}

	public void OnCLickReplay()
	{
		source.Play ();
        // Restored before reloading because the pause or end dialog may have set it to zero.
        Time.timeScale = 1f;
        loading.SetActive (true) ;
        if (AddsManager.Instance)
        {
            AddsManager.Instance.ShowAdds(false);
        }
        SceneManager.LoadSceneAsync("Gameplay");
	}

	public void OnCLickNextLevel()
	{
		source.Play ();
        Time.timeScale = 1f;
        if (AddsManager.Instance)
        {
            AddsManager.Instance.ShowAdds(true);
        }
        // Unlocks the next level if needed, then stores it as current before the Gameplay scene is
        // reloaded.
        if (PrefsManager.getCurrentLevelStatus(PrefsManager.getCurrentLevel() + 1) != PrefsManager.unLocked)
        {
            PrefsManager.setCurrentLevelStatus(PrefsManager.getCurrentLevel() + 1, PrefsManager.unLocked);
        }
        PrefsManager.setCurrentLevel(PrefsManager.getCurrentLevel() + 1);
        loading.SetActive (true) ;
        SceneManager.LoadSceneAsync("Gameplay");
	}

	public void OnCLickHome()
	{
		source.Play ();
		Time.timeScale = 1f ;
		pauseDialog.SetActive (false);
        loading.SetActive(true);
        SceneManager.LoadSceneAsync("Main");
        if (AddsManager.Instance)
        {
            AddsManager.Instance.ShowAdds(false);
        }
    }

	public void GameOver(string message){
        gameOverMessage.text = message;
        gameOverDialog.SetActive (true);
		if (AddsManager.Instance)
        {
            AddsManager.Instance.ShowAdds(true);
        }
        // Freezes play one second after the dialog opens, unless OnCLickWatchVideo cancels it
        // first.
        Invoke ("timeZero", 1f) ;
	}

    public void LevelComplete(){
        RateUS_Popup.instance.CheckRateUS() ;
        // Example: levelsReward 100 with 3 stars, 4 headshots at 10 and 1 friendly saved at 50
        // give 300 + 40 + 50 = 390, which goes to setTotalCash and into CashText.
        int levelCompleteReward = _levelController.levelsReward * _levelController.levelsStar ;
		int headshotReward = _levelController.currentLevel.rewardFor1HeadShot * _levelController.levelsHeadshot ;
		int friendlyReward = _levelController.currentLevel.rewardFor1SavedFriendly * _levelController.levelsFriendly ;
		PrefsManager.setTotalCash (levelCompleteReward + headshotReward + friendlyReward);
        PrefsManager.setLevelCompleteStatus(PrefsManager.getCurrentLevel(), PrefsManager.completed);

		// Time mode adds the pre-revive time: levelTime 120 with 90 left and 120 used before a
		// video gives 30 + 120 = 150 s; FreeTime uses the counted-up levelsTime directly.
		int usedTime = _levelController.currentLevel.mode == LevelMode.Time ? _levelController.currentLevel.levelTime - _levelController.levelsTime + timeUsedBeforeVideo : _levelController.levelsTime ;
		// Best time and stars are saved only when they improve on the stored values.
		if (PrefsManager.getLevelBestTime (PrefsManager.getCurrentLevel ()) > usedTime) {
			PrefsManager.setLevelBestTime (PrefsManager.getCurrentLevel (), usedTime);
		}

		if (PrefsManager.getLevelsStars (PrefsManager.getCurrentLevel ()) < _levelController.levelsStar) {
			PrefsManager.setLevelsStars (PrefsManager.getCurrentLevel (), _levelController.levelsStar);
		}
		usedTimeText.text  = usedTime + " sec" ;
		headshotText.text = _levelController.levelsHeadshot.ToString () ;
		CashText.text = (levelCompleteReward + headshotReward + friendlyReward).ToString () ;
		for(int i = 0 ; i < playerLevelStar.Length ; i ++){
			playerLevelStar [i].SetActive (false) ;
		}
		for(int i = 0 ; i < _levelController.levelsStar ; i ++){
			playerLevelStar [i].SetActive (true) ;
	}
        if (AddsManager.Instance)
        {
            AddsManager.Instance.ShowAdds(true);
        }
        // The next level is unlocked here already, even if Next is never pressed.
        if (PrefsManager.getCurrentLevelStatus(PrefsManager.getCurrentLevel() + 1) != PrefsManager.unLocked)
        {
            PrefsManager.setCurrentLevelStatus(PrefsManager.getCurrentLevel() + 1, PrefsManager.unLocked);
        }
        levelCompleteDialog.SetActive(true);
        Invoke("timeZero", 1f);
	}
}
