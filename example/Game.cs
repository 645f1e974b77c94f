// Does the engine's part: loads a scene's objects, runs frames of 0.1 s and delivers the player's
// clicks, read from standard input, then prints what the screen shows.
using System ;
using System.Linq ;
using System.Reflection ;
using UnityEngine ;
using UnityEngine.UI ;
using UnityEngine.SceneManagement ;

/// <summary>
/// Static host state for one loaded scene at a time. Main drives it from standard input, and the
/// tests drive it by calling Load and Do directly.
/// </summary>
public static class Game {

	/// <summary>
	/// Parent of every object the builders add without an explicit parent. Each Load replaces it,
	/// and screen walks the tree below it.
	/// </summary>
	static GameObject root ;

	public static void Main (string[] args) {
		// args[0] names the first scene: "Main" builds the shop, and any other name builds the
		// gameplay level. After that, each input line prints one screen until input ends.
		Console.WriteLine (Load (args [0])) ;
		for (string line ; (line = Console.ReadLine ()) != null ;) Console.WriteLine (Do (line)) ;
	}

	public static string Load (string scene) {
		// Clearing the list drops the previous scene's behaviours, so Frame, click and kill only
		// reach the new scene's.
		MonoBehaviour.all.Clear () ;
		root = new GameObject (scene) ;
		// Root stays inactive while the builders set fields, so no Awake runs early. Activating it
		// afterwards wakes the behaviours under active objects, in component order, with their
		// references already in place.
		root.SetActive (false) ;
		if (scene == "Main") main () ; else gameplay () ;
		root.SetActive (true) ;
		// One frame runs Start and Update before the first screen is taken, so anything Start sets
		// is already visible.
		MonoBehaviour.Frame (0.1f) ;
		return screen () ;
	}

	// `NAME [ARG]` clicks a button that calls NAME, `wait SECONDS` runs frames, `kill` shoots an enemy.
	public static string Do (string line) {
		string[] words = line.Split (' ') ;
		try {
			if (words [0] == "wait") {
				// Each second is ten frames of 0.1 s: wait 2 gives Math.Round(20) = 20 frames,
				// wait 30.5 gives 305, and wait 0 runs none and just re-reads the screen.
				for (int i = 0 ; i < Math.Round (double.Parse (words [1]) * 10) ; i ++) MonoBehaviour.Frame (0.1f) ;
			} else {
				// A click or kill is followed by one frame, so Update and any due routines react
				// before the screen is read.
				if (words [0] == "kill") kill () ; else click (words) ;
				MonoBehaviour.Frame (0.1f) ;
			}
		} catch (Exception e) {
			// Method.Invoke wraps a handler's exception in TargetInvocationException, so its inner
			// message is shown. A bad number, a missing argument or no matching behaviour arrive
			// unwrapped.
			return "error: " + (e.InnerException ?? e).Message ;
		}
		// A scene asked for during this step is loaded now, and its first screen replaces this
		// one. The request is cleared before Load so it is served only once.
		string scene = SceneManager.requested ;
		SceneManager.requested = null ;
		return scene == null ? screen () : Load (scene) ;
	}

	static void click (string[] words) {
		// The first behaviour in all, in AddComponent order, with a public method of that exact
		// name gets the click. GetMethod throws AmbiguousMatchException if that type has overloads
		// of the name.
		MonoBehaviour target = MonoBehaviour.all.First (b => b.GetType ().GetMethod (words [0]) != null) ;
		MethodInfo method = target.GetType ().GetMethod (words [0]) ;
		ParameterInfo[] parameters = method.GetParameters () ;
		// Only the first parameter is filled, from words[1] through Convert.ChangeType:
		// "OnClickBuy true" passes the bool true, and "OnClickGunButton 3" passes the int 3.
		method.Invoke (target, parameters.Length == 0 ? null : new [] { Convert.ChangeType (words [1], parameters [0].ParameterType) }) ;
	}

	static void kill () {
		LevelsController level = MonoBehaviour.all.OfType<LevelsController> ().First () ;
		// The same wave LevelsController counts: the current level's wave at its levelsWave index.
		Transform wave = level.currentLevel.levelsWave [level.levelsWave].waveParent.transform ;
		// A kill deactivates the first active enemy in child order, which drops the controller's
		// count of active children by one. When none is active, nothing happens.
		Enumerable.Range (0, wave.childCount).Select (i => wave.GetChild (i).gameObject).FirstOrDefault (enemy => enemy.activeSelf)?.SetActive (false) ;
	}

