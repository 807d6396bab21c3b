/*
 * Confirmation popup used by the picture frames. A caller assigns func, then calls SetPicture,
 * RemovePicture, RemoeveFrame or SetBigFramePicture to fill in the message, and the Yes/No buttons
 * go to OnSelect. Each text builder turns picture item keys into display names with the same
 * four-case switch, and an unknown key adds no name.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetPicturePopupScript : MonoBehaviour {

	public delegate void funcDelegate(bool isYes);
	/// <summary>
	/// Must be set before OnSelect runs, because it is invoked without a null check.
	/// </summary>
	public funcDelegate func = null;

	void Start () {
	
	}

	/// <summary>
	/// Always reads slot "1". When that slot holds a picture, its name and a remove phrase with a
	/// newline come first, followed by the held item's name and the closing question.
	/// </summary>
	public void SetPicture(){
		string text = string.Empty;
		var picture_dic = GameData.Instance.GetPictureDic();
		if(string.Empty != picture_dic["1"]){
			switch(picture_dic["1"]){
			case "item_picture_portrait":
				text = "肖像画";
				break;
			case "item_picture_dogroom":
				text = "イヌの絵";
				break;
			case "item_picture_crucifixion":
				text = "磔(はりつけ)の絵";
				break;
			case "item_picture_playroom":
				text = "プレイルームの絵";
				break;
			default:
				break;
			}
			text += "を外して\n";
		}

		switch(GameData.Instance.SetItem){
			case "item_picture_portrait":
				text += "肖像画";
				break;
			case "item_picture_dogroom":
				text += "イヌの絵";
				break;
			case "item_picture_crucifixion":
				text += "磔(はりつけ)の絵";
				break;
			case "item_picture_playroom":
				text += "プレイルームの絵";
				break;
			default:
				break;
		}

		transform.FindChild("Text").GetComponent<Text>().text = text+"を飾りますか？";
	}
	
	/// <summary>
	/// Names the picture in slot no; an empty slot leaves only the fixed question text.
	/// </summary>
	public void RemovePicture(string no){
		string text = string.Empty;
		var picture_dic = GameData.Instance.GetPictureDic();
		if(string.Empty != picture_dic[no]){
			switch(picture_dic[no]){
			case "item_picture_portrait":
				text = "肖像画";
				break;
			case "item_picture_dogroom":
				text = "イヌの絵";
				break;
			case "item_picture_crucifixion":
				text = "磔(はりつけ)の絵";
				break;
			case "item_picture_playroom":
				text = "プレイルームの絵";
				break;
			default:
				break;
			}
		}
		transform.FindChild("Text").GetComponent<Text>().text = text+"を\n外しますか？";
	}
	
	public void RemoeveFrame(){

		transform.FindChild("Text").GetComponent<Text>().text = "額縁を外しますか？";
	}
	
	/// <summary>
	/// Plays the Yes or No sound, passes the choice to func and then destroys the popup, so each
	/// popup answers only once.
	/// </summary>
	public void OnSelect(bool isYes){
		if(isYes){
			SoundManager.Instance.PlaySE(define.SoundOpenMenu,1.0f);
		}else{
			SoundManager.Instance.PlaySE(define.SoundMenuCommon,1.0f);
		}

		func(isYes);
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Like SetPicture but for any slot no; an empty slot adds a bare newline so the text keeps the
	/// same number of lines. Slots "1" to "4" map to symbol_spade, symbol_diamond, symbol_triangle
	/// and symbol_playroom, which are drawn on the Mark image from Event/ExhibitionIIAtlas2.
	/// </summary>
	public void SetBigFramePicture(string no){
		string text = string.Empty;
		var picture_dic = GameData.Instance.GetPictureDic();
		if(string.Empty != picture_dic[no]){
			switch(picture_dic[no]){
				case "item_picture_portrait":
					text = "肖像画";
					break;
				case "item_picture_dogroom":
					text = "イヌの絵";
					break;
				case "item_picture_crucifixion":
					text = "磔(はりつけ)の絵";
					break;
				case "item_picture_playroom":
					text = "プレイルームの絵";
					break;
				default:
					break;
			}
			text += "を外して\n";
		}else{
			text += "\n";
		}
		
		string symbol_no = string.Empty;
		if(no.Equals("1")){
			symbol_no = "symbol_spade";
		}else if(no.Equals("2")){
			symbol_no = "symbol_diamond";
		}else if(no.Equals("3")){
			symbol_no = "symbol_triangle";
		}else if(no.Equals("4")){
			symbol_no = "symbol_playroom";
		}


		transform.FindChild("Mark").GetComponent<Image>().enabled = true;
		SetAtlasSprite.SetSprite(transform.FindChild("Mark").gameObject,"Event/ExhibitionIIAtlas2",symbol_no,true);

		text += "          に\n";
		
		switch(GameData.Instance.SetItem){
			case "item_picture_portrait":
				text += "肖像画";
				break;
			case "item_picture_dogroom":
				text += "イヌの絵";
				break;
			case "item_picture_crucifixion":
				text += "磔(はりつけ)の絵";
				break;
			case "item_picture_playroom":
				text += "プレイルームの絵";
				break;
			default:
				break;
		}

		transform.FindChild("Text").GetComponent<Text>().text = text+"を飾りますか？";
	}
}
