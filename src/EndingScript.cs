/*
 * Plays an ending as a series of illustrated pages, then shows a result panel or goes back to the
 * title. Init sets the ending kind and number and records the ending as cleared. Start reads those
 * fields to pick the page sound map and the first page sprite, so Init has to run before Start for
 * its values to apply. OnNext adds each new page over the old one and, on the last page, hands off
 * to OnTitle or InitResult. OnTitle, the review prompt and OnReviewBtn all end in fadeout, which
 * either destroys this object or loads another scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UniRx;
using UnityEngine.UI;

/// <summary>
/// エンディングのスクリプト
/// エンデイングをタイトルから読む場合は_edKindを"TITLE"にセット_edNoに番号をセット
/// エンディングを取得時などから直接よむ場合は_edKindに"ED"をセット_edNoに番号をセット
/// </summary>
public class EndingScript : MonoBehaviour {

	/// <summary>
	/// Page counts per ending, read with the ending number minus one: ending "2" has 6 pages, so
	/// OnNext treats page 6 as its last.
	/// </summary>
	List<int> _edPageList = new List<int>(){
		4,6,4,
	};

	/// <summary>
	/// Japanese titles keyed by the ending number string; InitResult reads it with _edNo, so any
	/// number other than "1" to "3" throws KeyNotFoundException there.
	/// </summary>
	public Dictionary<string,string> edTitleDic = new Dictionary<string, string>(){
		{ "1", "おむかえ" },
		{ "2", "ただいま" },
		{ "3", "ぬくもり" }
	};

	public Dictionary<string,string> edTitleDicEnglish = new Dictionary<string, string>(){
		{ "1", "Calling" },
		{ "2", "Get Back" },
		{ "3", "Lovingness" }
	};

	/// <summary>
	/// Current page, starting at 1; it is also the child name of the page object under
	/// _contentsObj, which is how InitDispBtn and OnNext find the page.
	/// </summary>
	[SerializeField] int _nowPage = 1;
	/// <summary>
	/// "TITLE" when the ending is watched from the title screen; any other value takes the path for
	/// an ending reached during play.
	/// </summary>
	[SerializeField] string _edKind = string.Empty;
	[SerializeField] string _edNo = string.Empty;
	[SerializeField] GameObject _topBtn;
	[SerializeField] GameObject _nextBtn;
	[SerializeField] GameObject _contentsObj;
	[SerializeField] GameObject _resultObj;
	[SerializeField] GameObject _reviewObj;
	/// <summary>
	/// Set by Init: true when this ending was already cleared before, which picks the "already"
	/// result animation.
	/// </summary>
	[SerializeField] bool _cleared;

	/// <summary>
	/// Page sounds for ending 1, keyed by page number string, where empty means silence; OnNext
	/// looks them up only after moving to the next page, so entry "1" is never played.
	/// </summary>
	public readonly Dictionary<string, string> seMap1 = new Dictionary<string, string>()
	{
		{ "1", ""},
		{ "2", ""},
		{ "3", "037"},
		{ "4", "039"}
	};

	public readonly Dictionary<string, string> seMap2 = new Dictionary<string, string>()
	{
		{ "1", ""},
		{ "2", "060"},
		{ "3", ""},
		{ "4", ""},
		{ "5", ""},
		{ "6", "039"}
	};

	public readonly Dictionary<string, string> seMap3 = new Dictionary<string, string>()
	{
		{ "1", ""},
		{ "2", "062"},
		{ "3", "061"},
		{ "4", "039"}
	};

	/// <summary>
	/// Filled in Start from _edNo; for any number without a map it stays empty, and OnNext's lookup
	/// would then throw.
	/// </summary>
	public Dictionary<string, string> choiceSeMap = new Dictionary<string, string>();

	void Start() {

		// 広告非表示
		GameObject.Find ("AdfurikunUtility").gameObject.GetComponent<AdfurikunManager> ().HideAdfurikunBannerAd (0);
		GameObject.Find ("AdfurikunUtility").gameObject.GetComponent<AdfurikunManager> ().HideAdfurikunBannerAd (1);


		// A white fade-in on the special canvas at half speed reveals the first page slowly.
		GameObject obj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_IN_WHITE"), Vector3.zero,Quaternion.identity );
		obj.name = "FADE_IN";
		obj.transform.SetParent(GameObject.Find ("SpecialCanvas").transform,false);
		obj.GetComponent<Animator>().speed = 0.5f;
		InitDispBtn();
		// The first Next button shows after 3 seconds, while later pages wait 4.
		DispNextBtn(3.0f);

		// EDでBGMストップ
		SoundManager.Instance.StopBGM();
		SoundManager.Instance.PlayBGM(define.SoundEDBGM, 1.0f);

		switch(_edNo)
		{
		case "1":
			choiceSeMap = seMap1;
			break;
		case "2":
			choiceSeMap = seMap2;
			break;
		case "3":
			choiceSeMap = seMap3;
			break;
		}
	}

	/// <summary>
	/// Adds the same white fade-in to the main UI canvas, so the screen left behind fades in when
	/// this ending is removed.
	/// </summary>
	void OnDestroy(){
		GameObject obj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_IN_WHITE"), Vector3.zero,Quaternion.identity );
		obj.name = "FADE_IN";
		obj.transform.SetParent(GameObject.Find ("UICanvas").transform,false);
		obj.GetComponent<Animator>().speed = 0.5f;
	}

	/// <summary>
	/// Check, then set: on the first run IsEdCleared is false, so _cleared stays false and the flag
	/// is stored; on any later run _cleared is true.
	/// </summary>
	public void Init(string k, string e){
		_edKind = k;
		_edNo = e;

		// ゲームコンプリート判定
		if(!GameData.Instance.IsEdCleared(e)){
			_cleared = false;
			GameData.Instance.SetEdCleared(e);
		}else{
			_cleared = true;
		}
	}

	void InitDispBtn(){

		// タイトルボタンの切り替え

		// 言語判定
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			SetAtlasSprite.SetSprite(_topBtn, "UI/UIAtlas", "btn_title"); 				// タイトルボタン
			SetAtlasSprite.SetSprite(_nextBtn.transform.FindChild("Image").gameObject, "UI/UIAtlas", "btn_next_japanese"); 				// NEXT文字
		}else{
			SetAtlasSprite.SetSprite(_topBtn, "UI/UIAtlas", "btn_title_english"); 					// タイトルボタン
			SetAtlasSprite.SetSprite(_nextBtn.transform.FindChild("Image").gameObject, "UI/UIAtlas", "btn_next_english"); 				// NEXT文字
		}

		// TITLEからの遷移の場合戻るボタンを表示
		if(_edKind.Equals("TITLE")){
			_topBtn.SetActive(true);
		}else{
			_topBtn.SetActive(false);

			// ED事後表示ではアナリティクスを送信
			switch(_edNo){
			case "1":
				GameObject.Find ("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(19);
				break;
			case "2":
				GameObject.Find ("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(20);
				break;
			case "3":
				GameObject.Find ("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(21);
				break;

			}
		}

		// Example: _edNo "3" and page 1 give child "1" the sprite "ed3_1" from atlas
		// "Event/EDAtlas_3".
		SetAtlasSprite.SetSprite(_contentsObj.transform.FindChild(_nowPage.ToString()).gameObject, "Event/EDAtlas_"+_edNo, "ed"+_edNo+"_"+_nowPage.ToString());
	}

	/// <summary>
	/// AddTo(this) ties the timer to this component, so it is disposed if the component is
	/// destroyed before the button would appear.
	/// </summary>
	void DispNextBtn(float f=4.0f){
		Observable.Timer(TimeSpan.FromSeconds(f)).Subscribe(_ => { 
			_nextBtn.SetActive(true);
		}).AddTo(this);
	}

	void InitResult(){
		_resultObj.SetActive(true);
		GameData.Instance.InitAllData();
		if(_cleared){
			_resultObj.GetComponent<Animator>().Play("Anim_ending_result_already",0,0f);
		}else{
			_resultObj.GetComponent<Animator>().Play("Anim_ending_result",0,0f);
		}
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			// With _edNo "2" this label reads "エンディング2"; ToUpper leaves digits as they are.
			_resultObj.transform.FindChild("EdKind").gameObject.GetComponent<Text>().text = "エンディング"+_edNo.ToUpper();
			_resultObj.transform.FindChild("EdTitle").gameObject.GetComponent<Text>().text = edTitleDic[_edNo];
			_resultObj.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "エンディング「"+edTitleDic[_edNo]+"」が\nおもいでに追加されました";

			SetAtlasSprite.SetSprite (_resultObj.transform.FindChild ("BtnGroup/BackTitle").gameObject, "UI/UIAtlas", "btn_title"); // タイトルボタン
		}else{
			_resultObj.transform.FindChild("EdKind").gameObject.GetComponent<Text>().text = "Ending No."+_edNo.ToUpper();
			_resultObj.transform.FindChild("EdTitle").gameObject.GetComponent<Text>().text = edTitleDicEnglish[_edNo];
			_resultObj.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "Ending "+edTitleDicEnglish[_edNo]+" has been \n added to 'Memories'.";				
			SetAtlasSprite.SetSprite (_resultObj.transform.FindChild ("BtnGroup/BackTitle").gameObject, "UI/UIAtlas", "btn_title_english"); // タイトルボタン				
		}
	}


	/// <summary>
	/// Shows the localized rating prompt and sets the sprites of its YES and NO buttons.
	/// </summary>
	void InitReview(){
		_reviewObj.SetActive(true);
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			_reviewObj.transform.FindChild("Title").gameObject.GetComponent<Text>().text = "アンケートにご協力下さい";
			_reviewObj.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "はぐれ猫、路地裏からの脱出を\n楽しんでいただけましたか？";
			SetAtlasSprite.SetSprite (_reviewObj.transform.FindChild ("NO").gameObject, "UI/UIAtlas", "btn_no"); 				// NO文字
			SetAtlasSprite.SetSprite (_reviewObj.transform.FindChild ("YES").gameObject, "UI/UIAtlas", "btn_yes"); 				// YES文字
		}else{
			_reviewObj.transform.FindChild("Title").gameObject.GetComponent<Text>().text = "Please tell us your opinion";
			_reviewObj.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "Did you enjoy \nLost Cat story?";				
			SetAtlasSprite.SetSprite (_reviewObj.transform.FindChild ("NO").gameObject, "UI/UIAtlas", "btn_no_english"); 				// NO文字	
			SetAtlasSprite.SetSprite (_reviewObj.transform.FindChild ("YES").gameObject, "UI/UIAtlas", "btn_yes_english"); 				// YES文字
		}
	}

	/// <summary>
	/// Starts a white fade-out, then leaves the ending in one of two ways.
	/// </summary>
	void fadeout(){
		GameObject obj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_OUT_WHITE_DELETE"), Vector3.zero, Quaternion.identity);
		obj.name = "FADE_OUT";
		obj.transform.SetParent(GameObject.Find ("SpecialCanvas").transform,false);


		// From the title, this object is destroyed after 0.75 s, which runs OnDestroy's fade-in;
		// otherwise the black scene is loaded.
		if(_edKind.Equals("TITLE")){
			Observable.Timer(TimeSpan.FromSeconds(0.75)).Subscribe(_ => { 
				Destroy (this.gameObject);
			});


		}else{
			GlobalObject.LoadLevelWithString(define.SceneNameBlack,string.Empty);
		}
		// BGM再生
		SoundManager.Instance.StopBGM();
		SoundManager.Instance.PlayBGM(define.SoundTopBGM, 1.0f);

		// 広告表示
		GameObject.Find ("AdfurikunUtility").gameObject.GetComponent<AdfurikunManager> ().ShowAdfurikunBannerAd (0);
		GameObject.Find ("AdfurikunUtility").gameObject.GetComponent<AdfurikunManager> ().ShowAdfurikunBannerAd (1);

	}

	/// <summary>
	/// トップ画面へボタン
	/// </summary>
	public void OnTitle () {
		SoundManager.Instance.PlaySE(define.SoundOpenMenu, 1.0f);	// メニュー画面SE
		// Watched from the title, this fades out at once; otherwise the rating prompt shows once,
		// until IsReview is set.
		if(_edKind.Equals("TITLE")){
			fadeout();
		}else{
			// レビュー済み判定
			if(GameData.Instance.IsReview){
				fadeout();
			}else{
				InitReview();
			}
		}
	}

	/// <summary>
	/// NEXTボタン
	/// </summary>
	public void OnNext() {
		// Last-page check: ending "1" has 4 pages, so Next on page 4 ends the pages; int.Parse
		// throws if _edNo is not a number.
		if(_nowPage == _edPageList[int.Parse (_edNo)-1]){
			if(_edKind.Equals("TITLE")){
				OnTitle();
			}else{
				InitResult();
			}

		}else{
			// Next is hidden until the new page's 4-second timer shows it again.
			_nextBtn.SetActive(false);

			// 現在のページ番号のオブジェクトIndex取得
			int index = _contentsObj.transform.FindChild(_nowPage.ToString()).gameObject.transform.GetSiblingIndex();

			// 次のページにする
			_nowPage++;
			GameObject obj = Instantiate(Resources.Load<GameObject>("Prefabs/ED/PREFAB_ENDING_PAGE"), Vector3.zero, Quaternion.identity);
			obj.name = _nowPage.ToString();
			obj.transform.SetParent(_contentsObj.transform, false);
			obj.GetComponent<Animator>().speed = 0.2f;

			// 元のページの順番にNewObjをにする
			obj.transform.SetSiblingIndex(index+1);

			// 画像差し替え
			SetAtlasSprite.SetSprite(obj, "Event/EDAtlas_"+_edNo, "ed"+_edNo+"_"+_nowPage.ToString());

			// 4秒後に前のページを削除する
			Observable.Timer(TimeSpan.FromSeconds(4.0)).Subscribe(_ => 
				{
					Destroy(_contentsObj.transform.FindChild((_nowPage-1).ToString()).gameObject);
				}).AddTo(this);

			// Example: ending "3", going to page 2, plays sound "062"; an empty entry plays
			// nothing.
			if(!String.IsNullOrEmpty(choiceSeMap[_nowPage.ToString()]))
			{
				SoundManager.Instance.PlaySE(choiceSeMap[_nowPage.ToString()], 1.0f);
			}

			// 最後のシーン移行の最後だったらフェード
			if(_nowPage == 6 && _edNo.Equals("2")){
				GameObject obj2 = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_IN_WHITE"), Vector3.zero,Quaternion.identity );
				obj2.name = "FADE_OUT";
				obj2.transform.SetParent(GameObject.Find ("SpecialCanvas").transform,false);
				obj2.GetComponent<Animator>().speed = 0.2f;
			}

			DispNextBtn(4.0f);
		}

	}

	/// <summary>
	/// YES opens the store page and sets IsReview so the prompt is not shown again; both answers
	/// then fade out.
	/// </summary>
	public void OnReviewBtn(bool b){
		if(b){
			string url = string.Empty;
			url = "market://details?id=app.bratavex.lostcat";

			Application.OpenURL(url);
			GameData.Instance.IsReview = true;
		}
		fadeout();

	}





}
