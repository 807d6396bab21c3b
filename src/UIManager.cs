/*
 * Controls the in-game header, the item footer and the popups opened from header buttons. At most
 * one popup is tracked in OpenPopup. Each On* handler first calls CheckCreateHeaderPopup, which
 * blocks touch and plays the open sound. If the same popup is already open, the handler closes it;
 * otherwise any other popup is destroyed and a new one is instantiated and named after its button.
 * ClosePopup destroys the tracked popup and re-enables touch after a short delay. The footer reads
 * owned items and the selected item from GameData and is redrawn in full on every change.
 */
using System; 
using System.Collections.Generic; 
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniRx;

public class UIManager : MonoBehaviour {
    /// <summary>
    /// Popup names: each instantiated popup gets one of these, and CheckCreateHeaderPopup compares
    /// OpenPopup.name against them to detect a repeat tap.
    /// </summary>
    private string BtnItem = "ItemPop";
    private string BtnArchive = "FilePop";
    private string BtnConfig = "ConfigPop";
    private string BtnHint = "HintPop";
    private string BtnTime = "TimePop";
    private string BtnSave = "SavePop";
    private string usedItem = string.Empty;
    [SerializeField]
    private GameObject SetItemIcon;
    [SerializeField]
    private GameObject MagatamaCountObj;
    [SerializeField]
    private GameObject HeaderObj;
    [SerializeField]
    private GameObject SaveBtn;
    [SerializeField]
    private GameObject Ads;
    [SerializeField]
    private GameObject ItemFooter;
    [SerializeField]
    private GameObject ItemFooterContent;
    private bool isTouch = true;
    private GameObject OpenPopup;
    /// <summary>
    /// The sibling index the Header had at Start. UI children render in hierarchy order, so popups
    /// inserted at this index draw above earlier siblings but beneath the Header and anything after
    /// it.
    /// </summary>
    private int displayIndex;

    private void Start() {
        displayIndex = this.transform.FindChild("Header").GetSiblingIndex();
    }

    //シーン切り替え時にステージ名を変更する
    public void SetCurrentRoomName(string rName) {
        Debug.Log("room name is " + rName);
        //ステージ名を変える
        GameObject label = HeaderObj.transform.FindChild("Stage").gameObject;
        if (Application.systemLanguage == SystemLanguage.Japanese) {
            // Sprite names are built from the room name: for "hall" this gives place_hall, or
            // place_hall_eng on non-Japanese systems.
            label.SetSprite("UI/UIAtlas", "place_" + rName, true);
        } else {
            label.SetSprite("UI/UIAtlas", "place_" + rName + "_eng", true);
        }
    }

    //ヘッダーの各ボタン表示
    public void DisplayHeader() {
        LocalizeMenuIcon();
        //タイムゾーンボタンの表示
        HeaderObj.SetActive(true);
        // The Time button is usable only when GameData allows time zone changes, and is tinted
        // gray otherwise.
        HeaderObj.transform.FindChild("Time").gameObject.GetComponent<Button>().interactable = GameData.Instance.IsCanTimeZone;
        if (GameData.Instance.IsCanTimeZone) {
            HeaderObj.transform.FindChild("Time").gameObject.GetComponent<Image>().color = Color.white;
        } else {
            HeaderObj.transform.FindChild("Time").gameObject.GetComponent<Image>().color = Color.gray;
        }
        DisplayFooter();
        ItemFooter.SetActive(true);
        SetSaveBtn();
    }

    private void LocalizeMenuIcon() {
        if (Application.systemLanguage == SystemLanguage.Japanese) {
            HeaderObj.transform.FindChild("Config").gameObject.SetSprite("UI/UIAtlas", "head_btn_config_01", false);
            HeaderObj.transform.FindChild("Time").gameObject.SetSprite("UI/UIAtlas", "head_btn_time_01", false);
            HeaderObj.transform.FindChild("Hint").gameObject.SetSprite("UI/UIAtlas", "head_btn_hint_01", false);
            HeaderObj.transform.FindChild("File").gameObject.SetSprite("UI/UIAtlas", "head_btn_file_01", false);
        } else {
            HeaderObj.transform.FindChild("Config").gameObject.SetSprite("UI/UIAtlas", "head_btn_config_01_eng", false);
            HeaderObj.transform.FindChild("Time").gameObject.SetSprite("UI/UIAtlas", "head_btn_time_01_eng", false);
            HeaderObj.transform.FindChild("Hint").gameObject.SetSprite("UI/UIAtlas", "head_btn_hint_01_eng", false);
            HeaderObj.transform.FindChild("File").gameObject.SetSprite("UI/UIAtlas", "head_btn_file_01_eng", false);
        }
    }

