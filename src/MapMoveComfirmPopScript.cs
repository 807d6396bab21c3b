/*
 * A map-move confirmation popup. On Start it chooses its title, body text and yes/no sprites by
 * system language. The device set to Japanese gets the Japanese strings and plain sprites; every
 * other language gets the English strings and the "_english" sprites. All four strings are set in
 * the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapMoveComfirmPopScript : MonoBehaviour
{

	[SerializeField]
	private GameObject _textObj		= null;
	[SerializeField]
	private GameObject _titleObj     = null;
    [SerializeField]
    private GameObject _noBtn        = null;
    [SerializeField]
    private GameObject _yesBtn       = null;
    [SerializeField]
    public string  titleStr         = string.Empty;
    [SerializeField]
    public string  textStr          = string.Empty;
    [SerializeField]
    public string  titleStrEng      = string.Empty;
    [SerializeField]
    public string  textStrEng       = string.Empty;


    void Start()
    {

		// Any non-Japanese language, not only English, takes the English branch.
		if( Application.systemLanguage == SystemLanguage.Japanese ){
			this._textObj.GetComponent<Text>().text = this.textStr;
			this._titleObj.GetComponent<Text>().text = this.titleStr;

            SetAtlasSprite.SetSprite(this._yesBtn, "UI/UIAtlas", "btn_yes");
            SetAtlasSprite.SetSprite(this._noBtn, "UI/UIAtlas", "btn_no");

        }else{
			this._textObj.GetComponent<Text>().text = this.textStrEng;
			this._titleObj.GetComponent<Text>().text = this.titleStrEng;

            SetAtlasSprite.SetSprite(this._yesBtn, "UI/UIAtlas", "btn_yes_english");
            SetAtlasSprite.SetSprite(this._noBtn, "UI/UIAtlas", "btn_no_english");
        }
    }
}
