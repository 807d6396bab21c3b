/*
 * Runs the archive popup, which has a list of slots, a content view for the chosen entry and a
 * sort screen. InitIconDisp fills the list from GameData's archive dictionary, and each slot's
 * ArchiveNameScript calls SelectAechive to hide the list and open the content view. DispSortScreen
 * and the close methods switch between the views. dic and selFileName are shared by these steps,
 * so SelectAechive must run before DispSortScreen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniRx;


public class ArchiveScript : MonoBehaviour {

    [SerializeField]
    private GameObject SortScreen;
    [SerializeField]
    private GameObject Content;
    [SerializeField]
    private GameObject ArchiveListObj;
    [SerializeField]
    private GameObject CloseBtnObj;
    [SerializeField]
    private GameObject TitleObj;


    /// <summary>
    /// Archive parameters by key, reloaded on every InitIconDisp call.
    /// </summary>
    private Dictionary<string, ArchiveData.Param> dic;
    [SerializeField]
    private string selFileName = string.Empty;

    void Start () {
        if (Application.systemLanguage == SystemLanguage.Japanese) {
            TitleObj.SetSprite("UI/UIAtlas", "head_file_japanese", false);
        } else {
            TitleObj.SetSprite("UI/UIAtlas", "head_file_english", false);
        }
        InitIconDisp();
    }

	public void InitIconDisp() {
        dic = GameData.Instance.GetArchiveDic();
        
        // Every slot starts hidden and disabled, so slots left without an unlocked entry stay
        // blank.
        foreach (Transform tf in ArchiveListObj.transform) {
            tf.gameObject.transform.FindChild("Image").gameObject.SetActive(false);
            tf.gameObject.transform.FindChild("Checked").gameObject.SetActive(false);
            tf.gameObject.GetComponent<Button>().interactable = false;
        }

        // Slots are named "1", "2" and so on, and count only advances for unlocked keys, so
        // unlocked entries fill consecutive slots in dictionary order. If only the second and
        // fourth keys are unlocked, they land in slots 1 and 2.
        int count = 1;
        foreach (string key in dic.Keys) {          
            GameObject obj = ArchiveListObj.transform.FindChild(count.ToString()).gameObject;
            if (GameData.Instance.GetArchiveData(key)) {
                obj.transform.FindChild("Image").gameObject.SetActive(true);
                obj.transform.FindChild("Image").gameObject.SetSprite("UI/FileAtlas1", key, false);
                obj.GetComponent<Button>().interactable = true;
                // The Checked marker is shown only for unlocked entries that have not been read
                // yet.
                if (GameData.Instance.ReadFile(key)) {
                    obj.transform.FindChild("Checked").gameObject.SetActive(false);
                }else {
                    obj.transform.FindChild("Checked").gameObject.SetActive(true);
                }
                obj.GetComponent<Button>().interactable = true;
                obj.GetComponent<ArchiveNameScript>().keyName = key;
                obj.GetComponent<ArchiveNameScript>().parentObj = gameObject;
                count++;
            }
        }
    }

    public void SelectAechive(string fileName,GameObject obj) {
        ArchiveListObj.SetActive(false);
        Content.SetActive(true);
        // The file is marked read and its slot's marker is hidden right away, so the list stays
        // consistent without rebuilding it.
        GameData.Instance.SetReadFile(fileName);
        obj.transform.FindChild("Checked").gameObject.SetActive(false);
        selFileName = fileName;
        Content.transform.FindChild("Image").gameObject.SetSprite("UI/FileAtlas1",fileName, false);
        // The Search icon appears only for entries with a non-empty format, the same test
        // DispSortScreen uses to decide whether to open.
        if (!string.IsNullOrEmpty(dic[selFileName].format)) {
            Content.transform.FindChild("Image/Search").gameObject.SetActive(true);
        }else {
            Content.transform.FindChild("Image/Search").gameObject.SetActive(false);
        }
    }

    public void DispSortScreen() {
        if (string.IsNullOrEmpty(dic[selFileName].format)) {
            return;
        }
        Content.SetActive(false);
        SortScreen.SetActive(true);
        SortScreen.GetComponent<ArchiveSortScreenScript>().Init(dic[selFileName].format);
    }

    public void CloseArchiveSortScreen() {
        SoundManager.Instance.PlaySE(define.SoundMenuCommon);
        Content.SetActive(true);
        SortScreen.SetActive(false);
    }

    public void CloseArchiveDetail() {
        SoundManager.Instance.PlaySE(define.SoundMenuCommon);
        ArchiveListObj.SetActive(true);
        Content.SetActive(false);
    }

    public void OnCloseArchivePopup() {
        // This goes through UIManager.ClosePopup with its default argument, so the cancel sound
        // plays and touch is re-enabled 0.1 s later.
        GameObject.Find("UICanvas").GetComponent<UIManager>().ClosePopup();
    }
}