    private bool CheckCreateHeaderPopup(string btnName) {
        // Touch stays blocked while a popup is open and is turned back on only by ClosePopup with
        // isTouch true.
        GameData.Instance.CanTouchFlg = false;
        SoundManager.Instance.PlaySE(define.SoundOpenMenu);
        // A false result means the popup for this button is already open, and the caller then
        // closes it, so a second tap on the same button toggles the popup shut.
        if (BtnItem == btnName) {
            if (null != OpenPopup && OpenPopup.name.Equals(BtnItem)) {
                return false;
            }
        } else if (BtnArchive == btnName) {
            if (null != OpenPopup&&  OpenPopup.name.Equals(BtnArchive)) {
                return false;
            }
        } else if (BtnHint == btnName) {
            if (null != OpenPopup && OpenPopup.name.Equals(BtnHint)) {
                return false;
            }
        }else if (BtnConfig == btnName) {
            if (null != OpenPopup && OpenPopup.name.Equals(BtnConfig)) {
                return false;
            }
        }else if (BtnSave == btnName) {
            if (null != OpenPopup && OpenPopup.name.Equals(BtnSave)) {
                return false;
            }
        }else if (BtnTime == btnName) {
            if (null != OpenPopup && OpenPopup.name.Equals(BtnTime)) {
                return false;
            }
        }
        // Any other open popup is destroyed, so only one is ever tracked.
        if (null != OpenPopup) {
            Destroy(OpenPopup);
        }
        OpenPopup = null;
        return true;
    }

    //ポケットのボタン表示
    public void DisplayFooter() {
        Dictionary<string, bool> dic = GameData.Instance.GetHasItemDic();
        // Every slot is reset to the empty frame with its icon hidden, so items no longer owned
        // disappear on redraw.
        foreach (Transform tf in ItemFooterContent.transform) {
            tf.gameObject.SetSprite("UI/UIAtlas", "item_box_01", false);
            tf.gameObject.transform.FindChild("Image").gameObject.SetActive(false);
        }
        int count = 0;
        // Owned items fill slots 1, 2 and so on in dictionary order, skipping unowned keys. If
        // there are more owned items than slots, filling stops at the first missing slot.
        foreach (string key in dic.Keys) {
            if (dic[key]) {
                Debug.Log("key:" + key);
                if (null == ItemFooterContent.transform.FindChild((count + 1).ToString() + "/Image")) {
                    return;
                }
                var obj = ItemFooterContent.transform.FindChild((count + 1).ToString() + "/Image").gameObject;
                // The currently selected item gets the item_box_02 frame instead of item_box_01.
                if (GameData.Instance.SetItem.Equals(key)) {
                    obj.transform.parent.gameObject.SetSprite("UI/UIAtlas", "item_box_02", false);
                } else {
                }
                // Icons are looked up in the first item atlas and, if that lookup reports failure,
                // in the second.
                if (!obj.SetSprite("UI/ItemAtlas1", key)) {
                    obj.SetSprite("UI/ItemAtlas2", key);
                }
                obj.SetActive(true);
                count++;
            }
        }
    }

    public void SelectItem(GameObject obj) {
        // Empty slots have their icon hidden, so taps on them do nothing.
        if (!obj.transform.FindChild("Image").gameObject.activeSelf) {
            return;
        }
        // The item key is recovered from the icon's sprite name, which DisplayFooter set from that
        // same key.
        string itemName = obj.transform.FindChild("Image").gameObject.GetComponent<Image>().sprite.name;
        Debug.Log("tap item  : " + itemName);
        // Tapping the selected item deselects it without a sound, while tapping another item
        // selects it with one. Both paths redraw the footer to move the highlight.
        if (GameData.Instance.SetItem.Equals(itemName)) {
            GameData.Instance.SetItem = string.Empty;
            DisplayFooter();
            return;
        }
        SoundManager.Instance.PlaySE(define.SoundSelectItem);
        GameData.Instance.SetItem = itemName;
        DisplayFooter();
    }

