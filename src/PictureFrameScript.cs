/*
 * Shared base for picture frame objects. SetPictureSprite draws a slot's stored picture and
 * isPicture recognises the four picture item keys. The three Create methods spawn a popup for the
 * current place under UICanvas and return it, so the caller can set its callback and text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PictureFrameScript : MonoBehaviour {

	/// <summary>
	/// no is both the GameData picture dictionary key and the suffix of the child
	/// FRAME/Picture{no}; an empty entry hides the image.
	/// </summary>
	public void SetPictureSprite(string no){
		var picDic = GameData.Instance.GetPictureDic();
		if(string.Empty == picDic[no]){
			transform.FindChild("FRAME/Picture"+no).GetComponent<Image>().enabled = false;
		}else{
			string sprite_no = string.Empty;
			// Example: "item_picture_dogroom" gives "04", so sprite exhibition_two_frame_04 is
			// loaded from Event/ExhibitionIIAtlas1. Any other key hides the image and, with
			// sprite_no left empty, returns below.
			switch(picDic[no]){
			case "item_picture_portrait":
				sprite_no = "06";
				break;
			case "item_picture_dogroom":
				sprite_no = "04";
				break;
			case "item_picture_crucifixion":
				sprite_no = "05";
				break;
			case "item_picture_playroom":
				sprite_no = "07";
				break;
			default:
					transform.FindChild("FRAME/Picture"+no).GetComponent<Image>().enabled = false;
					break;
			}
			
			if(string.Empty == sprite_no){
				return;
			}
			
			transform.FindChild("FRAME/Picture"+no).GetComponent<Image>().enabled = true;
			SetAtlasSprite.SetSprite(transform.FindChild("FRAME/Picture"+no).gameObject,"Event/ExhibitionIIAtlas1","exhibition_two_frame_"+sprite_no);
		}
	}

	/// <summary>
	/// True only for the same four keys that SetPictureSprite can draw.
	/// </summary>
	public bool isPicture(string item){
		if(item.Equals("item_picture_portrait")){
			return true;
		}else if(item.Equals("item_picture_dogroom")){
			return true;
		}else if(item.Equals("item_picture_crucifixion")){
			return true;
		}else if(item.Equals("item_picture_playroom")){
			return true;
		}

		return false;
	}
	
	public GameObject CreateSetingPicturePop(){
		string key_now = GameData.Instance.GetNowPlaceKey();
		
		// The prefab path includes the current place key, so each place needs its own copy under
		// Prefabs/{key}.
		var pre = Resources.Load<GameObject>("Prefabs/"+key_now+"/PREFAB_SET_PICTURE_POPUP");
		var popup = Instantiate(pre,Vector3.zero,Quaternion.identity);
		popup.name = "PREFAB_SET_PICTURE_POPUP";
		// Passing false keeps the prefab's local layout relative to the canvas.
		popup.transform.SetParent(GameObject.Find("UICanvas").transform,false);
		
		return popup;
	}

	public GameObject CreateRemoveFramePop(){
		string key_now = GameData.Instance.GetNowPlaceKey();
		
		var pre = Resources.Load<GameObject>("Prefabs/"+key_now+"/PREFAB_REMOVE_FRAME_POPUP");
		var popup = Instantiate(pre,Vector3.zero,Quaternion.identity);
		popup.name = "PREFAB_REMOVE_FRAME_POPUP";
		popup.transform.SetParent(GameObject.Find("UICanvas").transform,false);
		
		return popup;
	}
	
	public GameObject CreateRemovePicturePop(){
		string key_now = GameData.Instance.GetNowPlaceKey();
		
		var pre = Resources.Load<GameObject>("Prefabs/"+key_now+"/PREFAB_REMOVE_PICTURE_POPUP");
		var popup = Instantiate(pre,Vector3.zero,Quaternion.identity);
		popup.name = "PREFAB_REMOVE_PICTURE_POPUP";
		popup.transform.SetParent(GameObject.Find("UICanvas").transform,false);
		
		return popup;
	}
	
}
