/*
 * Two-button prompt: OnShop asks the TitleManager on Manager to show the shop and then closes,
 * while OnNo only closes; each plays its own sound first.
 */
using UnityEngine;

public class NotPurchaseSaveScript : MonoBehaviour {

	public void OnShop(){
		SoundManager.Instance.PlaySE(define.SoundOpenMenu,1.0f);
		GameObject.Find("Manager").GetComponent<TitleManager>().DisplayShop();
		Destroy(this.gameObject);
	}
	
	public void OnNo(){
		SoundManager.Instance.PlaySE(define.SoundMenuCommon,1.0f);
		
		Destroy(this.gameObject);
	}
}
