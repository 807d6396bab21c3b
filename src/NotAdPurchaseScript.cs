/*
 * Popup handlers: OnNo just closes the popup, Close also calls OnClose on the HintScript at
 * UICanvas/HintPop, and NotRestoreData swaps the main panel for the no-purchase panel.
 */
using UnityEngine;

public class NotAdPurchaseScript : MonoBehaviour {

	[SerializeField]
	private GameObject MainPop;
	[SerializeField]
	private GameObject NoPurchasePop;

	public void OnYes(){

	}

	public void OnNo(){

		Destroy(this.gameObject);
	}
	
	public void Close(){
		GameObject.Find("UICanvas/HintPop").GetComponent<HintScript>().OnClose();
		Destroy(this.gameObject);
	}


	public void OnRestore(){
	}

	public void NotRestoreData(){
		MainPop.SetActive(false);
		NoPurchasePop.SetActive(true);

	}
}