    public void OnMenuItem() {
        if (!GameData.Instance.CanPushUIFlg) {
            return;
        }

        if (!CheckCreateHeaderPopup(BtnItem)) {
            // Both branches close the popup, whatever IsUsedItemEvent returns.
            if (!IsUsedItemEvent()) {
                ClosePopup();
            } else {
                ClosePopup();
            }
        } else {
            // Remembers which item was selected when the item popup opened.
            usedItem = GameData.Instance.SetItem;
            var obj = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/UI/ItemPop"), Vector3.zero, Quaternion.identity);
            obj.transform.SetParent(this.transform, false);
            obj.name = BtnItem;
            //ポケットの前面に表示する
            obj.transform.SetSiblingIndex(displayIndex);
            OpenPopup = obj;
        }
    }

    public void OnArchive() {
        if (!GameData.Instance.CanPushUIFlg) {
            return;
        }

        if (!CheckCreateHeaderPopup(BtnArchive)) {
            ClosePopup();
        }else {
            // SetParent leaves this popup last among this object's children, so it draws above
            // everything else here.
            var obj = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/UI/FilePop"), Vector3.zero, Quaternion.identity);
            obj.transform.SetParent(this.transform, false);
            obj.name = BtnArchive;
            OpenPopup = obj;
        }
    }

    public void OnConfig() {
        if (!GameData.Instance.CanPushUIFlg) {
            return;
        }

        if (!CheckCreateHeaderPopup(BtnConfig)) {
            ClosePopup();
        }else {
            var obj = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/UI/ConfigPop"), Vector3.zero, Quaternion.identity);
            obj.transform.SetParent(this.transform, false);
            obj.name = BtnConfig;
            OpenPopup = obj;
        }
    }

    public void OnHint() {
        if (!GameData.Instance.CanPushUIFlg) {
            return;
        }

        if (!CheckCreateHeaderPopup(BtnHint)) {
            ClosePopup();
        }else {
            var obj = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/UI/HintPop"), Vector3.zero, Quaternion.identity);
            obj.transform.SetParent(this.transform, false);
            obj.name = BtnHint;
            OpenPopup = obj;
        }
    }

    public void OnTime() {
        if (!GameData.Instance.CanPushUIFlg) {
            return;
        }

        if (!CheckCreateHeaderPopup(BtnTime)) {
            ClosePopup();
        }else {
            var obj = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/UI/TimePop"), Vector3.zero, Quaternion.identity);
            obj.transform.SetParent(this.transform, false);
            obj.name = BtnTime;
            OpenPopup = obj;
        }
    }

    public void DisplayShop() {
        // Opens the hint popup directly, skipping the CanPushUIFlg check and
        // CheckCreateHeaderPopup, so there is no open sound, no touch block, and no destroying of
        // a popup already in OpenPopup; only the reference is replaced.
        var obj = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/UI/HintPop"), Vector3.zero, Quaternion.identity);
        obj.transform.SetParent(this.transform, false);
        obj.name = BtnHint;
        //ポケットの前面に表示する
        obj.transform.SetSiblingIndex(displayIndex);
        OpenPopup = obj;
    }

    public void OnSave() {
        if (!GameData.Instance.CanPushUIFlg) {
            return;
        }

        if (!CheckCreateHeaderPopup(BtnSave)) {
            ClosePopup();
        } else {
            var obj = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/UI/SavePop"), Vector3.zero, Quaternion.identity);
            obj.transform.SetParent(this.transform, false);
            obj.name = BtnSave;
            obj.transform.SetSiblingIndex(displayIndex);
            OpenPopup = obj;
        }
    }

    public void OnMovie() {
        // Sends an analytics event tagged "Header" before showing the reward video.
        GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendAdsPlay("Header");
        GameObject.Find("UnityAds").GetComponent<UnityAdsScript>().ShowRewardVideo();
    }

    public void SetUseItemIcon() {
    }

    public void UnDisplayItemIcon() {
        SetItemIcon.SetActive(false);
    }

    public bool IsUsedItemEvent() {
        return false;
    }

    /// <summary>
    /// With isTouch false, no sound plays and CanTouchFlg is left unchanged. With true, the cancel
    /// sound plays and touch is restored 0.1 s later.
    /// </summary>
    public void ClosePopup(bool isTouch = true) {
        if (null != OpenPopup) {
            Destroy(OpenPopup);
        }
        OpenPopup = null;
        if (isTouch) {
            SoundManager.Instance.PlaySE(define.SoundCancel);
            Observable.Timer(TimeSpan.FromSeconds(0.1f)).Subscribe(_ =>
            {
                GameData.Instance.CanTouchFlg = true;
            });
        }
    }

    public void SetSaveBtn() {
        // The save button is only ever activated here, when IsPurchaseAds is true; this method
        // never hides it.
        if (GameData.Instance.IsPurchaseAds) {
            SaveBtn.SetActive(true);
        }
    }
}
