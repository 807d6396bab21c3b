/*
 * Runs the title menu. Start shows either the Japanese or the other-language button group, based
 * on the system language, and enables that group's Memory and Start buttons from saved ending and
 * opening flags. Most handlers play a menu sound and build a popup from Resources under this
 * panel. An ending replay goes from OnMemories to OnPlayMemories, then FadeOut, then CreateEnding
 * 0.75 s later. OnGameStart plays the exit animation, calls TitleManager.StartContinue at once and
 * destroys this panel two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;

public class TitleScript : MonoBehaviour
{
    [SerializeField]
    private GameObject _japanObj;

    [SerializeField]
    private GameObject _otherObj;

    [SerializeField]
    private GameObject _memoObj;

    /// <summary>
    /// Not serialized; Start sets it to the BtnGroup/Memory child of whichever language group it
    /// activates.
    /// </summary>
    private GameObject _memoText;

    /// <summary>
    /// Start always overwrites this with the active group's BtnGroup/Start child, so any Inspector
    /// value is replaced.
    /// </summary>
    [SerializeField]
    private GameObject _continueText;

    /// <summary>
    /// Chooses which external page OnPromo opens: 0 opens the first page and any other value opens
    /// the second.
    /// </summary>
    int promoNo = 0;

	// Use this for initialization
	void Start () {

        // Only one group is active at a time, and both button lookups below go through that group.
        if(Application.systemLanguage == SystemLanguage.Japanese)
        {
            _japanObj.SetActive(true);
            _otherObj.SetActive(false);

            _memoText = _japanObj.transform.FindChild("BtnGroup/Memory").gameObject;
            _continueText = _japanObj.transform.FindChild("BtnGroup/Start").gameObject;
        }
        else
        {
            _japanObj.SetActive(false);
            _otherObj.SetActive(true);

            _memoText = _otherObj.transform.FindChild("BtnGroup/Memory").gameObject;
            _continueText = _otherObj.transform.FindChild("BtnGroup/Start").gameObject;
        }

        // The Memory button is enabled, and its GraphicCast child tinted white, once at least one
        // ending is cleared; with a count of 0 this code leaves the button as the scene set it.
        if (GameData.Instance.IsEdClearedCount() != 0)
        {
            _memoText.GetComponent<Button>().interactable = true;
            _memoText.transform.FindChild("GraphicCast").gameObject.GetComponent<Image>().color = Color.white;
        }

        // Continue works only after the FLG_VIEW_OP flag is set; otherwise it is disabled and
        // tinted gray.
        if(GameData.Instance.GetEventFlg("FLG_VIEW_OP"))
        {
            _continueText.GetComponent<Button>().interactable = true;
        }
        else
        {
            _continueText.GetComponent<Button>().interactable = false;
            _continueText.transform.FindChild("GraphicCast").gameObject.GetComponent<Image>().color = Color.gray;
        }
	}

    /// <summary>
    /// ゲームスタート
    /// </summary>
    public void OnGameStart()
    {
        SoundManager.Instance.FadeOut();
        SoundManager.Instance.PlaySE(define.SoundOpenMenu, 1.0f);

        Animator titleAnim = GetComponent<Animator>();
        titleAnim.Play("Anim_title_end", 0, 0f); //アニメ再生

        // Called right away, while the exit animation is still playing, not after it ends.
        GameObject.Find("Manager").GetComponent<TitleManager>().StartContinue();

        //２秒後にパネル破棄
        Observable.Timer(TimeSpan.FromSeconds(2))
             .Subscribe(_ => {
                 Destroy(gameObject);
             });
    }

    /// <summary>
    /// おもいでを見る
    /// </summary>
    public void OnMemories()
    {
        SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1.0f);
        _memoObj.SetActive(true);

        // The labels are rewritten on every open, so the panel always matches the current system
        // language.
        if(Application.systemLanguage ==SystemLanguage.Japanese)
        {
            _memoObj.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "おもいでを見る";
            _memoObj.transform.FindChild("Group/1").gameObject.GetComponent<Text>().text = "おもいで その１";
            _memoObj.transform.FindChild("Group/2").gameObject.GetComponent<Text>().text = "おもいで その２";
            _memoObj.transform.FindChild("Group/3").gameObject.GetComponent<Text>().text = "おもいで その３";
        }
        else
        {
            _memoObj.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "Show memories";
            _memoObj.transform.FindChild("Group/1").gameObject.GetComponent<Text>().text = "Memories No.1";
            _memoObj.transform.FindChild("Group/2").gameObject.GetComponent<Text>().text = "Memories No.2";
            _memoObj.transform.FindChild("Group/3").gameObject.GetComponent<Text>().text = "Memories No.3";
        }


        // Endings are numbered 1 to 3 as the strings "1", "2" and "3", which match the child names
        // Group/1 to Group/3. For example, if only ending 2 is cleared, Group/2 is black and
        // clickable while Group/1 and Group/3 are gray and disabled.
        for (int i = 1; i <= 3; i++)
        {
            if (GameData.Instance.IsEdCleared(i.ToString()))
            {
                _memoObj.transform.FindChild("Group/"+i.ToString()).gameObject.GetComponent<Text>().color = new Color(0, 0, 0);
                _memoObj.transform.FindChild("Group/" + i.ToString()).gameObject.GetComponent<Button>().interactable = true;
            }
            else
            {
                _memoObj.transform.FindChild("Group/" + i.ToString()).gameObject.GetComponent<Text>().color = Color.gray;
                _memoObj.transform.FindChild("Group/" + i.ToString()).gameObject.GetComponent<Button>().interactable = false;
            }
        }
    }

    /// <summary>
    /// The ending number is passed on unchanged through FadeOut to CreateEnding.
    /// </summary>
    public void OnPlayMemories(string no)
    {
        FadeOut(no);
    }

    /// <summary>
    /// Only hides the panel; the next OnMemories call reapplies the labels and button states.
    /// </summary>
    public void OnCloseMemories()
    {
        _memoObj.SetActive(false);
    }

    /// <summary>
    /// feverite site
    /// </summary>
    public void OnPotalSite()
    {
        SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1.0f);
        Application.OpenURL("https://studio.example/portal/public/index/?from=cat");
    }

    /// <summary>
    /// オプションパネル
    /// </summary>
    public void OnConfig()
    {
        SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1.0f);
		// Passing false to SetParent makes the popup use this panel's layout instead of keeping
		// its world position, and the fixed name replaces the "(Clone)" suffix Unity adds on
		// Instantiate.
		GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/UI/ConfigPop"), Vector3.zero, Quaternion.identity);
		go.transform.SetParent(transform, false);
        go.name =  "ConfigPop";
    }
    
    /// <summary>
    /// 最初から開始
    /// </summary>
    public void OnNewGame()
    {
        SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1.0f);
        GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/Title/NewGamePop"), Vector3.zero, Quaternion.identity);
		go.transform.SetParent(transform, false);
        go.name = "NewGamePop";
   }


    /// <summary>
    /// データロード
    /// </summary>
    public void OnSaveLoad()
    {
        SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1.0f);

        // Purchase state decides whether the load list or the not-purchased popup opens.
        if (GameData.Instance.IsPurchaseAds)
        {
            GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/Title/SavedataLoadPop"), Vector3.zero, Quaternion.identity);
            go.name = "SavedataLoadPop";
            go.transform.SetParent(transform, false);
        }
        else
        {
            GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/Title/NotPurchaseSavePop"), Vector3.zero, Quaternion.identity);
            go.name = "NotPurchaseSavePop";
            go.transform.SetParent(transform, false);
        }
    }

    /// <summary>
    /// アチーブメント表示
    /// </summary>
    public void OnAchievements()
    {
        // Unlike the other handlers, this one plays no menu sound before it acts.
        GameObject.Find("GameData").GetComponent<AchievementManager>().ShowAchievements();
    }



    /// <summary>
    /// SNSのパネルを開く
    /// </summary>
    public void OnSNS()
    {
        SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1.0f);
        GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/Title/SNSPop"), Vector3.zero, Quaternion.identity);
		go.transform.SetParent(transform, false);
        go.name = "SNSPop";
    }


    public void CreateEnding(string edNo)
    {
        // The ending goes under SpecialCanvas, not this panel, and Init gets "TITLE" as its first
        // argument along with the ending number.
        GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/ED/PREFAB_ENDING"), Vector3.zero, Quaternion.identity);
        go.name = "PREFAB_ENDING";
        go.transform.SetParent(GameObject.Find("SpecialCanvas").transform, false);
        go.GetComponent<EndingScript>().Init("TITLE", edNo);
    }
    
    private void SetPromoBtn()
    {
    }

    /// <summary>
    /// CGチェック用
    /// </summary>
    /// <param name="n"></param>
    void FadeOut(string n)
    {
        // The white fade is placed on UICanvas, and the ending is built 0.75 s later, while the
        // fade is already running.
        GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_OUT_WHITE_DELETE"), Vector3.zero, Quaternion.identity);
        go.name = "FADE_OUT";
        go.transform.SetParent(GameObject.Find("UICanvas").transform, false);

        Observable.Timer(TimeSpan.FromSeconds(0.75f))
            .Subscribe(_ => {
                CreateEnding(n);
            });
    }

    /// <summary>
    /// Each branch opens its external page in the system browser, based only on promoNo.
    /// </summary>
    public void OnPromo()
    {
        if(promoNo ==0)
        {
            Application.OpenURL("https://twitter.com/studio_example");
        }
        else
        {
            Application.OpenURL("http://studio.example/shadowless/hp/prod/index.html");
        }

    }
}
