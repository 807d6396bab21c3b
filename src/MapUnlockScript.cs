/*
 * On Start, shows the inspector-set title and body in Japanese when the system language is
 * Japanese, and the English pair for every other language.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapUnlockScript : MonoBehaviour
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
			this._textObj.GetComponent<Text>().text = this.textStrEng;
			this._title.GetComponent<Text>().text = this.titleStrEng;
		}

    }
}
