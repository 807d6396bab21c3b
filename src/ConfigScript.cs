/*
 * Settings popup. Start picks Japanese or English labels and button sprite names by system
 * language, then draws the BGM and SE buttons from the GameData flags. OnToggleClick flips a flag
 * and swaps its button to the on or off sprite name chosen in Start, so Start must run before any
 * click. OnTop shows a confirmation popup whose answer either fades out and loads a scene after a
 * second or hides the popup again. When the title screen object is present, the back-to-title
 * button is disabled and closing just destroys this popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class ConfigScript : MonoBehaviour {
	/// <summary>
	/// Sprite names and labels filled in by Start; they stay empty until Start runs.
	/// </summary>
	string onStr = string.Empty;
	string offStr = string.Empty;
	string bgmstr = string.Empty;
	string sestr = string.Empty;
	string backStr = string.Empty;
	[SerializeField] GameObject TopPopObj;
	[SerializeField] GameObject _backTitleObj;

	void Start () {

		if (Application.systemLanguage == SystemLanguage.Japanese) {
			onStr = "byn_on";
			offStr = "byn_off";
			bgmstr = "音楽";
			sestr = "効果音";
			backStr = "btn_title";

			transform.FindChild ("Title").gameObject.GetComponent<Text> ().text = "せってい";
			SetAtlasSprite.SetSprite (_backTitleObj, "UI/UIAtlas", "btn_title");
		} else {
			onStr = "byn_on_english";
			offStr = "byn_off_english";
			bgmstr = "BGM";
			sestr = "SE";
			backStr = "btn_title_english";

			transform.FindChild ("Title").gameObject.GetComponent<Text> ().text = "Config";
			SetAtlasSprite.SetSprite (_backTitleObj, "UI/UIAtlas", "btn_title_english");
		}

		transform.FindChild ("BGM/Text").gameObject.GetComponent<Text> ().text = bgmstr;
		transform.FindChild ("SE/Text").gameObject.GetComponent<Text> ().text = sestr;
		SetAtlasSprite.SetSprite (transform.FindChild ("BackTitle").gameObject, "UI/UIAtlas", backStr);


		// Each button's first sprite mirrors the current flag, matching what OnToggleClick shows
		// after it flips that flag.
		if (GameData.Instance.IsBGM) {
			SetAtlasSprite.SetSprite (transform.FindChild ("BGM/Btn").gameObject, "UI/UIAtlas", onStr);
		} else {
			SetAtlasSprite.SetSprite (transform.FindChild ("BGM/Btn").gameObject, "UI/UIAtlas", offStr);
		}

		if (GameData.Instance.IsSE) {
			SetAtlasSprite.SetSprite (transform.FindChild ("SE/Btn").gameObject, "UI/UIAtlas", onStr);
		} else {
			SetAtlasSprite.SetSprite (transform.FindChild ("SE/Btn").gameObject, "UI/UIAtlas", offStr);
		}
	
		// When any object named TitlePrefab exists in the scene, the return-to-title button is
		// shown gray and cannot be pressed.
		if(null != GameObject.Find("TitlePrefab"))
		{
			_backTitleObj.GetComponent<Image>().color = Color.gray;
			_backTitleObj.GetComponent<Button>().interactable = false;
		}
	}

	//OFF or ON クリック
	public void OnToggleClick(string kind)
	{
		// kind must be exactly "BGM" or "SE"; any other string changes nothing but still plays the
		// click sound.
		if (kind.Equals ("BGM")) {
			if (!GameData.Instance.IsBGM) {
				GameData.Instance.IsBGM = true;
				SoundManager.Instance.PlayBGM("stop");
				SoundManager.Instance.PlayRoomBGM ("stop");
				SetAtlasSprite.SetSprite (transform.FindChild ("BGM/Btn").gameObject, "UI/UIAtlas", onStr);
			} else {
				GameData.Instance.IsBGM = false;
				// Turning music off stops both the main and the room BGM tracks.
				SoundManager.Instance.StopBGM ();
				SoundManager.Instance.StopRoomBGM ();
				SetAtlasSprite.SetSprite (transform.FindChild ("BGM/Btn").gameObject, "UI/UIAtlas", offStr);
			}
		} else if (kind.Equals ("SE")) {
			if (!GameData.Instance.IsSE) {
				GameData.Instance.IsSE = true;
				SetAtlasSprite.SetSprite (transform.FindChild ("SE/Btn").gameObject, "UI/UIAtlas", onStr);
			} else {
				GameData.Instance.IsSE = false;
				SetAtlasSprite.SetSprite (transform.FindChild ("SE/Btn").gameObject, "UI/UIAtlas", offStr);
			}
		}
		SoundManager.Instance.PlaySE (define.SoundMenuCommon);
	}

	public void OnTop()
	{
		SoundManager.Instance.PlaySE (define.SoundMenuCommon);
		TopPopObj.SetActive (true);
	}
	public void OnInTopPopup(bool isYes)
	{
		if (isYes) {
			SoundManager.Instance.PlaySE (define.SoundMenuCommon);
			// トップ画面に遷移
			GameObject fadeObj = Instantiate(Resources.Load("Prefabs/Common/PREFAB_FADE_OUT"), Vector3.zero, Quaternion.identity) as GameObject;
			fadeObj.name = "FADE_OUT";
			fadeObj.transform.SetParent(GameObject.Find ("UICanvas").transform, false);

			// The scene loads one second after the fade-out object is added under UICanvas.
			Observable.Timer(System.TimeSpan.FromSeconds(1)).Subscribe(_ =>
				{
					GlobalObject.LoadLevelWithString (define.SceneNameBlack, string.Empty);
				}
			);
		}else{
			SoundManager.Instance.PlaySE (define.SoundCancel);

			TopPopObj.SetActive (false);
		}
	}
	public void OnClose()
	{
		// On the title screen the popup destroys itself instead of going through
		// UIManager.ClosePopup.
		if (null != GameObject.Find ("UICanvas/TitlePrefab")) {
			Destroy (gameObject);
		} else {
			GameObject.Find ("UICanvas").GetComponent<UIManager>().ClosePopup (true);
		}
	}

	void SetUserID()
	{
		// ユーザー情報群
		if (PlayerPrefs.HasKey ("user_id")) {
			// Shows the saved user_id after "No:", or blank text when the key is missing.
			transform.FindChild ("UserID").GetComponent<Text> ().text = "No:" + PlayerPrefs.GetString ("user_id");
		} else {
			transform.FindChild ("UserID").GetComponent<Text> ().text = string.Empty;
		}
	}
}
