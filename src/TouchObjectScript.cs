/*
 * Makes a scene object touchable and decides when its touch is live. OnEnable hooks a TapGesture
 * to TouchEvent, then applies the scene rule, and the flag rules only if the scene rule allows the
 * object. All switching goes through ChangeTouchEvent. Objects with a nonzero specialEventNo skip
 * the scene and flag rules and are switched only by the Set… and …TouchChange methods for special
 * rooms. The handlers pass the object's name, or a given key, to EventManager.SetEvent and start
 * the event only if it is accepted; some destroy the object or its parent and run EndEvent or
 * AdvanceEvent after a short timer.
 */
using UnityEngine;
using UniRx;
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using TouchScript.Gestures;

public class TouchObjectScript : MonoBehaviour
{
    /// <summary>
    /// １回のみ
    /// </summary>
    [SerializeField]
    private bool isOnce;


    /// <summary>
    /// 強制表示
    /// </summary>
    [SerializeField]
    private bool isForced;

    /// <summary>
    /// Read only by SetPlayRoomTouch. True makes the object touchable from entry count
    /// specialEventNo onward; false makes it touchable only at that exact count, or only for number
    /// 6 in escape mode.
    /// </summary>
    [SerializeField]
    private bool isAfterNo = true;

    /// <summary>
    /// 0 marks an ordinary object ruled by GameData scene and flag data. Nonzero numbers are
    /// matched by the room methods: 7 for the playroom random event, 1 for the dog room, warehouse,
    /// exhibition and crucifix events, and any number for playroom entry counts.
    /// </summary>
    [SerializeField]
    private int specialEventNo;

    void OnEnable()
    {
        // Without a TapGesture nothing is subscribed, but the scene and flag rules below still
        // run.
        if (null != GetComponent<TapGesture>())
        {
            GetComponent<TapGesture>().Tapped += TouchEvent;
        }

        // Flag rules apply only when the scene check returns true, so an object outside its listed
        // scenes stays disabled whatever its flags say.
        if (ChangeTouchInScene())
        {
            ChangeTouchInFlg();
        }
    }

    /// <summary>
    /// タッチイベント
    /// </summary>
    public void TouchEvent(object sender, EventArgs e)
    {
        // A global gate: while CanTouchFlg is false, every tap is ignored.
        if (!GameData.Instance.CanTouchFlg)
        {
            return;
        }

        // For collider-based objects, a visible EventCanvas/Image blocks the tap, so scene props
        // can't be touched while an event image is on screen.
        if (null != GetComponent<BoxCollider>() &&  GameObject.Find("EventCanvas/Image").GetComponent<Image>().isActiveAndEnabled)
        {
            return;
        }

        //一度きりならばタッチイベントなくす
        if(isOnce)
        {
            ChangeTouchEvent(false);
        }

        // A collected MAGATAMA_ object turns itself off, spawns the GET_MAGATAMA effect at its own
        // position, sets an event flag named after itself, and notifies EventManager instead of
        // starting an event.
        if (transform.name.StartsWith("MAGATAMA_"))
        {
            ChangeTouchEvent(false);
            GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/Common/GET_MAGATAMA"), Vector3.zero, Quaternion.identity);
            go.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            GameData.Instance.SetEventFlg(transform.name);
            GameObject.Find("Manager").GetComponent<EventManager>().GetMagatama();
        }
        else
        {
            // StartEvent runs only when SetEvent accepted this object's name.
            if(GameObject.Find("Manager").GetComponent<EventManager>().SetEvent(transform.name))
            {
                GameObject.Find("Manager").GetComponent<EventManager>().StartEvent();
            }
        }
    }



