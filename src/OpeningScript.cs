/*
 * Runs a twelve-page opening sequence. Start plays the opening BGM, fades in, sets the
 * language-specific button images, draws page 1 and shows the Next button after 3 seconds. Each
 * OnNext builds the following page on top of the current one, deletes the old page a second later,
 * plays that page's sound and shows Next again after 2 seconds. Skipping, or pressing Next on page
 * 12, runs fadeout, which changes the music, shows the banner ads and destroys this object;
 * OnDestroy then adds a fade-in panel. _nowPage is the shared state, and page objects are named by
 * page number so they can be looked up by name.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OpeningScript : MonoBehaviour
{
	// 表示中のオープニングのページ数
	[SerializeField]
	private int _nowPage = 1;

	// スキップボタン
	[SerializeField]
	private GameObject _skipBtn;

	// 次へボタン
	[SerializeField]
	private GameObject _nextBtn;
	// 全てのコントロールのコンテナ
	[SerializeField]
	private GameObject _contentsObj;

	// SE Map
	public readonly Dictionary<string, string> seMap = new Dictionary<string, string> {
		{ "1",  string.Empty},
		{ "2",  string.Empty},
		{ "3",  "008"},
		{ "4",  "009"},
		{ "5",  string.Empty},
		{ "6",  string.Empty},
		{ "7",  "011"},
		{ "8",  "012"},
		{ "9",  string.Empty},
		{ "10", "013"},
		{ "11", string.Empty},
		{ "12", "014"}
	};

	// Use this for initialization
	void Start()
	{
		// BGMを再生する
		Debug.Log("START OP BGM");
		SoundManager.Instance.PlayBGM(define.SoundOPBGM);

		// フェードパネル設置
		GameObject fadePanel = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_IN_WHITE"), Vector3.zero, Quaternion.identity);
		fadePanel.name = "FADE_IN";
		fadePanel.transform.SetParent(GameObject.Find("SpecialCanvas").transform, false);
		// Speed 0.5 plays the fade clip at half rate, so it lasts twice the clip's length.
		fadePanel.GetComponent<Animator>().speed = 0.5F;

		// The button images must be set before DispNextBtn, which only makes the Next button
		// visible.
		InitDispBtn();
		// The first page waits 3 seconds before Next appears. Later pages use the 2-second
		// default.
		DispNextBtn(3);

		// バナー広告Hide
		GameObject.Find("AdfurikunUtility").gameObject.GetComponent<AdfurikunManager>().HideAdfurikunBannerAd(0);
		// Both banner slots, 0 and 1, are hidden for the whole opening and shown again in fadeout.
		GameObject.Find("AdfurikunUtility").gameObject.GetComponent<AdfurikunManager>().HideAdfurikunBannerAd(1);
	}

	// ゲームオブジェクトが破棄されるとき、最後の処理
	void OnDestroy()
	{
		// フェードパネル設置
		GameObject fadePanel = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_IN_WHITE"), Vector3.zero, Quaternion.identity);
		fadePanel.name = "FADE_IN";
		fadePanel.transform.SetParent(GameObject.Find("UICanvas").gameObject.transform, false);
		fadePanel.GetComponent<Animator>().speed = 0.5F;
	}

	/// <summary>
	/// ボタンの差し替え
	/// </summary>
	private void InitDispBtn()
	{
		// Any system language other than Japanese gets the English button images.
		if (Application.systemLanguage == SystemLanguage.Japanese)
		{
			SetAtlasSprite.SetSprite(_skipBtn.transform.FindChild("Image").gameObject, "UI/UIAtlas", "btn_skip_japanese");
			_skipBtn.transform.FindChild("Image").gameObject.GetComponent<Image>().SetNativeSize();
			SetAtlasSprite.SetSprite(_nextBtn.transform.FindChild("Image").gameObject, "UI/UIAtlas", "btn_next_japanese");
		}
		else
		{
			SetAtlasSprite.SetSprite(_skipBtn.transform.FindChild("Image").gameObject, "UI/UIAtlas", "btn_skip_english");
			_skipBtn.transform.FindChild("Image").gameObject.GetComponent<Image>().SetNativeSize();
			SetAtlasSprite.SetSprite(_nextBtn.transform.FindChild("Image").gameObject, "UI/UIAtlas", "btn_next_english");
		}

		// Skip stays hidden on the first page. OnNext shows it from the first advance on.
		_skipBtn.SetActive(false);

		// The page number is padded to two digits, so page 1 uses sprite "op_01". The first page
		// is always taken from the first atlas.
		SetAtlasSprite.SetSprite(_contentsObj.transform.FindChild(_nowPage.ToString()).gameObject, "Event/OPAtlas_1", "op_" + _nowPage.ToString().PadLeft(2, '0'));
	}

	private void DispNextBtn(float f = 2)
	{
		// AddTo ties the timer to this component, so it is disposed if the object is destroyed
		// before it fires.
		Observable
		.Timer(TimeSpan.FromSeconds(f))
		.Subscribe(_ =>
		{
			_nextBtn.SetActive(true);
		}).AddTo(this);
	}

	/// <summary>
	/// 初期状態に戻す
	/// </summary>
	private void fadeout()
	{
		// This is a fade-out panel, unlike the fade-in panels used elsewhere in this class.
		GameObject fadePanel = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_OUT_WHITE_DELETE"), Vector3.zero, Quaternion.identity);
		fadePanel.name = "FADE_OUT";
		fadePanel.transform.SetParent(GameObject.Find("SpecialCanvas").transform, false);
		// ゲームオブジェクトを削除する
		Observable
		.Timer(TimeSpan.FromSeconds(0.75f))
		.Subscribe(_ =>
		{
			// The 0.75-second delay lets the fade-out play before the object goes. Destroying it
			// triggers OnDestroy's fade-in.
			Destroy(this.gameObject);
		});
		// BGMを止める
		SoundManager.Instance.StopBGM();
		// Opening music stops and the room BGM starts in its place.
		SoundManager.Instance.PlayRoomBGM("504");

		// バナー広告Show
		GameObject.Find("AdfurikunUtility").gameObject.GetComponent<AdfurikunManager>().ShowAdfurikunBannerAd(0);
		GameObject.Find("AdfurikunUtility").gameObject.GetComponent<AdfurikunManager>().ShowAdfurikunBannerAd(1);
	}

	/// <summary>
	/// スキップボタンのクリックイベント
	/// </summary>
	public void OnSkip()
	{
		SoundManager.Instance.PlaySE(define.SoundOpenMenu);
		fadeout();
	}

	/// <summary>
	/// 次へボタンのクリックイベント
	/// </summary>
	public void OnNext()
	{
		// 12ページ目でスキップ処理
		if (_nowPage == 12)
		{
			// On the last page, Next acts like Skip, so _nowPage never goes past 12 and seMap
			// lookups stay within keys "2" to "12".
			OnSkip();
			return;
		}

		// スキップボタン表示
		if (1 <= _nowPage)
		{
			// The check holds for every page from 1 on, so the first Next always reveals Skip.
			_skipBtn.SetActive(true);
		}

		// 画面白抜け
		if (_nowPage == 9)
		{
			// Leaving page 9 adds a slower white fade (speed 0.3) on top of the page change.
			GameObject fadePanel = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_IN_WHITE"), Vector3.zero, Quaternion.identity);
			fadePanel.name = "FADE_OUT";
			fadePanel.transform.SetParent(GameObject.Find("SpecialCanvas").transform, false);
			fadePanel.GetComponent<Animator>().speed = 0.3F;
		}
		// 次ボタン消去
		_nextBtn.SetActive(false);

		// 今表示しているData
		int index = _contentsObj.transform.FindChild(_nowPage.ToString()).gameObject.transform.GetSiblingIndex();

		// 次のページ展開
		_nowPage++;
		// オープニングページプレファブを作成
		GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/OP/PREFAB_OPENING_PAGE"), Vector3.zero, Quaternion.identity);
		// Naming the page by its number lets later FindChild calls, including the delayed delete,
		// find it.
		go.name = _nowPage.ToString();
		go.transform.SetParent(_contentsObj.transform, false);
		// Placed just after the current page, so it is drawn above it until the old page is
		// removed.
		go.transform.SetSiblingIndex(index + 1);

		// Atlas_1に画像が無ければAtlas_2で試す
		bool issetAtlas = SetAtlasSprite.SetSprite(go, "Event/OPAtlas_1", "op_" + _nowPage.ToString().PadLeft(2, '0'));
		// SetSprite's result picks the atlas. For example, page 10 looks for "op_10" in the first
		// atlas and, if it is not there, in the second.
		if (!issetAtlas)
		{
			SetAtlasSprite.SetSprite(go, "Event/OPAtlas_2", "op_" + _nowPage.ToString().PadLeft(2, '0'));
		}

		//前のページを削除
		Observable
		.Timer(TimeSpan.FromSeconds(1))
		.Subscribe(_ =>
		{
			// The old page's name is worked out when the timer fires. Next reappears only after 2
			// seconds, so this 1-second delete normally finishes before the next advance.
			Destroy(_contentsObj.transform.FindChild((_nowPage - 1).ToString()).gameObject);
		}).AddTo(this);
		// An empty entry means the page has no sound effect.
		if (!string.IsNullOrEmpty(seMap[_nowPage.ToString()]))
		{
			SoundManager.Instance.PlaySE(seMap[_nowPage.ToString()]);
		}
		DispNextBtn();
	}
}