	// Each active Text as `name: text`, each active Image with its sprite or fill, then the other objects that are open.
	static string screen () {
		// shown gathers Text and Image lines depth-first. open gathers every other active object
		// on one comma-separated line.
		string shown = "scene: " + root.name, open = "" ;
		void show (Transform parent) {
			for (int i = 0 ; i < parent.childCount ; i ++) {
				GameObject o = parent.GetChild (i).gameObject ;
				// An inactive object hides its whole subtree, because continue also skips the
				// recursion below.
				if (! o.activeSelf) continue ;
				Text text = o.GetComponent<Text> () ;
				Image image = o.GetComponent<Image> () ;
				float turned = o.transform.eulerAngles.y ;
				// A Text's colour is appended only when it differs from new Color(), for example
				// "Primary RGBA(1, 0.8, 0, 1)". An Image shows its sprite's name, or its
				// fillAmount when there is no sprite. Other objects show their y-angle rounded, as
				// in "carousel turned 240".
				if (text) shown += "\n" + o.name + ": " + text.text + (text.color.Equals (new Color ()) ? "" : " " + text.color) ;
				else if (image) shown += "\n" + o.name + ": " + (image.sprite ? image.sprite.name : image.fillAmount + "") ;
				else open += (open == "" ? "" : ", ") + o.name + (turned == 0 ? "" : " turned " + Math.Round (turned)) ;
				// Children of Text and Image objects are visited too, so texts inside dialogs
				// still appear.
				show (o.transform) ;
			}
		}
		show (root.transform) ;
		return shown + "\nopen: " + open ;
	}

	static GameObject add (string name, GameObject parent = null, bool active = true) {
		GameObject o = new GameObject (name) ;
		// The parent is set before SetActive, so activation is judged against the real ancestors.
		o.transform.SetParent ((parent ?? root).transform) ;
		o.SetActive (active) ;
		return o ;
	}

	/// <summary>
	/// An active object under parent (root when null), carrying a Text that starts as value.
	/// </summary>
	static Text text (string name, GameObject parent = null, string value = "") {
		Text text = add (name, parent).AddComponent<Text> () ;
		text.text = value ;
		return text ;
	}

	// The weapon shop.
	static void main () {
		// Every shop behaviour sits on root. The popups and dialogs start inactive, so they appear
		// under open only once a script activates them.
		WeaponSelection shop = root.AddComponent<WeaponSelection> () ;
		root.AddComponent<AudioSource> () ;
		root.AddComponent<MainUIController> ().storeDialog = add ("storeDialog", null, false) ;
		shop.mainCanvas = root.AddComponent<CanvasGroup> () ;
		shop.clicksound = new AudioClip { name = "click" } ;
		shop.selected = new Sprite { name = "selected" } ;
		shop.nonSelected = new Sprite { name = "nonSelected" } ;
		shop.selectedCategory = new Color (1, 0.8f, 0, 1) ;
		shop.nonSelectedCategory = new Color (1, 1, 1, 1) ;
		shop.totalCash = text ("cash") ;
		shop.primaryCategoryText = text ("primaryCategory", null, "Primary") ;
		shop.secondaryCategorytext = text ("secondaryCategory", null, "Secondary") ;
		shop.grenadesCategorytext = text ("grenadesCategory", null, "Grenades") ;
		shop.primaryGunsPanel = add ("primaryGunsPanel") ;
		shop.CanvasGroupObjet = shop.primaryGunsPanel.AddComponent<CanvasGroup> () ;
		shop.secondaryGunsPanel = add ("secondaryGunsPanel") ;
		shop.grenadesPanel = add ("grenadesPanel") ;
		shop.grenadeAmountText = text ("grenades", shop.grenadesPanel) ;
		shop.grenadePrice = 50 ;
		shop.freeCashAmount = 500 ;
		shop.primaryGuns3DParent = add ("primaryGuns3D") ;
		shop.gunParent = add ("carousel", shop.primaryGuns3DParent) ;
		shop.secondaryGuns3DParent = add ("secondaryGuns3D") ;
		shop.primaryBuyPopUp = add ("primaryBuyPopUp", null, false) ;
		shop.secondaryBuyPopUp = add ("secondaryBuyPopUp", null, false) ;
		shop.notEnoughCash = add ("notEnoughCash", null, false) ;
		// Prices are by index: primaries cost 0, 250, 400 and 800, and secondaries 0 and 150. The
		// index also becomes each gun's gunID.
		shop.primaryGuns = guns (shop, "primary", 0, 250, 400, 800) ;
		shop.secondaryGuns = guns (shop, "secondary", 0, 150) ;
		shop.weaponStatusRef = shop.primaryGuns [0] ;
	}