    /// <summary>
    /// シーン検索をして変更
    /// </summary>
    public bool ChangeTouchInScene()
    {
        // Returning false here also makes OnEnable and PortraitMirrorLadyEndEventTouchChange skip
        // the flag rules for special objects.
        if(specialEventNo!=0)
        {
            return false;
        }

        string[] sceneList = GameData.Instance.GetEventScene(transform.name);
        // A missing list, an empty list or an empty first entry means no scene restriction: the
        // method returns true and leaves the touch state as it is.
        if (null == sceneList || 0 == sceneList.Length || string.Empty == sceneList[0])
        {
            return true;
        }
        else
        {
            // True when the current scene is in the list. For example,
            // with the list {"A","B"}, scene "B" enables touch and returns true, while scene "C"
            // disables touch and returns false.
            bool isInScene = false;
            for (int i = 0; i < sceneList.Length; i++)
            {
                if (GameData.Instance.SceneString.Equals(sceneList[i]))
                {
                    isInScene = true;
                    break;
                }
            }

            if (isInScene)
            {
                ChangeTouchEvent(true);
            }
            else
            {
                ChangeTouchEvent(false);
            }

            return isInScene;
        }
    }

    /// <summary>
    /// フラグ検索をして変更
    /// </summary>
    public void ChangeTouchInFlg()
    {
        if (specialEventNo != 0)
        {
            return;
        }

        // Both flag rules run in order, so when an object has both keys, the active-flag rule
        // below has the last word. For example, a set not-flag turns touch off, then a set active
        // flag turns it back on.
        string not_flg_evnetkey = GameData.Instance.GetActiveEventNotFlg(transform.name);
        // A null or empty key leaves the touch state unchanged.
        if (null != not_flg_evnetkey && string.Empty != not_flg_evnetkey)
        {
            if (GameData.Instance.GetEventFlg(not_flg_evnetkey))
            {
                ChangeTouchEvent(false);
            }
            else
            {
                ChangeTouchEvent(true);
            }
        }

        string flg_evnetkey = GameData.Instance.GetActiveEventFlg(transform.name);
        if (null != flg_evnetkey && string.Empty != flg_evnetkey)
        {
            if (GameData.Instance.GetEventFlg(flg_evnetkey))
            {
                ChangeTouchEvent(true);
            }
            else
            {
                ChangeTouchEvent(false);
            }
        }
    }
    private void ChangeTouchEvent(bool flg)
    {
        // Only the first part found is switched, in this order: BoxCollider, then the GraphicCast
        // child, then Button. If none exists, the call does nothing.
        if (null != GetComponent<BoxCollider>())
        {
            GetComponent<BoxCollider>().enabled = flg;
        }
        else if (null != transform.FindChild("GraphicCast"))
        {
            // GraphicCast draws nothing but catches UI raycasts, so disabling it stops taps on the
            // object.
            transform.FindChild("GraphicCast").GetComponent<GraphicCast>().enabled = flg;
        }
        else if (null != GetComponent<Button>())
        {
            GetComponent<Button>().interactable = flg;
            GetComponent<Button>().enabled = flg;
        }
    }


    /// <summary>
    /// タッチイベント 複数起動可
    /// </summary>
    public void OnTouchEventCanMulti()
    {
        // Has no isOnce, collider or EventCanvas check, so it can start the same event again and
        // again.
        if (!GameData.Instance.CanTouchFlg)
        {
            return;
        }

        if (GameObject.Find("Manager").GetComponent<EventManager>().SetEvent(transform.name))
        {
            GameObject.Find("Manager").GetComponent<EventManager>().StartEvent();
        }
    }

