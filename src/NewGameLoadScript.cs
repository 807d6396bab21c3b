/*
 * A new-game confirmation popup. Start shows Japanese or English text by system language.
 * OnNewGame plays a sound, asks the title manager to start a new game and closes the popup. OnNo
 * plays the cancel sound and closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGameLoadScript : MonoBehaviour
{

	[SerializeField]
	private GameObject _textObj				= null;
	[SerializeField]
	private GameObject _title				= null;
	[SerializeField]
	public string  titleStr 				= string.Empty;
	[SerializeField]
	public string  textStr 					= string.Empty;
	[SerializeField]
	public string  titleStrEng			    = string.Empty;
	[SerializeField]
	public string  textStrEng 				= string.Empty;


	void Start()
    {

		if( Application.systemLanguage == SystemLanguage.Japanese ){
			this._textObj.GetComponent<Text>().text = this.textStr;
			this._title.GetComponent<Text>().text = this.titleStr;
		}else{
			// Only this non-Japanese branch swaps the YES/NO children to English sprites; Japanese
			// keeps the prefab's own.
			this._textObj.GetComponent<Text>().text = this.textStrEng;
			this._title.GetComponent<Text>().text = this.titleStrEng;

            // 画像差し替え
            SetAtlasSprite.SetSprite(this.transform.FindChild("YES").gameObject, "UI/UIAtlas", "btn_yes_english");
            SetAtlasSprite.SetSprite(this.transform.FindChild("NO").gameObject, "UI/UIAtlas", "btn_no_english");


        }
    }

    public void OnNewGame(){
        SoundManager.Instance.PlaySE(define.SoundOpenMenu, 1f);
		GameObject.Find("Manager").GetComponent<TitleManager>().StartNewGame();
		Destroy( this.gameObject );
    }
	public void OnNo(){
        SoundManager.Instance.PlaySE(define.SoundCancel, 1f);
		Destroy( this.gameObject );
	}
}
