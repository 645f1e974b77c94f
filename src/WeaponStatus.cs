/*
 * Drives one gun entry in the shop. Enabling it saves its gunID as the selected primary or
 * secondary in PrefsManager, refreshes its widgets and registers it with WeaponSelection, which
 * reads gunPrice from it; secondary entries also show their 3D model.
 */
using UnityEngine;
using UnityEngine.UI ;

public class WeaponStatus : MonoBehaviour {

	public int gunID ;
	public int gunPrice ;
	public GameObject buyBtn ;
	public GameObject playBtn ;
	public GameObject lockObject ;
	public GameObject pricePanel ;
	public bool isPrimary = true ; 
	// Use this for initialization
	void OnEnable () {
		if (isPrimary) {
			PrefsManager.setSelectedGun (gunID);
			updateGunStatus (gunID,true);
			if (WeaponSelection.instance) {
				WeaponSelection.instance.selectedWeapon = gameObject.GetComponent<WeaponStatus> ();
			}
		} else {
			PrefsManager.setSelectedSecondary(gunID);
			updateGunStatus (gunID,false);
			if (WeaponSelection.instance) {
				WeaponSelection.instance.selectedSecondary = gameObject.GetComponent<WeaponStatus> ();
				WeaponSelection.instance.secondaryGuns3D [gunID].SetActive (true);
			}
		}
	}

	/// <summary>
	/// Unlocked guns hide buy, lock and price; locked ones show them and write gunPrice into the
	/// Text on the price panel's second child. Only the primary branch toggles playBtn.
	/// </summary>
	public void updateGunStatus(int gunID,bool isPrimary){
		if (isPrimary) {
			if (PrefsManager.getGunStatus (gunID) == PrefsManager.unLocked) {
				buyBtn.SetActive (false);
				lockObject.SetActive (false);
				pricePanel.SetActive (false);
				playBtn.SetActive (true);
			} else {
				buyBtn.SetActive (true);
				lockObject.SetActive (true);
				pricePanel.SetActive (true);
				pricePanel.transform.GetChild (1).GetComponent<Text> ().text = gunPrice.ToString ();
				playBtn.SetActive (false);
			}
		} else {
			if (PrefsManager.getSecondaryStatus (gunID) == PrefsManager.unLocked) {
				buyBtn.SetActive (false);
				pricePanel.SetActive (false);
				lockObject.SetActive (false);

			} else {
				buyBtn.SetActive (true);
				lockObject.SetActive (true);
				pricePanel.SetActive (true);
				pricePanel.transform.GetChild (1).GetComponent<Text> ().text = gunPrice.ToString ();
			}
		}
	}
}
