// Stand-in for the first-person controller package the game is built on: the fields the HUD reads.
using UnityEngine ;

public class FPSPlayer : MonoBehaviour {
	public float hitPoints = 100 ;
}

public class PlayerWeapons : MonoBehaviour {
	public WeaponBehavior CurrentWeaponBehaviorComponent ;
}

public class WeaponBehavior : MonoBehaviour {
	public int bulletsLeft, bulletsToReload ;
}
