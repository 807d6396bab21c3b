/*
 * Handles taps on picture frame "1", building on PictureFrameScript. Start draws whatever picture
 * is stored for slot "1", and OnFrame picks a popup according to the item the player holds. Each
 * popup's OnSelect later calls one of the three Select methods here, which update GameData's
 * picture dictionary and inventory and redraw the frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class OneFrameScript : PictureFrameScript {

	void Start () {
		SetPictureSprite("1");
	}
	
	public void OnFrame(){
		
		// Ignores taps while touch is disabled.
		if(!GameData.Instance.CanTouchFlg){
			return;
		}

		// A held picture is offered for hanging and a held item_bar offers removing the frame.
		// With neither held, the current picture is offered for removal, or a text event plays if
		// the slot is empty.
		if(isPicture(GameData.Instance.SetItem)){
			
			GameObject prefab = CreateSetingPicturePop();
			prefab.GetComponent<SetPicturePopupScript>().func = SelectPopupCallback;
			prefab.GetComponent<SetPicturePopupScript>().SetPicture();
		}else if(GameData.Instance.SetItem.Equals("item_bar")){
			GameObject prefab = CreateRemoveFramePop();
			prefab.GetComponent<SetPicturePopupScript>().func = SelectRemoevFramePopupCallback;
			prefab.GetComponent<SetPicturePopupScript>().RemoeveFrame();
		}else{
			var picDic = GameData.Instance.GetPictureDic();

			if(string.Empty != picDic["1"]){
				GameObject prefab = CreateRemovePicturePop();
				prefab.GetComponent<SetPicturePopupScript>().func = SelectRemovePopupCallback;
				prefab.GetComponent<SetPicturePopupScript>().RemovePicture("1");
			}else{
				GameObject.Find("Manager").GetComponent<EventManager>().SetEvent("TEXT_EXHIBITION_II_ONE_FRAME");
			}
		
		}
	}
	
	/// <summary>
	/// Acts only on Yes. Any picture already in slot "1" is passed to SetItemFlg before the held
	/// item replaces it, and the held item is then removed through DeleteItem.
	/// </summary>
	void SelectPopupCallback(bool isYes){
		
		if(isYes){
			// 前の画像があれば、添付解除
			var picDic = GameData.Instance.GetPictureDic();
			if(string.Empty != picDic["1"]){
				GameData.Instance.SetItemFlg(picDic["1"]);
			}	
			SoundManager.Instance.PlaySE(define.SoundPuzzleClear, 1.0f);
			
			GameData.Instance.SetPictureDic("1",GameData.Instance.SetItem);
			
			SetPictureSprite("1");

			GameObject.Find("Manager").GetComponent<EventManager>().DeleteItem(GameData.Instance.SetItem,false);
		}
	}
	
	void SelectRemovePopupCallback(bool isYes){
		
		if(isYes){
			// Hides the image directly instead of calling SetPictureSprite; the slot is cleared in
			// GameData right after.
			transform.FindChild("FRAME/Picture1").GetComponent<Image>().enabled = false;
			var picDic = GameData.Instance.GetPictureDic();
			
				GameData.Instance.SetItemFlg(picDic["1"]);
			
			GameData.Instance.SetPictureDic("1",string.Empty);
			
		}
	}

	/// <summary>
	/// Frees any hanging picture the same way as the other callbacks, then sets the frame flag and
	/// starts its event if SetEvent accepts it.
	/// </summary>
	void SelectRemoevFramePopupCallback(bool isYes){
		
		if(isYes){
			// 前の画像があれば、添付解除
			var picDic = GameData.Instance.GetPictureDic();
			
			if(string.Empty != picDic["1"]){
				GameData.Instance.SetItemFlg(picDic["1"]);
				GameData.Instance.SetPictureDic("1",string.Empty);
			}
			
			GameData.Instance.SetEventFlg("FLG_EXHIBITION_II_GET_ONE_FRAME");
			if(GameObject.Find("Manager").GetComponent<EventManager>().SetEvent("EVENT_EXHIBITION_II_GET_ONE_FRAME")){
				GameObject.Find("Manager").GetComponent<EventManager>().StartEvent();
			}
		}
	}
}
