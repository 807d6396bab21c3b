/*
 * Fills a yes/no pop once, at Start. A Japanese system language gets textStr and the plain YES/NO
 * sprites; any other language gets textStrEng and the _english sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackTitlePopScript : MonoBehaviour
{
	[SerializeField] GameObject _textObj;
	/// <summary>
	/// Both texts come from the Inspector; only the one matching the system language is shown.
	/// </summary>
	[SerializeField] public string textStr = string.Empty;
	[SerializeField] public string textStrEng = string.Empty;
	// Use this for initialization

	void Start()
	{
		if( SystemLanguage.Japanese == Application.systemLanguage )
		{
			_textObj.GetComponent <Text>().text = textStr;
			SetAtlasSprite.SetSprite( transform.FindChild( "YES" ).gameObject, "UI/UIAtlas", "btn_yes" );
			SetAtlasSprite.SetSprite( transform.FindChild( "NO" ).gameObject, "UI/UIAtlas", "btn_no" );
		}
		else
		{
			_textObj.GetComponent <Text>().text = textStrEng;
			SetAtlasSprite.SetSprite( transform.FindChild( "YES" ).gameObject, "UI/UIAtlas", "btn_yes_english" );
			SetAtlasSprite.SetSprite( transform.FindChild( "NO" ).gameObject, "UI/UIAtlas", "btn_no_english" );
		}
	}
}
