/*
 * Holds a static reference to the shop scene's controller and opens the store dialog when it is
 * clicked.
 */
using UnityEngine;

public class MainUIController : MonoBehaviour {

	public static MainUIController Instance ;
	public GameObject storeDialog ;

	void Awake () {
		Instance = gameObject.GetComponent<MainUIController> () ;
	}

	public void OnClickStore () {
		storeDialog.SetActive (true) ;
	}
}
