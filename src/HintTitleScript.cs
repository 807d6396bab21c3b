/*
 * One row of the hint list. Setting No fills the title from GameData and picks the icon: the foot
 * icon if the hint is released, the movie icon if a reward video is ready, otherwise the
 * unavailable icon with the button disabled. Tapping a released hint opens it in HintPop.
 * Otherwise the tap asks HintPop to play the reward movie, sends an analytics event and switches
 * the icon to the foot.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintTitleScript : MonoBehaviour
{
    // ヒント文

    [SerializeField]
    private GameObject TitleObj;

    [SerializeField]
    private GameObject BackObj;

    private string no = string.Empty;

    public string No
    {
        get { return this.no; }

        set
        {
            // The setter redraws the row at once, so TitleObj and BackObj must be assigned before
            // No is set.
            this.no = value;
            this.DisplayInfo();
        }
    }

    public void DisplayInfo()
    {
        TitleObj.GetComponent<Text>().text = GameData.Instance.GetHintTitle(no);
        SetHintInfo();
    }

    public void SetHintInfo()
    {
        if (GameData.Instance.IsHintRelease(no))
        {
            SetAtlasSprite.SetSprite(this.BackObj, "UI/UIAtlas", "icon_foot");
        }
        else
        {
            // Video readiness is checked when the row is drawn, not when it is tapped.
            if (GameObject.Find("AdfurikunMovieManager").gameObject.GetComponent<AdfurikunMovieManager>().IsPreparedMovieReward())
            {
                // 動画見れる時の絵柄に
                SetAtlasSprite.SetSprite(this.BackObj, "UI/UIAtlas", "icon_movie");
            }
            else
            {
                // 動画見れない時の絵柄に
                SetAtlasSprite.SetSprite(this.BackObj, "UI/UIAtlas", "icon_movie_impossible");
                GetComponent<Button>().interactable = false;
            }
        }
    }

    public void OnBtn()
    {

        SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1f);
        Debug.Log("hint no " + no);
        if (GameData.Instance.IsHintRelease(no))
        {
            // 動画見た後は直接ヒント表示
            GameObject.Find("UICanvas/HintPop").GetComponent<HintScript>().DisplayHintContents(no);
        }
        else
        {
            // 動画再生
            GameObject.Find("UICanvas/HintPop").GetComponent<HintScript>().OnMovie(no);

            // analytics
            GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendMagatamaEvent(no);

            // 画像変更
            SetAtlasSprite.SetSprite(this.BackObj, "UI/UIAtlas", "icon_foot");
        }
    }
}
