/*
 * Shows one archive entry's detail. SetDetail picks the thumbnail and, when the text contains a
 * comma, splits it into pages. OnPrev and OnNext step through those pages, and SetPageBtn keeps
 * the arrow buttons matched to the current page index. Closing hands control back to the parent
 * ArchiveScript, shows an interstitial ad and destroys this object.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniRx;

public class ArchiveDetailScript : MonoBehaviour {
    [SerializeField]
    private GameObject PageBtnObj;
    [SerializeField]
    private GameObject PrevBtnObj;
    [SerializeField]
    private GameObject NextBtnObj;
    /// <summary>
    /// page starts at 0 and only OnPrev and OnNext change it, so the counter and arrows always
    /// follow this index.
    /// </summary>
    private string[] textArray;
    private int page = 0;
    private int maxPage = 0;

    public void SetDetail(string text,string fileName) {

        GameObject thumbnail = transform.FindChild("Image").gameObject;
        // The thumbnail is looked up in the first file atlas and, if that lookup reports failure,
        // in the second.
        if (!thumbnail.SetSprite("UI/FileAtlas1",fileName)) {
            thumbnail.SetSprite("UI/FileAtlas2", fileName);
        }

        if (text.Contains(",")) {
            PageBtnObj.SetActive(true);
            // Pages are separated by a comma followed by a newline, so "a,\nb,\nc" gives three
            // pages and the counter reads 1/3.
            textArray = text.Split( new string[]{",\n"},  StringSplitOptions.None);
            maxPage = textArray.Length;
            PageBtnObj.GetComponentInChildren<Text>().text = (page + 1).ToString() + "/" + maxPage.ToString();
            this.GetComponentInChildren<Text>().text = textArray[page];
            SetPageBtn();
        }else {
            this.GetComponentInChildren<Text>().text = text;
        }
    } 

    private void SetPageBtn() {
        // With 3 pages, page 0 shows only Next, page 2 only Prev, and page 1 both; a single page
        // shows neither.
        if (page == 0) {
            PrevBtnObj.SetActive(false);
            NextBtnObj.SetActive(1 < maxPage);
        } else if (maxPage == page + 1) {
            PrevBtnObj.SetActive(true);
            NextBtnObj.SetActive(false);
        } else {
            PrevBtnObj.SetActive(true);
            NextBtnObj.SetActive(true);
        }
    }

    public void OnPrev() {
        SoundManager.Instance.PlaySE(define.SoundMenuCommon);
        page--;
        PageBtnObj.GetComponentInChildren<Text>().text = (page + 1).ToString() + "/" + maxPage.ToString();
        this.GetComponentInChildren<Text>().text = textArray[page];
        SetPageBtn();
    }

    public void OnNext() {
        SoundManager.Instance.PlaySE(define.SoundMenuCommon);
        page++;
        PageBtnObj.GetComponentInChildren<Text>().text = (page + 1).ToString() + "/" + maxPage.ToString();
        this.GetComponentInChildren<Text>().text = textArray[page];
        SetPageBtn();
    }

    public void OnCloseBtn() {
        // The detail must be a direct child of the object holding ArchiveScript, which switches
        // back from content to the list.
        transform.parent.GetComponent<ArchiveScript>().CloseArchiveDetail();
		GameObject.Find ("AdfurikunUtility").GetComponent<AdfurikunManager>().ShowAdfurikunIntersAd(0,string.Empty);
        GameObject.Destroy(gameObject);
    }
}
