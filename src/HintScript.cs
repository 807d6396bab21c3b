using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class HintScript : MonoBehaviour
{

    [SerializeField]
    private GameObject HintListObj;
    [SerializeField]
    private GameObject HintContentsObj;

    [SerializeField]
    private GameObject TitleObj;

    [SerializeField]
    private string selectNo = string.Empty;

    private bool isPurchase = false;

    void Start()
    {
        this.DisplayHint();

        ChangeLocalize();

        if (GameData.Instance.IsDisplayAds == true)
        {

        }
    }

    public string GetSelectNo()
    {
        return this.selectNo;
    }

    public void OnMail()
    {

        string appCode = "Other";
#if UNITY_IOS
		appCode = "iOS";
		#elif UNITY_ANDROID
		appCode = "Android";
		#else
		appCode = "Other";
#endif
        string body = "\n\n\n\n\n\n\n\n\n\n\n\n※下記はユーザー様の情報を確認する為に利用しております。\n絶対に変更しないで下さい。\n----" +
                    "\nID:" + PlayerPrefs.GetString("user_id") +
                    "\nUA:" + appCode + "\n----";

        string url = string.Format("mailto:{0}?subject={1}&body={2}",
                      WWW.EscapeURL("support@contact.example"), WWW.EscapeURL("プレイルームお問い合わせ"),
                      WWW.EscapeURL(body));

        Application.OpenURL(url);

    }

    public void OnMovie(string no)
    {
        GameObject.Find("AdfurikunMovieManager").gameObject.GetComponent<AdfurikunMovieManager>().PlayAdfurikunMovieReward();
        selectNo = no;
        GameData.Instance.SetHintRelease(no);
        // ヒント表示に切り替え
        DisplayHintContents(no);
    }

    private void ChangeLocalize()
    {
        if (Application.systemLanguage != SystemLanguage.Japanese)
        {
            SetAtlasSprite.SetSprite(this.TitleObj, "UI/UIAtlas", "head_hint_jenglish", true);
            this.HintListObj.transform.FindChild("Tips").gameObject.SetActive(false);
            this.HintListObj.transform.FindChild("TipsEnglish").gameObject.SetActive(true);
        }
    }


    private void DisplayHint()
    {
        Dictionary<string, HintData.Param> dataMap = GameData.Instance.GetHintDic();
        int titleAdd = 0;

        foreach (string key in dataMap.Keys)
        {
            if (GameData.Instance.GetNowPlaceKey().Equals(dataMap[key].place) || dataMap[key].place.Equals(string.Empty))
            {

                if (dataMap[key].sceneArray.Length > 0)
                {
                    List<string> sceneList = new List<string>();
                    sceneList.AddRange(dataMap[key].sceneArray);
                    if (!sceneList.Contains(GameData.Instance.SceneString))
                    {
                        continue;
                    }
                }
                if (string.Empty != dataMap[key].conditionFlgInNothing && GameData.Instance.GetEventFlg(dataMap[key].conditionFlgInNothing))
                    continue;
                if (string.Empty != dataMap[key].conditionFlg && GameData.Instance.GetEventFlg(dataMap[key].conditionFlg) == false)
                    continue;

                GameObject titleObj = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/UI/HintTitle"), Vector3.zero, Quaternion.identity);
                titleObj.transform.SetParent(this.transform.FindChild("List/HintList/Content"), false);
                titleObj.name = key;
                titleObj.GetComponent<HintTitleScript>().No = key;

                titleAdd++;
            }
        }

    }

    public void DisplayHintContents(string no)
    {
        this.selectNo = no;
        HintListObj.SetActive(false);
        HintContentsObj.SetActive(true);

        HintContentsObj.transform.FindChild("Scroll View/Viewport/Content/Text").GetComponent<Text>().text = GameData.Instance.GetHintContent(no);
        HintContentsObj.transform.FindChild("Title").GetComponent<Text>().text = GameData.Instance.GetHintTitle(no);
    }

    public void OnCloseHintContents()
    {
        SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1f);
        // ヒント内容を隠してリストに切り替え
        HintListObj.SetActive(true);
        HintContentsObj.SetActive(false);
    }

    public void OnClose()
    {
        // とりあえずタイトルはそもそもUIManagerのポップが存在しないのでそれをチェック
        if (null != GameObject.Find("UICanvas/TitlePrefab"))
        {
            Destroy(this.gameObject);
        }
        else
        {
            GameObject.Find("UICanvas").GetComponent<UIManager>().ClosePopup();
        }
    }

    private void CreatePurchaseDataSuccess(System.Collections.IDictionary response)
    {
    }

    private void CreateNotAdPop()
    {
        GameObject notAdObj = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/UI/NotAdPurchasePop"), Vector3.zero, Quaternion.identity);
        notAdObj.name = "NotAdPurchasePop";
        notAdObj.transform.SetParent(this.transform.transform, false);
    }

    public void OnPurchase(int no)
    {

    }

    public void StartPurchase(string productId)
    {

    }

    public void SetClientStatusNotAd()
    {

    }

    private void SetClientStatusNotAdSuccess(System.Collections.IDictionary response)
    {

    }

    private void StopAd()
    {
    }

    public void OnTipsSite()
    {
        // 攻略URL
        Application.OpenURL("http://hints.example/hints/public/index/index.php");
    }
}