	// A kind's guns, with their buttons and models, sharing the buy button, lock and price panel.
	static GameObject[] guns (WeaponSelection shop, string kind, params int[] prices) {
		bool primary = kind == "primary" ;
		GameObject panel = primary ? shop.primaryGunsPanel : shop.secondaryGunsPanel ;
		// Only primary guns get a play button; for secondaries, status.playBtn stays null.
		GameObject buy = add (kind + "Buy", panel, false), play = primary ? add ("play", panel, false) : null ;
		GameObject lockIcon = add (kind + "Lock", panel, false), price = add (kind + "PricePanel", panel, false) ;
		add ("coin", price) ;
		text (kind + "Price", price) ;
		// guns, models and buttons are parallel arrays indexed by gun number.
		GameObject[] guns = new GameObject [prices.Length], models = new GameObject [prices.Length] ;
		Image[] buttons = new Image [prices.Length] ;
		for (int i = 0 ; i < prices.Length ; i ++) {
			buttons [i] = add (kind + "Button" + i, panel).AddComponent<Image> () ;
			// Primary models hang under the carousel, whose y-turn the screen prints. Secondary
			// models hang under their own parent.
			models [i] = add (kind + "Model" + i, primary ? shop.gunParent : shop.secondaryGuns3DParent) ;
			// Each WeaponStatus sits on an inactive object, so it gets Awake only once that object
			// is activated.
			guns [i] = add (kind + "Gun" + i, panel, false) ;
			WeaponStatus status = guns [i].AddComponent<WeaponStatus> () ;
			status.gunID = i ;
			status.gunPrice = prices [i] ;
			status.isPrimary = primary ;
			status.buyBtn = buy ;
			status.playBtn = play ;
			status.lockObject = lockIcon ;
			status.pricePanel = price ;
		}
		if (primary) {
			shop.primaryGuns3D = models ;
			shop.primaryBtnImage = buttons ;
		} else {
			shop.secondaryGuns3D = models ;
			shop.secondaryBtnImage = buttons ;
		}
		return guns ;
	}

	// A level: the HUD, its dialogs, the player and two levels of two waves.
	static void gameplay () {
		// All gameplay behaviours sit on root, so they wake together in the order added here when
		// root is activated.
		LevelsController level = root.AddComponent<LevelsController> () ;
		UIController ui = root.AddComponent<UIController> () ;
		ui._levelController = level ;
		ui.player = root.AddComponent<FPSPlayer> () ;
		ui.playerWeapon = root.AddComponent<PlayerWeapons> () ;
		// A chained assignment: one WeaponBehavior is both the player's current weapon and weapon,
		// holding 30 loaded and 90 spare bullets.
		WeaponBehavior weapon = ui.playerWeapon.CurrentWeaponBehaviorComponent = root.AddComponent<WeaponBehavior> () ;
		weapon.bulletsLeft = 30 ;
		weapon.bulletsToReload = 90 ;
		ui.source = root.AddComponent<AudioSource> () ;
		ui.clickSound = new AudioClip { name = "click" } ;
		ui.envoirment = add ("environment", null, false) ;
		ui.hudWaveText = text ("wave") ;
		ui.hudEnemyText = text ("enemies") ;
		ui.playerHealthText = text ("health") ;
		ui.playerHealthBar = add ("healthBar").AddComponent<Image> () ;
		ui.ammoText = text ("ammo") ;
		ui.hudHeadshotText = text ("headshots") ;
		ui.hudTimeText = text ("time") ;
		ui.waveMessage = text ("waveMessage") ;
		ui.hudLevelStar = stars ("hudStar", root) ;
		ui.headShotEffect = add ("headShotEffect", null, false) ;
		ui.levelsStartDialog = add ("startDialog", null, false) ;
		ui.startLevelText = text ("startMessage", ui.levelsStartDialog) ;
		ui.pauseDialog = add ("pauseDialog", null, false) ;
		ui.sensitivitySlider = ui.pauseDialog.AddComponent<Slider> () ;
		ui.gameOverDialog = add ("gameOverDialog", null, false) ;
		ui.gameOverMessage = text ("gameOverMessage", ui.gameOverDialog) ;
		ui.levelCompleteDialog = add ("levelCompleteDialog", null, false) ;
		ui.CashText = text ("rewardCash", ui.levelCompleteDialog) ;
		ui.headshotText = text ("rewardHeadshots", ui.levelCompleteDialog) ;
		ui.usedTimeText = text ("usedTime", ui.levelCompleteDialog) ;
		ui.playerLevelStar = stars ("star", ui.levelCompleteDialog) ;
		ui.loading = add ("loading", null, false) ;
		level.levelsReward = 100 ;
		// Entries are picked by the saved current level, so only 0 and 1 are valid. Level 1 is
		// timed at 30 seconds.
		level.levels = new [] {
			new Level { message = "Clear both waves", mode = LevelMode.FreeTime, headShotCount = 2, rewardFor1HeadShot = 20, rewardFor1SavedFriendly = 30, levelsWave = waves ("level1") },
			new Level { message = "Clear both waves in 30 seconds", mode = LevelMode.Time, levelTime = 30, headShotCount = 3, rewardFor1HeadShot = 25, rewardFor1SavedFriendly = 40, levelsWave = waves ("level2") },
		} ;
	}

	static GameObject[] stars (string name, GameObject parent) {
		// Objects name1 to name3, all inactive, so a star shows only after a script activates it.
		return new [] { 1, 2, 3 }.Select (i => add (name + i, parent, false)).ToArray () ;
	}

	static LevelsWave[] waves (string level) {
		// Two inactive wave parents per level, each holding three active enemies. LevelsController
		// ignores a wave until its parent is active.
		return new [] { 1, 2 }.Select (w => {
			GameObject parent = add (level + "Wave" + w, null, false) ;
			for (int i = 1 ; i <= 3 ; i ++) add ("enemy" + i, parent) ;
			return new LevelsWave { waveParent = parent } ;
		}).ToArray () ;
	}
}
