using UnityEngine ;
using Xunit ;

public class GameTests {

	public GameTests () { PlayerPrefs.DeleteAll () ; }

	static string play (string scene, params string[] lines) {
		string screen = Game.Load (scene) ;
		foreach (string line in lines) screen = Game.Do (line) ;
		return screen ;
	}

	[Fact]
	public void ShopOpensOnTheSavedGun () {
		PrefsManager.setSelectedGun (2) ;
		PrefsManager.setTotalCash (70) ;
		string screen = play ("Main", "wait 3") ;
		Assert.Contains ("primaryButton2: selected", screen) ;
		Assert.Contains ("primaryPrice: 400", screen) ;
		Assert.Contains ("primaryLock", screen) ;
		Assert.Contains ("cash: 70", screen) ;
		Assert.Contains ("grenades: 0", play ("Main", "onClickGunsCatoguryButton Grenades")) ;
	}
}