    /// <summary>
    /// タッチイベント後に削除
    /// </summary>
    public void OnTouchEventAndDestoryPrefab(bool isParent)
    {
        if (!GameData.Instance.CanTouchFlg)
        {
            return;
        }

        if (GameObject.Find("Manager").GetComponent<EventManager>().SetEvent(transform.name))
        {
            GameObject.Find("Manager").GetComponent<EventManager>().StartEvent();
        }

        // Destroy takes effect at the end of the frame, so the event above has already been
        // started when the object goes.
        if (isParent)
        {
            Destroy(gameObject.transform.parent.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

    }

    /// <summary>
    /// 削除のみボタンイベント
    /// </summary>
    public void OnTouchEventDestoryPrefab(bool isParent)
    {

        if (isParent)
        {
            Destroy(gameObject.transform.parent.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

    }

    public void OnTouchEventDestoryPrefabAndEndEvetn(bool isParent)
    {
        // The timer is set up before Destroy, and its callback never refers to this object, so
        // EndEvent still runs 300 ms after the object is gone.
        Observable.Timer(TimeSpan.FromMilliseconds(300))
         .Subscribe(_ => {
             GameObject.Find("Manager").GetComponent<EventManager>().EndEvent(string.Empty, string.Empty);
         });

        if (isParent)
        {
            Destroy(gameObject.transform.parent.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

    }

    /// <summary>
    /// ジャンプイベント
    /// </summary>
    /// <param name="eventKey"></param>
    public void OnTouchEventJumpEventAndDestoryPrefab(string eventKey)
    {
        // A forced jump first cancels the pending message dispose, then starts the event for the
        // given key.
        if (isForced)
        {
            GameObject.Find("Manager").GetComponent<EventManager>().CancelMsgDispose();
        }

        if (GameObject.Find("Manager").GetComponent<EventManager>().SetEvent(eventKey))
        {
            GameObject.Find("Manager").GetComponent<EventManager>().StartEvent();
        }

        // Always destroys the parent; unlike the other handlers, this one has no isParent choice.
        Destroy(gameObject.transform.parent.gameObject);

    }

    /// <summary>
    /// 一つ進むイベント
    /// </summary>
    /// <param name="isParent"></param>
    public void OnTouchEventNextEventAndDestoryPrefab(bool isParent)
    {

        // AdvanceEvent runs 300 ms later, after the object below has been destroyed.
        Observable.Timer(TimeSpan.FromMilliseconds(300))
            .Subscribe(_ => {
                GameObject.Find("Manager").GetComponent<EventManager>().AdvanceEvent();
            });

        if (isParent)
        {
            Destroy(gameObject.transform.parent.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

    }

    /// <summary>
    /// いいえを選んでバックボタンを押した時
    /// </summary>
    public void OnSelectNoOnBackBtn()
    {

        // Uses a shorter 200 ms delay than the other close handlers, and always destroys the
        // parent.
        Observable.Timer(TimeSpan.FromMilliseconds(200))
            .Subscribe(_ => {
                GameObject.Find("Manager").GetComponent<EventManager>().EndEvent(string.Empty, string.Empty);
            });

        Destroy(gameObject.transform.parent.gameObject);

    }


    /// <summary>
    /// 効果音を鳴らす
    /// </summary>
    /// <param name="seName"></param>
    public void PlaySE(string seName)
    {
        SoundManager.Instance.PlaySE(seName, 1.0f);
    }


    /// <summary>
    /// プレイルームでタッチ変更
    /// </summary>
    public void SetPlayRoomTouch()
    {
        // Only special objects react; ordinary ones keep their scene and flag state.
        if(specialEventNo ==0)
        {
            return;
        }

        // In escape mode with isAfterNo false, only object number 6 stays touchable, whatever the
        // entry count.
        if (GameData.Instance.GetEventFlg("FLG_ESCAPE_PLAYROOM"))
        {
            //脱出の時は数回目のプレイルーム侵入からタッチ可になる。６回目は脱出のきっかけなのでこれ以上は選択できない
            if (isAfterNo)
            {
                // For example, with specialEventNo 3, entry count 2 gives off, and a count of 3 or
                // more gives on.
                if (specialEventNo <= GameData.Instance.PlayroomEnterCount)
                {
                    ChangeTouchEvent(true);
                }
                else
                {
                    ChangeTouchEvent(false);
                }
            }
            else
            {
                if (specialEventNo == 6)
                {
                    ChangeTouchEvent(true);
                }
                else
                {
                    ChangeTouchEvent(false);
                }
            }
        }
        else
        {
            //通常時は数回目のプレイルーム侵入阿智のみタッチ可能
            if (isAfterNo)
            {
                if (specialEventNo <= GameData.Instance.PlayroomEnterCount)
                {
                    ChangeTouchEvent(true);
                }
                else
                {
                    ChangeTouchEvent(false);
                }
            }
            else
            {
                // Exact match: object 4 is live only while PlayroomEnterCount is exactly 4.
                if (specialEventNo == GameData.Instance.PlayroomEnterCount)
                {
                    ChangeTouchEvent(true);
                }
                else
                {
                    ChangeTouchEvent(false);
                }
            }
        }
    }


    /// <summary>
    /// プレイルーム ランダムイベントタッチ変更
    /// </summary>
    public void SetPlayRoomRandomEventTouch()
    {
        // Only object number 7 takes part in the playroom random event.
        if(specialEventNo == 7)
        {
            Debug.Log("TOUCH!!!");
            ChangeTouchEvent(true);
        }
    }
    /// <summary>
    /// プレイルーム ランダムイベントタッチ変更 OFF
    /// </summary>
    public void SetPlayRoomRandomEventTouchOff()
    {
        if (specialEventNo == 7)
        {
            ChangeTouchEvent(false);
        }
    }

    /// <summary>
    /// 犬の部屋のランダムイベント
    /// </summary>
    public void SetDogroomRandomEventTouch()
    {
        // Number 1 is shared by the dog room, warehouse, exhibition and crucifix methods, so which
        // objects react depends on which method is sent.
        if(specialEventNo==1)
        {
            ChangeTouchEvent(true);
        }
    }

    public void SetDogroomRandomEventTouchOff()
    {
        if (specialEventNo == 1)
        {
            ChangeTouchEvent(false);
        }
    }






    /// <summary>
    /// 磔になる稲妻のタッチ切り替え
    /// </summary>
    public void SetCrucifixThunderEventTouchChange()
    {
        if (specialEventNo == 1)
        {
            ChangeTouchEvent(true);
        }
        else if (transform.name.Equals("TEXT_CROSS_PERSON") || transform.name.Equals("TEXT_ROBE_PERSON") || transform.name.Equals("TEXT_CRUCIFIXION_HOUSE"))
        {
            ChangeTouchEvent(false);
        }
    }

    /// <summary>
    /// 肖像画の鏡の貴婦人イベントのタッチ切り替え
    /// </summary>
    public void PortraitMirrorLadyEventTouchChange()
    {
        // Unconditional: every object that receives this turns off, special or not.
        ChangeTouchEvent(false);
    }

    public void PortraitMirrorLadyEndEventTouchChange()
    {
        if (specialEventNo != 0)
        {
            return;
        }

        // Touch is switched on first, then the scene and flag rules run again and may override it,
        // the same sequence OnEnable uses.
        ChangeTouchEvent(true);
        if (ChangeTouchInScene())
        {
            ChangeTouchInFlg();
        }
    }


    /// <summary>
    /// 倉庫のランダムイベントタッチ変更
    /// </summary>
    public void WarehouseRandumEventTouchChange()
    {
        if (specialEventNo == 1)
        {
            ChangeTouchEvent(true);
        }
    }

    /// <summary>
    /// 倉庫のランダムイベントタッチ変更 OFF
    /// </summary>
    public void WarehouseRandumEventTouchChangeOff()
    {
        if (specialEventNo == 1)
        {
            ChangeTouchEvent(false);
        }
    }

    /// <summary>
    /// 展示室のランダムイベントタッチ変更
    /// </summary>
    public void ExhibitionIRandumEventTouchChange()
    {
        if (specialEventNo == 1)
        {
            ChangeTouchEvent(true);
        }
    }

    /// <summary>
    /// 展示室のランダムイベントタッチ変更 OFF
    /// </summary>
    public void ExhibitionIRandumEventTouchChangeOff()
    {
        if (specialEventNo == 1)
        {
            ChangeTouchEvent(false);
        }
    }

    /// <summary>
    /// むーていとーンダウンロード
    /// </summary>
    public void LinkMueitou()
    {
        // Advances the event, opens a store listing and destroys the parent, in that order.
        GameObject.Find("Manager").GetComponent<EventManager>().AdvanceEvent();
        Application.OpenURL("market://details?id=app.example.mueitou");
        Destroy(gameObject.transform.parent.gameObject);
    }
}
