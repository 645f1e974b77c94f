/*
 * Runs the weapon shop screen: category tabs, primary and secondary gun pickers, a rotating 3D gun
 * carousel, buying with confirmation popups, grenade purchases and free cash from a rewarded
 * video. Selecting a gun only activates its panel object; that object's WeaponStatus.OnEnable
 * saves the gun as selected in PrefsManager and stores itself in selectedWeapon or
 * selectedSecondary, which the buy handlers read for the price. The GunsUI coroutine turns the
 * carousel to the chosen index, then sets the lock from the saved selection. Popups disable
 * mainCanvas and each close handler re-enables it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI ;

using System;

public class WeaponSelection : MonoBehaviour {

	/// <summary>
	/// Static, so it keeps its value across scene loads; Start clears it the first time a
	/// WeaponSelection starts.
	/// </summary>
	public static bool isStartGame = true ;

	[Header("Primary Guns Data")]
	public Text primaryCategoryText ;
	public GameObject primaryGunsPanel ;
	public GameObject primaryGuns3DParent ;

	public GameObject[] primaryGuns ;
	public GameObject[] primaryGuns3D ;
	public Image[] primaryBtnImage ;

	[Header("Secondary Guns Data")]
	public Text secondaryCategorytext ;
	public GameObject secondaryGunsPanel ;
	public GameObject secondaryGuns3DParent ;
	public GameObject[] secondaryGuns ;
	public GameObject[] secondaryGuns3D ;
	public Image[] secondaryBtnImage ;

	[Header("Grenades Data")]
    public Text grenadesCategorytext ;
	public GameObject grenadesPanel ;
	public Text grenadeAmountText ;
	public int grenadePrice ;

	public Text totalCash ;
	public int freeCashAmount ;
	[HideInInspector]
	public WeaponStatus selectedWeapon;
	[HideInInspector]
	public WeaponStatus selectedSecondary;
	public CanvasGroup mainCanvas ;
	public GameObject primaryBuyPopUp ;
	public GameObject secondaryBuyPopUp ;
	public GameObject notEnoughCash ;
    


	public static WeaponSelection instance ;
    public AudioClip clicksound;
	public CanvasGroup CanvasGroupObjet;
	/// <summary>
	/// Shows the Primary tab and hides every gun object and button highlight; Start then enables
	/// only the saved gun.
	/// </summary>
	void Awake () 
	{
		instance = gameObject.GetComponent<WeaponSelection> () ;
		primaryGunsPanel.SetActive (true);
		secondaryGunsPanel.SetActive (false);
		grenadesPanel.SetActive (false);
		primaryCategoryText.color = selectedCategory ;
		secondaryCategorytext.color = nonSelectedCategory ;
		grenadesCategorytext.color = nonSelectedCategory ;
		primaryGuns3DParent.SetActive (true);
		secondaryGuns3DParent.SetActive (false);

		for(int i = 0 ; i < primaryGuns.Length ; i ++){
			primaryGuns [i].SetActive (false) ;
		}
		for(int i = 0 ; i < primaryBtnImage.Length ; i ++){
			primaryBtnImage [i].sprite = nonSelected ;
		}

		for(int i = 0 ; i < secondaryGuns.Length ; i ++){
			secondaryGuns [i].SetActive (false) ;
		}
		for(int i = 0 ; i < secondaryBtnImage.Length ; i ++){
			secondaryBtnImage [i].sprite = nonSelected ;
		}
    }
    /// <summary>
    /// Plays the click only when the stored Sounds setting is exactly the string True.
    /// </summary>
    public void sounds()
    {
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            GetComponent<AudioSource>().PlayOneShot(clicksound);
        }
    }

    /// <summary>
    /// Runs after Awake and before Start, turning the carousel from index 0 to the saved gun; a
    /// saved index of 0 returns at once.
    /// </summary>
    void OnEnable(){
		StartCoroutine (GunsUI (0, PrefsManager.getSelectedGun ()));
	}

	void Start () 
	{
        // Activating the saved gun runs its WeaponStatus.OnEnable, which writes the selection and
        // sets selectedWeapon before the next lines refresh it again.
        primaryGuns [PrefsManager.getSelectedGun ()].SetActive (true);
        primaryBtnImage [PrefsManager.getSelectedGun ()].sprite = selected;
        selectedWeapon = primaryGuns [PrefsManager.getSelectedGun ()].GetComponent<WeaponStatus> ();
        selectedWeapon.updateGunStatus (PrefsManager.getSelectedGun (),true);
        grenadeAmountText.text = PrefsManager.getGrenadesAmount ().ToString ();
		if (isStartGame) {
            isStartGame = false ;
		}
        
    }

	/// <summary>
	/// Cash is re-read every frame, so purchases and rewards appear without an explicit refresh.
	/// </summary>
	void Update(){
		totalCash.text = PrefsManager.getTotalCash ().ToString ();
	}

	/// <summary>
	/// Resets all tabs, panels and 3D parents, then turns on only the matching one; an unknown
	/// string leaves everything hidden. Grenades has no 3D parent.
	/// </summary>
	public void onClickGunsCatoguryButton(string category){
		primaryCategoryText.color = nonSelectedCategory ;
		secondaryCategorytext.color = nonSelectedCategory ;
		grenadesCategorytext.color = nonSelectedCategory ;
		primaryGunsPanel.SetActive (false);
		secondaryGunsPanel.SetActive (false);
		grenadesPanel.SetActive (false);
		primaryGuns3DParent.SetActive (false);
		secondaryGuns3DParent.SetActive (false);
        switch (category){
			case "Primary":
			primaryGunsPanel.SetActive (true);
			primaryCategoryText.color = selectedCategory ;
			primaryGuns3DParent.SetActive (true);
			break;
			case "Secondary":
			secondaryGunsPanel.SetActive (true);
			secondaryCategorytext.color = selectedCategory ;
			secondaryGuns3DParent.SetActive (true);
			break;
			case "Grenades":
			grenadesPanel.SetActive (true);
			grenadesCategorytext.color = selectedCategory ;
			break;
		}
	}

	public void OnClickGunButton(int gunIndex){
		// Read before the new gun is activated, because its WeaponStatus.OnEnable overwrites the
		// saved selection with gunIndex.
		int previousIndex = PrefsManager.getSelectedGun () ;
		Debug.Log (previousIndex + "PREVIOUS INDEX");
		// primaryGuns3D must be at least as long as primaryGuns, since both are indexed by i.
		for(int i = 0 ; i < primaryGuns.Length ; i ++){
			primaryGuns [i].SetActive (false) ;
			primaryGuns3D [i].SetActive (false);
		}
		for(int i = 0 ; i < primaryBtnImage.Length ; i ++){
			primaryBtnImage [i].sprite = nonSelected ;
		}
		primaryBtnImage [gunIndex].sprite = selected ;
		primaryGuns [gunIndex].SetActive (true) ;
		StartCoroutine (GunsUI (previousIndex, gunIndex));
	}

	/// <summary>
	/// No carousel turn here; enabling the gun runs WeaponStatus.OnEnable, which saves it as the
	/// selected secondary and shows its 3D model.
	/// </summary>
	public void OnClickSecondaryGunButton(int gunIndex){
		for(int i = 0 ; i < secondaryGuns.Length ; i ++){
			secondaryGuns [i].SetActive (false) ;
			secondaryGuns3D [i].SetActive (false);
		}
		for(int i = 0 ; i < secondaryBtnImage.Length ; i ++){
			secondaryBtnImage [i].sprite = nonSelected ;
		}
		secondaryBtnImage [gunIndex].sprite = selected ;
		secondaryGuns [gunIndex].SetActive (true) ;

	}

	/////////GUNS UI

	public GameObject gunParent;
	public GameObject weaponStatusRef;
	/// <summary>
	/// Rotates gunParent about Y from its current angle to the slot for currentIndex in 0.05 s
	/// steps, with the canvas group non-interactable until it finishes.
	/// </summary>
	IEnumerator GunsUI(int previousIndex, int currentIndex ){

		if (previousIndex == currentIndex) {
			Debug.Log ("same indexes");
			yield break;
		}

		CanvasGroupObjet.interactable = false;
			weaponStatusRef.GetComponent<WeaponStatus> ().lockObject.SetActive (false);

		float timeCount = 0;
		float targetAngle = 0;
		float currentAngle = gunParent.transform.rotation.eulerAngles.y;
		float speed = 0;


		// Slots are 360/(Length-1) degrees apart using integer division, offset by one slot: with
		// 5 guns the spacing is 90, so index 3 targets 180 and index 0 targets -90.
		targetAngle = (currentIndex - 1) * (360 / (primaryGuns.Length - 1));
		// About 0.01 s per degree of travel: from 0 to 180, speed is 5/180 ≈ 0.028, so about 36
		// steps or roughly 1.8 s. Equal angles divide by zero and give infinity, so the loop ends
		// after one step as Lerp clamps t.
		speed = 5 / (currentAngle - targetAngle);

		if (speed < 0) {
			speed *= -1;
		}
		if (speed == 0) {
			speed = 0.1f;
		}
		Debug.Log ("speed :" + speed);
		Debug.Log ("Target angle :" + targetAngle);
		Debug.Log ("currentangle :" + currentAngle);
		
		do {
			Debug.Log ("came here");
			timeCount = timeCount + speed;
			float yRotation = Mathf.Lerp (currentAngle, targetAngle, timeCount);
			gunParent.transform.eulerAngles = new Vector3 (gunParent.transform.rotation.x, yRotation, gunParent.transform.rotation.z);
			yield return new WaitForSeconds (0.05f);
		} while (timeCount < 1);


		// The lock follows the saved selection, which WeaponStatus.OnEnable has already updated.
		if (PrefsManager.getGunStatus (PrefsManager.getSelectedGun ()) == PrefsManager.unLocked) {
			weaponStatusRef.GetComponent<WeaponStatus> ().lockObject.SetActive (false);
		} else {
			weaponStatusRef.GetComponent<WeaponStatus> ().lockObject.SetActive (true);
		}
		CanvasGroupObjet.interactable = true;

	}
	public Sprite selected;
	public Sprite nonSelected ;
	public Color selectedCategory ;
	public Color nonSelectedCategory ;



	/// <summary>
	/// Compares stored cash with the selected gun's price; either outcome opens a popup and blocks
	/// mainCanvas until it is closed.
	/// </summary>
	public void OnClickBuy(bool isPrimary){
		if (isPrimary) {
			if (PrefsManager.getTotalCash () >= selectedWeapon.gunPrice) {
				primaryBuyPopUp.SetActive (true);
				mainCanvas.interactable = false;
			} else {
				notEnoughCash.SetActive (true);
				mainCanvas.interactable = false;
			}
		} else {
			if (PrefsManager.getTotalCash () >= selectedSecondary.gunPrice) {
				secondaryBuyPopUp.SetActive (true);
				mainCanvas.interactable = false;
			} else {
				notEnoughCash.SetActive (true);
				mainCanvas.interactable = false;
			}
		}
	}
	/// <summary>
	/// Passes the negated price to setTotalCash, unlocks the gun saved as selected and refreshes
	/// its buy, lock and play widgets.
	/// </summary>
	public void OnClickYes(bool isPrimary){
		if (isPrimary) {
			PrefsManager.setTotalCash (-selectedWeapon.gunPrice);
			PrefsManager.setGunStatus (PrefsManager.getSelectedGun(), PrefsManager.unLocked);
			selectedWeapon.updateGunStatus (PrefsManager.getSelectedGun (),true);
			primaryBuyPopUp.SetActive (false);
			mainCanvas.interactable = true;
		} else {
			PrefsManager.setTotalCash (-selectedSecondary.gunPrice);
			PrefsManager.setSecondaryStatus (PrefsManager.getSelectedSecondary(), PrefsManager.unLocked);
			selectedSecondary.updateGunStatus (PrefsManager.getSelectedSecondary (),false);
			secondaryBuyPopUp.SetActive (false);
			mainCanvas.interactable = true;
		}
	}
	public void OnClickNo(bool isPrimary){
		if (isPrimary) {
			primaryBuyPopUp.SetActive (false);
			mainCanvas.interactable = true;
		} else {
			secondaryBuyPopUp.SetActive (false);
			mainCanvas.interactable = true;
		}
}

	public void OnClickNotEnoughCashOK(){
		notEnoughCash.SetActive (false);
		mainCanvas.interactable = true;
	}

	/// <summary>
	/// Closes the popup, then hands off to the main UI store.
	/// </summary>
	public void OnClickNotEnoughStore(){
		notEnoughCash.SetActive (false);
		mainCanvas.interactable = true;
		MainUIController.Instance.OnClickStore();
	}

	/// <summary>
	/// Deducts grenadePrice, calls setGrenadesAmount with 1 and redisplays the stored count;
	/// without enough cash the not-enough popup opens instead.
	/// </summary>
	public void OnClickBuyGrenade(){
		if (PrefsManager.getTotalCash () >= grenadePrice) {
			PrefsManager.setTotalCash (-grenadePrice);
			PrefsManager.setGrenadesAmount (1);
			grenadeAmountText.text = PrefsManager.getGrenadesAmount ().ToString();
		} else {
			notEnoughCash.SetActive (true);
			mainCanvas.interactable = false;
		}
	}

	public void OnClickFreeCash()
	{
        ShowRewardedAd();
    }
    /// <summary>
    /// setTotalCash(freeCashAmount) is handed to AddsManager as the rewarded-video callback rather
    /// than called here.
    /// </summary>
    public void ShowRewardedAd()
    {
        AddsManager.Instance.ShowRewardedVideo (() => PrefsManager.setTotalCash (freeCashAmount));
    }

}
