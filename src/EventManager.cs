/*
 * Runs table-driven event sequences for a scene that shows either a 360-degree panorama or a flat
 * still image. Start loads the event table and sets up the background, then InitSetting creates
 * touch objects, fades in, shows the room name and runs the scene's first event. SetEvent gathers
 * every table row named by a key into eventDic, keyed by step number, and resets eventNo to 1.
 * StartEvent then dispatches the row at eventNo by its kind. Most handlers end by calling
 * AdvanceEvent, which raises eventNo and dispatches again; others wait on a timer, animation or
 * button first. Shared state is eventKey, eventNo, eventDic, the message timer in disposer, and
 * GameData.Instance flags such as CanTouchFlg and CanPushUIFlg, which lock input while a sequence
 * runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;
using UniRx;

public class EventManager : MonoBehaviour
{

    [SerializeField]
    private GameObject PanoramaView;
    [SerializeField]
    private GameObject MsgObj;
    [SerializeField]
    private GameObject TouchMsgObj;
    [SerializeField]
    private GameObject SpecialMsgObj;
    [SerializeField]
    private GameObject ItemObj;
    [SerializeField]
    private GameObject EventCanvas;
    [SerializeField]
    private GameObject EventCanvasBackBtn;
    [SerializeField]
    private GameObject CameraObj;
    [SerializeField]
    private GameObject HeaderObj;
    /// <summary>
    /// Event key that OnReturnBtnFromEventCanvas runs instead of simply closing the event view.
    /// SetBackBtnEvent sets it and it is cleared after use. An empty string means the back button
    /// only closes.
    /// </summary>
    public string backBtnEvent = string.Empty;
    /// <summary>
    /// Step number of the row being run in eventDic. It starts at 1 because SetEvent resets it to
    /// 1. Jump handlers store one less than their target because AdvanceEvent increments before it
    /// dispatches.
    /// </summary>
    private int eventNo = 1;
    private EventData eventData;
    /// <summary>
    /// Rows of the current event, keyed by each row's no. SetEvent rebuilds it; if two rows share a
    /// number, the first one is kept and the later one is logged.
    /// </summary>
    private Dictionary<int, EventData.Param> eventDic = new Dictionary<int, EventData.Param>();
    /// <summary>
    /// Set by RotateCameraY to true when the target yaw is greater than the camera's current yaw,
    /// otherwise false.
    /// </summary>
    private bool isPlusRotate = true;
    /// <summary>
    /// Key passed to the last SetEvent call. A TEXT_ prefix stops DisplayMsg from advancing, and
    /// Change360ViewFade builds a text key from it.
    /// </summary>
    private string eventKey;
    /// <summary>
    /// Subscription for the pending auto-hide timer of the message box. It is disposed before a new
    /// timer is stored, so an older timer cannot hide newer text or advance the chain a second
    /// time.
    /// </summary>
    private IDisposable disposer;
    /// <summary>
    /// One-shot flag raised by a SetLocalFlg step and read and cleared by
    /// CrucifixionRobePersonController.
    /// </summary>
    private bool isLocalFlg = false;
    /// <summary>
    /// Idle seconds counted by UpdateStopSecEvent while both input flags are true; once it passes
    /// 10, FallDoll runs.
    /// </summary>
    public int stopSec;
    /// <summary>
    /// Seconds left before UpdateRandomEvent tries StartRandomEvent; it is decremented once per
    /// one-second tick.
    /// </summary>
    public int randomSec;

    void Start()
    {
        // If the table asset is missing, the method logs and returns before any background or
        // touch setup, so the scene stays uninitialised.
        eventData = Resources.Load<EventData>("Xml/Data/EventData");
        if (null == eventData)
        {
            Debug.Log("イベント詳細データでエラー中");
            return;
        }
        // The event image is hidden first; SetBackgroundView enables it again only for still-image
        // scenes (fov 0).
        EventCanvas.transform.FindChild("Image").GetComponent<Image>().enabled = false;
        SetBackgroundView();

        // StringParam is the string handed over by the previous scene load, for example the place
        // being left, as set in LoadScene. When it equals SceneOptTop, InitSetting is not run from
        // here.
        var isOpStart = GlobalObject.getInstance ().StringParam;
        if (!isOpStart.Equals (define.SceneOptTop)) {
            InitSetting ();
        }
    }

    /// <summary>
    /// Re-enables input, then runs the setup steps in this order. StartSceneFirstEvent comes late
    /// because a table event in SetEvent turns both input flags off again, and that must win over
    /// the flags set here. Special scenes (openings, endings, rooms with no name) return before the
    /// header and item icon are shown.
    /// </summary>
    public void InitSetting() {
        GameData.Instance.CanTouchFlg = true;
        GameData.Instance.CanPushUIFlg = true;

        // PlayRoomSound runs on the timer one second later, after the rest of this method has
        // already finished.
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                PlayRoomSound();
            });

        GetComponent<RandomSoundManager>().InitSetting();
        CreateTouchObject();
        DisplayFadeInAnim();
		DisplayRoomName();
        StartSceneFirstEvent();

		if (IsSpecialEvent ()) {
			return;
		}

        GameObject.Find("UICanvas").GetComponent<UIManager>().DisplayHeader();
		GameObject.Find("UICanvas").GetComponent<UIManager>().SetUseItemIcon();
    }
    /// <summary>
    /// Returns true for scenes that count as special: a scene whose table entry has an empty
    /// roomName, or whose name starts with SCENE_OP or SCENE_ED_. An empty argument means the
    /// current SceneString. The scene-table lookup happens before the prefix checks, so the name
    /// must exist in that table.
    /// </summary>
    public bool IsSpecialEvent(string sceneName = "") {

		if (string.Empty == sceneName) {
			sceneName = GameData.Instance.SceneString;
		}

		var dic = GameData.Instance.GetSceneDic();

		// Example: "SCENE_ED_FRAME_CLEAR" is special through its prefix even if its table entry
		// has a room name; a scene with an empty roomName is special whatever its name.
		if (string.Empty == dic [sceneName].roomName) {
			return true;
		}

		if (sceneName.StartsWith ("SCENE_OP")) {
			return true;
		}

		if (sceneName.StartsWith ("SCENE_ED_")) {
			return true;
		}

		return false;
	}

    /// <summary>
    /// Sets up what the player sees for the current scene. It applies the time-of-day overlay, then
    /// either shows a still sprite on the event canvas or turns the panorama camera and textures
    /// the sphere.
    /// </summary>
    public void SetBackgroundView()
    {
        var dic = GameData.Instance.GetSceneDic();

        // An empty SceneString passes this check. An unknown non-empty scene logs and returns, so
        // no background is built.
        if (!string.IsNullOrEmpty(GameData.Instance.SceneString) && !dic.ContainsKey(GameData.Instance.SceneString))
        {
            Debug.Log("そんなシーンない：" + GameData.Instance.SceneString);
            return;
        }
        else {
            Debug.Log("現在のシーン：" + GameData.Instance.SceneString);
        }

        // Morning leaves the overlay untouched. Evening and night activate the TimeZoneCanvas
        // image and give it a sprite from UI/UIAtlas2; any other value changes nothing.
        switch (GameData.Instance.TimeZone) {
            case define.TimeZoneMorning:
                break;

            case define.TimeZoneEvening:
                GameObject.Find("TimeZoneCanvas").gameObject.transform.FindChild("Image").gameObject.SetActive(true);
                SetAtlasSprite.SetSprite(GameObject.Find("TimeZoneCanvas").gameObject.transform.FindChild("Image").gameObject, "UI/UIAtlas2", "afternoon_over");
                break;

            case define.TimeZoneNight:
                GameObject.Find("TimeZoneCanvas").gameObject.transform.FindChild("Image").gameObject.SetActive(true);
                SetAtlasSprite.SetSprite(GameObject.Find("TimeZoneCanvas").gameObject.transform.FindChild("Image").gameObject, "UI/UIAtlas2", "night_over");
                break;
        }

        // An fov of 0 marks a flat still-image scene. Its spriteInfo must hold at least
        // "sprite,atlas": for "a,b" the sprite a is loaded from atlas Event/b.
        if (dic[GameData.Instance.SceneString].fov == 0)
        {
            EventCanvas.transform.FindChild("Image").GetComponent<Image>().enabled = true;
            
            var setInfo = dic[GameData.Instance.SceneString].spriteInfo;
            var setInfoArray = setInfo.Split(new[] { ',' });
            SetAtlasSprite.SetSprite(EventCanvas.transform.FindChild("Image").gameObject, "Event/" + setInfoArray[1], setInfoArray[0]);
        }
        else
        {
			// Panorama scenes first take the camera yaw from the scene table.
			// SetSpecialCameraAngles may then replace it, depending on the place the player came
			// from.
			GameObject.Find ("CameraObject").transform.eulerAngles = new Vector3 (0.0f, dic [GameData.Instance.SceneString].cameraRotate, 0.0f);

			SetSpecialCameraAngles ();

            // Sends SetSceneTexture to the sphere and all its children. DontRequireReceiver means
            // children without that method are silently skipped.
            PanoramaView.transform.FindChild("Sphere").BroadcastMessage("SetSceneTexture", SendMessageOptions.DontRequireReceiver);

            // The Crucifixion place adds a rain prefab as the first child of UICanvas, so UGUI
            // draws it before, and therefore behind, the other UI children.
            if (GameData.Instance.GetNowPlaceKey().Equals("Crucifixion")) {
				GameObject effectObj = Instantiate (Resources.Load<GameObject> ("Prefabs/Crucifixion/PREFAB_RAIN"), Vector3.zero, Quaternion.identity);
                effectObj.name = "PREFAB_RAIN";
                effectObj.transform.SetParent(GameObject.Find("UICanvas").transform,false);
                effectObj.transform.SetAsFirstSibling();
            }
        }
    }

    /// <summary>
    /// Only panorama scenes with a non-empty touchPrefabName get a touch prefab. It is loaded from
    /// Prefabs/Touch/ and parented under PanoramaView in local space. It is renamed to drop the
    /// "(Clone)" suffix so lookups by name find it.
    /// </summary>
    public void CreateTouchObject() {
        var dic = GameData.Instance.GetSceneDic();
        if (dic[GameData.Instance.SceneString].fov == 0) {
        }
        else if (string.Empty != dic[GameData.Instance.SceneString].touchPrefabName)
        {
            GameObject touchObj = Instantiate(Resources.Load<GameObject>("Prefabs/Touch/" + dic[GameData.Instance.SceneString].touchPrefabName), Vector3.zero, Quaternion.identity);
            touchObj.transform.SetParent(this.PanoramaView.transform,false);
            touchObj.name = dic[GameData.Instance.SceneString].touchPrefabName;
        }
    }

    /// <summary>
    /// No room BGM plays until FLG_VIEW_OP is set. After that the track is chosen by time zone; a
    /// time zone other than the three listed plays nothing.
    /// </summary>
    void PlayRoomSound()
    {
        if (!GameData.Instance.GetEventFlg("FLG_VIEW_OP"))
        {
            return;
        }

        switch (GameData.Instance.TimeZone)
        {
            case define.TimeZoneMorning:
                SoundManager.Instance.PlayRoomBGM("504");
                break;

            case define.TimeZoneEvening:
                SoundManager.Instance.PlayRoomBGM("506");
                break;

            case define.TimeZoneNight:
                SoundManager.Instance.PlayRoomBGM("507");
                break;
        }
    }

    /// <summary>
    /// Per place, rolls whether a random variation appears. In Playroom, once FLG_MOVE_WAY_MSG_END
    /// is set, Random.Range(0, 6) with ints yields 0 to 5, so the variation shows 1 time in 6 and
    /// is otherwise switched off. Warehouse and ExhibitionI, once FLG_ESCAPE_PLAYROOM is set, use
    /// Range(0, 3), a 1 in 3 chance.
    /// </summary>
    void RandomEventController() {
        if (GameData.Instance.GetNowPlaceKey().Equals("Playroom"))
        {
            if (GameData.Instance.GetEventFlg("FLG_MOVE_WAY_MSG_END"))
            {
                int isRandomStart = UnityEngine.Random.Range(0, 6);
                if (isRandomStart == 0)
                {
					PanoramaView.transform.FindChild("InSphere").GetComponent<InSphareManager>().SetPlayroomRandomEventTexture();
                    PanoramaView.BroadcastMessage("SetPlayRoomRandomEventTouch", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    PanoramaView.BroadcastMessage("SetPlayRoomRandomEventTouchOff", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        else if (GameData.Instance.GetNowPlaceKey().Equals("Warehouse"))
        {
            if (GameData.Instance.GetEventFlg("FLG_ESCAPE_PLAYROOM"))
            {
                int isRandomStart = UnityEngine.Random.Range(0, 3);
                if (isRandomStart == 0)
                {
                    // isNext is false, so changing these textures does not advance any event step.
                    Change360ViewImmediate("01,02,03,04", "7", false);
                    PanoramaView.BroadcastMessage("WarehouseRandumEventTouchChange", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                }
            }
        }
        else if (GameData.Instance.GetNowPlaceKey().Equals("ExhibitionI"))
        {
            if (GameData.Instance.GetEventFlg("FLG_ESCAPE_PLAYROOM"))
            {
                int isRandomStart = UnityEngine.Random.Range(0, 3);
                if (isRandomStart == 0)
                {
                    Change360ViewImmediate("08", "6", false);
                    PanoramaView.BroadcastMessage("ExhibitionIRandumEventTouchChange", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                }
            }
        }
    }

	/// <summary>
	/// Replaces the table yaw for particular pairs of current place and previous place, where the
	/// previous place comes from StringParam. For example, entering Playroom from Dogroom sets 290
	/// degrees. Any pair not listed keeps the angle from the scene table.
	/// </summary>
	private void SetSpecialCameraAngles() {

		var arg = GlobalObject.getInstance().StringParam;

		if(GameData.Instance.GetNowPlaceKey().Equals("Warehouse")) {
			if( arg.Equals("Playroom")) {
				GameObject.Find ("CameraObject").transform.eulerAngles = new Vector3 (0.0f, 200.0f, 0.0f);
			}
		} else 	if(GameData.Instance.GetNowPlaceKey().Equals("Playroom")) {
				if (arg.Equals ("Dogroom")) {
					GameObject.Find ("CameraObject").transform.eulerAngles = new Vector3 (0.0f, 290.0f, 0.0f);
				} else if (arg.Equals ("Crucifixion")) {
					GameObject.Find ("CameraObject").transform.eulerAngles = new Vector3 (0.0f, 200.0f, 0.0f);
				} else if (arg.Equals ("Portrait")) {
					GameObject.Find ("CameraObject").transform.eulerAngles = new Vector3 (0.0f, 115.0f, 0.0f);
				}
		} else 	if(GameData.Instance.GetNowPlaceKey().Equals("ExhibitionI")) {
			if (arg.Equals ("Warehouse")) {
				GameObject.Find ("CameraObject").transform.eulerAngles = new Vector3 (0.0f, 180.0f, 0.0f);
			}
		}
	}

	/// <summary>
	/// Chooses the fade-in overlay for the scene being entered. The outdoor places use a white
	/// fade, and only when a previous place was passed in. ExhibitionI always uses the plain fade.
	/// Those overlays go on UICanvas.
	/// </summary>
	private void DisplayFadeInAnim() {

		var arg = GlobalObject.getInstance().StringParam;
		Debug.Log ("arg:" + arg);

        // An opening-top argument skips the fade entirely, just as Start skips InitSetting for it.
        if (arg.Equals(define.SceneOptTop))
        {
            return;
        }

        GameObject userObj = null;

        if (GameData.Instance.GetNowPlaceKey().Equals("Alley"))
        {
            if (string.Empty != arg)
            {
                userObj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_IN_WHITE"), Vector3.zero, Quaternion.identity);
            }
        }
        else if (GameData.Instance.GetNowPlaceKey().Equals("House"))
        {
            if (string.Empty != arg)
            {
                userObj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_IN_WHITE"), Vector3.zero, Quaternion.identity);
            }
        }
		else if (GameData.Instance.GetNowPlaceKey().Equals("BusStop"))
		{
			if (string.Empty != arg)
			{
				userObj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_IN_WHITE"), Vector3.zero, Quaternion.identity);
			}
		}
		else if (GameData.Instance.GetNowPlaceKey().Equals("Park"))
		{
			if (string.Empty != arg)
			{
				userObj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_IN_WHITE"), Vector3.zero, Quaternion.identity);
			}
		}
		else if (GameData.Instance.GetNowPlaceKey().Equals("Police"))
		{
			if (string.Empty != arg)
			{
				userObj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_IN_WHITE"), Vector3.zero, Quaternion.identity);
			}
		}
		else if (GameData.Instance.GetNowPlaceKey().Equals("Roof"))
		{
			if (string.Empty != arg)
			{
				userObj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_IN_WHITE"), Vector3.zero, Quaternion.identity);
			}
		}
        else if (GameData.Instance.GetNowPlaceKey().Equals("ExhibitionI"))
        {
            userObj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_IN"), Vector3.zero, Quaternion.identity);
		}
		else if (arg.Equals(define.SceneOptNewGame))
		{
			userObj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_IN"), Vector3.zero, Quaternion.identity);
			userObj.transform.SetParent(GameObject.Find("SpecialCanvas").transform, false);
			return;
		}
        
        // userObj stays null for places with no fade, or for outdoor places entered with an empty
        // argument; nothing is parented then.
        if (null != userObj)
        {
            userObj.transform.SetParent(GameObject.Find("UICanvas").transform, false);
        }
    }

    /// <summary>
    /// Skipped for special scenes. Otherwise it sends the place key to the AnalyticsManager on the
    /// GAv3 object and puts the scene table's room name in the UI.
    /// </summary>
    private void DisplayRoomName()
    {
        if (IsSpecialEvent())
        {
            return;
        }

        var screenName = GameData.Instance.GetNowPlaceKey();
        GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendScene(screenName);

        var dic = GameData.Instance.GetSceneDic();
        GameObject.Find("UICanvas").GetComponent<UIManager>().SetCurrentRoomName(dic[GameData.Instance.SceneString].roomName);

    }

    public void SetMainCamera(bool isActive)
    {
        CameraObj.SetActive(isActive);
    }

    /// <summary>
    /// Starts the scene's own event key from the scene table when it is neither null nor empty.
    /// </summary>
    void StartSceneFirstEvent()
    {
        var dic = GameData.Instance.GetSceneDic();
        if (null != dic[GameData.Instance.SceneString].eventKey && string.Empty != dic[GameData.Instance.SceneString].eventKey)
        {
            SetEvent(dic[GameData.Instance.SceneString].eventKey);
            StartEvent();
        }
    }

    /// <summary>
    /// Hides the message and cancels its pending timer, so a DisplayMsg step waiting on that timer
    /// will not advance the chain.
    /// </summary>
    public void CancelMsgDispose()
    {
        MsgObj.SetActive(false);
        if (null != disposer)
        {
            disposer.Dispose();
        }
    }

    /// <summary>
    /// Prepares an event but does not start it; the caller must call StartEvent. It returns true
    /// only when table rows were loaded. TEXT_ keys instead count a touch in SetDiagnosis, show
    /// their text and return false, leaving eventDic, eventNo and the input flags as they were.
    /// </summary>
    public bool SetEvent(string key)
    {
        // Only the empty string is rejected here; the key is then stored as eventKey before any
        // lookup.
        if (string.Empty == key)
        {
            return false;
        }
        eventKey = key;

        if (key.StartsWith("TEXT_"))
        {
            // テキスト表示

            SetDiagnosis(key);

            var eventStr = GameData.Instance.GetTextEventContext(key);
            if (eventStr != string.Empty)
            {
                DisplayMsg(eventStr);
            }
            else
            {
                Debug.LogError("テキストメッセージが表示されていないようです");
            }
            return false;
        }

        // A table event locks touch and UI input and hides the message box and back button. They
        // are restored by EndEvent.
        GameData.Instance.CanTouchFlg = false;
        GameData.Instance.CanPushUIFlg = false;
        MsgObj.SetActive(false);
        EventCanvasBackBtn.SetActive(false);

        // Old steps are discarded and the counter reset before matching, so a key with no rows
        // leaves eventDic empty and StartEvent will log the missing step.
        eventDic.Clear();
        eventNo = 1;
        foreach (EventData.Param param in eventData.list)
        {
            if (param.name.Equals(key))
            {
                if (!eventDic.ContainsKey(param.no))
                {
                    eventDic.Add(param.no, param);
                }
                else {
                    Debug.LogError("イベントのキー重なってるっぽい:" + key + ":" + param.no);
                }
            }
        }
        Debug.Log("スタートイベント：" + eventKey);
        return true;
    }

    /// <summary>
    /// Runs exactly one step, the row at eventNo, by comparing its kind with the define constants.
    /// The chosen handler receives the row's content and other columns. Handlers that call
    /// AdvanceEvent keep the chain running synchronously until a handler waits on a timer or input,
    /// or until EndEvent runs without isNext.
    /// </summary>
    public void StartEvent()
    {
        if (string.IsNullOrEmpty(eventKey))
        {
            Debug.LogError("イベントキーがない:");
            return;
        }

        // Step numbers must be contiguous from 1. With rows 1, 2 and 4, step 2 advances to 3,
        // which is missing, so the chain logs here and stops with input still locked.
        if (!eventDic.ContainsKey(eventNo))
        {
            Debug.LogError("イベントキー飛んでる？:" + eventNo +" event_key:"+eventKey);
            return;
        }

        var kind = eventDic[eventNo].kind;

        if (define.EVE_CHANGE_360VIEW_IMMEDIATE.Equals(kind))
        {
            Change360ViewImmediate(eventDic[eventNo].content, eventDic[eventNo].other);
        }
        else if (define.EVE_GET_ITEM.Equals(kind))
        {
            GetItem(eventDic[eventNo].content,eventDic[eventNo].other);
        }
        else if (define.EVE_ACTIVE_EVENT_FLG.Equals(kind))
        {
            ActiveEventFlg(eventDic[eventNo].content,eventDic[eventNo].other);
        }
        else if (define.EVE_CHANGE_SCENE_VALUE.Equals(kind))
        {
            ChangeSceneValue(eventDic[eventNo].content);
        }
        else if (define.EVE_END_EVENT.Equals(kind))
        {
            EndEvent(eventDic[eventNo].content, eventDic[eventNo].other);
        }
        else if (define.EVE_SET_EVENT_BACKGROUND_SPRITE.Equals(kind))
        {
            SetEventBackgroundImg(eventDic[eventNo].content,eventDic[eventNo].other);
        }
        else if (define.EVE_JUMP_EVENT_NO_WHEN_HAS_EVENT_FLG.Equals(kind))
        {
            JumpEventNOWhenHasEventFlg(eventDic[eventNo].content,eventDic[eventNo].other);
        }
        else if (define.EVE_JUMP_EVENT_NO_WHEN_USE_ITEM.Equals(kind))
        {
            JumpEventNOWhenUseItem(eventDic[eventNo].content, eventDic[eventNo].other);
        }
        else if (define.EVE_DISPLAY_TEXT.Equals(kind))
        {
            // DisplayMsg uses its default isNext of true, so the chain resumes when the message
            // timer expires.
            DisplayMsg(eventDic[eventNo].content);
        }
        else if (define.EVE_DISPLAY_SPECIAL_TEXT.Equals(kind))
        {
            DisplaySpecialMsg(eventDic[eventNo].content);
        }
        else if (define.EVE_DISPLAY_EVENT_TEXT.Equals(kind))
        {
            // DisplayEventMsg ends the event, showing the back button, and does not advance.
            DisplayEventMsg(eventDic[eventNo].content);
        }
        else if (define.EVE_CREATE_PREFAB.Equals(kind))
        {
            // CreatePrefab advances only when the prefab cannot be found; after a successful
            // create, the chain waits for AdvanceEvent to be called from elsewhere.
            CreatePrefab(eventDic[eventNo].content, eventDic[eventNo].other);
        }
        else if (define.EVE_DESTROY_PREFAB.Equals(kind))
        {
            DestroyPrefab(eventDic[eventNo].content, eventDic[eventNo].other);
        }
        else if (define.EVE_PLAY_SE.Equals(kind))
        {
			PlaySE(eventDic[eventNo].content, eventDic[eventNo].other);
        }
        else if (define.EVE_DELAY.Equals(kind))
        {
            PutDelay(eventDic[eventNo].content);
        }
        else if (define.EVE_JUMP_EVENT.Equals(kind))
        {
            JumpEvent(eventDic[eventNo].content,eventDic[eventNo].other);
        }
        else if (define.EVE_DELETE_ITEM.Equals(kind))
        {
            DeleteItem(eventDic[eventNo].content);
        }
        else if (define.EVE_LOAD_SCENE.Equals(kind))
        {
            LoadScene(eventDic[eventNo].content, eventDic[eventNo].other);
        } else if (define.EVE_PLAY_ANIMATION.Equals(kind))
        {
            PlayAnimation(eventDic[eventNo].content, eventDic[eventNo].other);
        }
        else if (define.EVE_ROTATE_CAMERA_Y.Equals(kind))
        {
            RotateCameraY(eventDic[eventNo].content,eventDic[eventNo].other);
        }
        else if (define.EVE_INVISIBLE_EVENT_BACKGROUND_SPRITE.Equals(kind))
        {
            InvisibleEventBackgroundSprite();
        }
        else if (define.EVE_STOP_ROOM_BGM.Equals(kind))
        {
            StopRoomSound();
        }
        else if (define.EVE_PLAY_BGM.Equals(kind))
        {
            PlayBGM(eventDic[eventNo].content, eventDic[eventNo].other);
        }
        else if (define.EVE_STOP_BGM.Equals(kind))
        {
            StopBGM();
        }
        else if (define.EVE_MOVE_PLACE.Equals(kind))
        {
            MovePlace(eventDic[eventNo].content,eventDic[eventNo].other);
        } else if (define.EVE_SET_BACK_BTN_EVENT.Equals(kind))
        {
            SetBackBtnEvent(eventDic[eventNo].content);
        } else if (define.EVE_FADE_OUT.Equals(kind))
        {
            FadeOut(eventDic[eventNo].content);
        } else if (define.EVE_SET_LOCAL_FLG.Equals(kind))
        {
            SetLocalFlg();
        } else if (define.EVE_FADE_IN.Equals(kind))
        {
            FadeIn(eventDic[eventNo].content);
        }else if (define.EVE_CHANGE_360VIEW_FADE.Equals(kind))
        {
            Change360ViewFade(eventDic[eventNo].content, eventDic[eventNo].other);
        }
        else if (define.EVE_START_ROOM_BGM.Equals(kind))
        {
            StartRoomBGM(eventDic[eventNo].content, eventDic[eventNo].other);
        }
        else if (define.EVE_VIBRATE.Equals(kind))
        {
            StartVibrate(eventDic[eventNo].content);
        }
        else if (define.EVE_UNLOCK_ACHIEVEMENT.Equals(kind))
        {
            UnLockAchievement(eventDic[eventNo].content, eventDic[eventNo].other);
        }
        else if (define.EVE_NONACTIVE_EVENT_FLG.Equals(kind))
        {
            NonActiveEventFlg(eventDic[eventNo].content);
        }
        else if (define.EVE_SHAKE_CAMERA.Equals(kind))
        {
            ShakeCamera();
        }
        else if (define.EVE_DISPLAY_TOUCH_TEXT.Equals(kind))
        {
            DisplayTouchText(eventDic[eventNo].content,eventDic[eventNo].other);
        }
        else if (define.EVE_DISPLAY_FULL_TEXT.Equals(kind))
        {
            DisplayFullText(eventDic[eventNo].content);
        }
        else if (define.EVE_BGM_FADE_OUT.Equals(kind))
        {
            BGMFadeOut();
        }
        else if (define.EVE_SPECIAL_EVENT.Equals(kind))
        {
			// For special events, content names a hand-written controller. Content that matches
			// none of these names does nothing and logs nothing, so the chain stops at this step.
			if (eventDic [eventNo].content.Equals ("PlayroomBackground")) {
				SetPlayroomBackground ();
			} else if (eventDic [eventNo].content.Equals ("PlayroomTouchingWarehousePicture")) {
				PlayroomTouchingWarehousePictureController ();
			} else if (eventDic [eventNo].content.Equals ("PlayroomDisappearWarehouse")) {
				PlayroomDisappearWarehouseController ();
			} else if (eventDic [eventNo].content.Equals ("PlayroomDisappearWarehouseEnd")) {
				PlayroomDisappearWarehouseEndController ();
			} else if (eventDic [eventNo].content.Equals ("PlayroomRandumEvent")) {
				PlayroomRandumEventController ();
			} else if (eventDic [eventNo].content.Equals ("DogroomRandumStartEvent")) {
				DogroomRandumStartEventController ();
			} else if (eventDic [eventNo].content.Equals ("DogroomRandumEvent")) {
				DogroomRandumEventController ();			
			} else if (eventDic [eventNo].content.Equals ("CrucifixionThunder")) {
				CrucifixionThunderController ();
			} else if (eventDic [eventNo].content.Equals ("CrucifixionRobePerson")) {
				CrucifixionRobePersonController ();
			} else if (eventDic [eventNo].content.Equals ("PortraitMirrorLady")) {
				PortraitMirrorLadyController ();
			} else if (eventDic [eventNo].content.Equals ("PortraitMirrorLadyEnd")) {
				PortraitMirrorLadyEndController ();
			} else if (eventDic [eventNo].content.Equals ("WarehouseRandumEvent")) {
				WarehouseRandumEventController ();			
			} else if (eventDic [eventNo].content.Equals ("ExhinitionIIBackEvent")) {
				ExhinitionIIBackEventController ();
			} else if (eventDic [eventNo].content.Equals ("EscapeEdEvent")) {
				EscapeEdEventEventController ();
			} else if (eventDic [eventNo].content.Equals ("DecisionEDEvent")) {
				DecisionEDEventEventController ();
			} else if (eventDic [eventNo].content.Equals ("FrameSetEDEvent")) {
				FrameSetEDEventEventController ();		
			} else if (eventDic [eventNo].content.Equals ("FrameSetPictureEDEvent")) {
				// Started by name as a coroutine because it waits between pictures with
				// WaitForSeconds.
				StartCoroutine ("FrameSetPictureEDEventController");		
			}

        }
        else if (define.EVE_ENDING.Equals(kind))
        {
			CreateEnding (eventDic [eventNo].content);
        }
        else if (define.EVE_CHG_TIMEZONE.Equals(kind))
        {
            // For a timezone change, the other column holds the fade colour passed on to
            // MovePlace.
            ChangeTimezone(eventDic[eventNo].other);
        } else {
            // An unknown kind is logged and the chain stops without advancing.
            Debug.LogError ("イベント指定間違い:" + kind);
        }
    }
        
    /// <summary>
    /// Called at the end of most handlers. Because those handlers run synchronously, a run of
    /// instant steps nests one call inside another until some step waits.
    /// </summary>
    public void AdvanceEvent()
    {
        eventNo++;
        StartEvent();
    }

    /// <summary>
    /// allPram is a comma-separated list of exact option tokens: isNotEndPrefab, isDspBackBtn,
    /// isNotEndEventCanvas, isNotTouch, isNotUI and isNext. Each token is matched with
    /// List.Contains, so spaces count: in "isNext, isNotUI" the second token is " isNotUI", which
    /// does not match.
    /// </summary>
    public void EndEvent(string allPram, string eventName = "")
    {
        MsgObj.SetActive(false);
        ItemObj.SetActive(false);
        var prams = allPram.Split(new[] { ',' });
        List<string> prmList = new List<string>();
        prmList.AddRange(prams);
        
        if (prmList.Contains("isNotEndPrefab"))
        {
            Debug.Log("Prefab消さない");
        }
        else {
            Debug.Log("Prefab消す");
            // Unless isNotEndPrefab is given, every object under the event canvas is sent
            // DestoryPrefab, spelt as it is here.
            EventCanvas.gameObject.BroadcastMessage("DestoryPrefab", SendMessageOptions.DontRequireReceiver);
        }

		var dic = GameData.Instance.GetSceneDic();
        // With the back button requested, there are four cases. An enabled image on a panorama
        // scene shows the button. A hidden image on a still scene changes nothing. Otherwise,
        // isNotEndEventCanvas keeps the image shown with the button, and without it the image is
        // hidden and the button shown. isActiveAndEnabled is also false when the image's
        // GameObject is inactive.
        if (prmList.Contains("isDspBackBtn"))
        {
            if (EventCanvas.transform.FindChild("Image").GetComponent<Image>().isActiveAndEnabled
                && dic[GameData.Instance.SceneString].fov != 0)
            {
                EventCanvasBackBtn.SetActive(true);
            }
            else if (!EventCanvas.transform.FindChild("Image").GetComponent<Image>().isActiveAndEnabled
                && dic[GameData.Instance.SceneString].fov == 0)
            {
                //何もしない
            }
            else if (prmList.Contains("isNotEndEventCanvas"))
            {
                EventCanvas.transform.FindChild("Image").GetComponent<Image>().enabled = true;
                EventCanvasBackBtn.SetActive(true);
            }
            else
            {
                EventCanvas.transform.FindChild("Image").GetComponent<Image>().enabled = false;
                EventCanvasBackBtn.SetActive(true);
            }
        }
        else {
            EventCanvasBackBtn.SetActive(false);
            // Without the back button, a still-image scene always shows its image again, because
            // that image is the scene's only view. Panorama scenes hide it unless
            // isNotEndEventCanvas is given.
            if (dic[GameData.Instance.SceneString].fov == 0)
            {
                EventCanvas.transform.FindChild("Image").GetComponent<Image>().enabled = true;
            }
            else if (prmList.Contains("isNotEndEventCanvas"))
            {
                EventCanvas.transform.FindChild("Image").GetComponent<Image>().enabled = true;
            }
            else
            {
                EventCanvas.transform.FindChild("Image").GetComponent<Image>().enabled = false;
            }
        }

        // Input is unlocked by default at the end of an event; isNotTouch and isNotUI keep each
        // lock in place.
        if (prmList.Contains("isNotTouch"))
        {
            GameData.Instance.CanTouchFlg = false;
        }
        else {
            GameData.Instance.CanTouchFlg = true;
        }

        if (prmList.Contains("isNotUI"))
        {
            GameData.Instance.CanPushUIFlg = false;
        }
        else {
            GameData.Instance.CanPushUIFlg = true;
        }

        // Only isNext continues with the following step; otherwise the event ends here.
        if (prmList.Contains("isNext")) {
            AdvanceEvent();
        }
    }

    /// <summary>
    /// Shows msg and replaces any pending timer. After DisplayTextSec seconds the message is hidden
    /// and, if isNextEvent is true, the chain advances. With isAutoUndisplay false, no new timer is
    /// started, and since the old one was already disposed, the message stays until something hides
    /// it.
    /// </summary>
    void DisplayMsg(string msg,bool isNext = true,bool isAutoUndisplay = true)
    {
        var isNextEvent = isNext;
        MsgObj.SetActive(true);
        MsgObj.transform.FindChild("Text").GetComponent<Text>().text = msg;
        if (null != disposer)
        {
            disposer.Dispose();
        }

        // A TEXT_ key came from SetEvent's text path, which has no table steps to advance through,
        // so advancing is turned off whatever isNext says.
        if (eventKey.StartsWith("TEXT_")) {
            isNextEvent = false;
        }

        if (isAutoUndisplay)
        {
            disposer = Observable.Timer(TimeSpan.FromSeconds(define.DisplayTextSec)).Subscribe(_ =>
                {
                    // A destroyed Unity object compares equal to null, so a timer that fires after
                    // the scene is torn down returns without touching it.
                    if (null == MsgObj)
                    {
                        return;
                    }
                    MsgObj.SetActive(false);
                    if (isNextEvent)
                    {
                        AdvanceEvent();
                    }
                });
        }
    }

    /// <summary>
    /// Advances right away rather than waiting. The special text hides itself two seconds later on
    /// a separate timer, which disposer does not track and CancelMsgDispose does not cancel.
    /// </summary>
    void DisplaySpecialMsg(string msg)
    {
        SpecialMsgObj.SetActive(true);
        SpecialMsgObj.transform.FindChild("Text").GetComponent<Text>().text = msg;

        AdvanceEvent();

        Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(_ =>
            {
                SpecialMsgObj.SetActive(false);
            });
    }
        
    /// <summary>
    /// Ends the event first, which shows the back button, keeps prefabs and unlocks input, and then
    /// shows the text. Its timer only hides the text and never advances.
    /// </summary>
    void DisplayEventMsg(string msg)
    {
        EndEvent("isDspBackBtn,isNotEndPrefab");
        
        MsgObj.SetActive(true);
        MsgObj.transform.FindChild("Text").GetComponent<Text>().text = msg;
        if (null != disposer)
        {
            disposer.Dispose();
        }
        disposer = Observable.Timer(TimeSpan.FromSeconds(define.DisplayTextSec)).Subscribe(_ =>
            {
                MsgObj.SetActive(false);
            });
    }

    /// <summary>
    /// strSceneNo must parse as an int; on failure the method logs and calls AdvanceEvent even when
    /// isNext is false. changePrefabs lists polygon suffixes: "01,02" targets Sphere/polygon_01 and
    /// Sphere/polygon_02, and suffixes with no matching child are skipped.
    /// </summary>
    void Change360ViewImmediate(string changePrefabs,string strSceneNo,bool isNext = true)
    {
        
        int intSceneNo = 0;
        var result = int.TryParse(strSceneNo,out intSceneNo);
        if (!result) {
            Debug.LogError("360度viewチェンジのシーン設定おかしい:"+strSceneNo+" EVENT:"+eventKey+" NO:"+eventNo);
            AdvanceEvent();
            return;
        }

        var prefabs = changePrefabs.Split(new[] { ',' });
        List<string> prefabList = new List<string>();
        prefabList.AddRange(prefabs);
        
        foreach (var prefab in prefabList)
        {
            if (null != PanoramaView.transform.FindChild("Sphere/polygon_" + prefab) )
            {

                PanoramaView.transform.FindChild("Sphere/polygon_" + prefab).GetComponent<SphareTextureView>().ChangeSceneTextureImmediate(intSceneNo);

            }
        }

        if (isNext)
        {
            AdvanceEvent();
        }
    }

    /// <summary>
    /// item_ names set the item flag, play a sound, refresh the footer and advance at once. file_
    /// names mark the archive entry as got, show its sprite from UI/FileAtlas1 and advance only
    /// after DisplayTextSec seconds. Names with any other prefix do nothing and do not advance.
    /// </summary>
    void GetItem(string itemName,string text)
    {
        if (itemName.StartsWith("item_"))
        {
            GameData.Instance.SetItemFlg(itemName);
			SoundManager.Instance.PlaySE(define.SoundGetItem);
			GameObject.Find("UICanvas").GetComponent<UIManager>().DisplayFooter();
            AdvanceEvent();
        }
        else if (itemName.StartsWith("file_"))
        {
            ItemObj.SetActive(true);
            GameData.Instance.SetArchiveGet(itemName);
            var image = ItemObj.transform.FindChild("Image").gameObject;

            // When the first SetSprite call reports false, it is called once more with the same
            // arguments.
            if (false == SetAtlasSprite.SetSprite(image,"UI/FileAtlas1",itemName, true))
            {
                SetAtlasSprite.SetSprite(image, "UI/FileAtlas1", itemName, true);
            }

            SoundManager.Instance.PlaySE(define.SoundGetFile);
            Observable.Timer(TimeSpan.FromSeconds(define.DisplayTextSec)).Subscribe(_ =>
                {
                    // If ItemObj has been destroyed by the time the timer fires, neither the hide
                    // nor the advance happens.
                    if (null != ItemObj)
                    {
                        ItemObj.SetActive(false);
                        AdvanceEvent();
                    }
                });
        }
    }

    /// <summary>
    /// Closes the item and message panels and advances after 0.3 seconds.
    /// </summary>
    public void OnCloseItemGet()
    {
        Observable.Timer(TimeSpan.FromSeconds(0.3f)).Subscribe(_ =>
            {
                MsgObj.SetActive(false);
                ItemObj.SetActive(false);
                AdvanceEvent();
            });
    }

    /// <summary>
    /// Toggles a flag. A flag that is off is turned on; a flag that is already on is turned off
    /// only when prm contains the substring "OFF". For example, with the flag on and prm empty,
    /// nothing changes. Either change is broadcast as ChangeTouchInFlg so objects under the
    /// panorama can react, and the chain always advances.
    /// </summary>
    void ActiveEventFlg(string flgName,string prm)
    {
        if (!GameData.Instance.GetEventFlg(flgName))
        {
            GameData.Instance.SetEventFlg(flgName);
            PanoramaView.BroadcastMessage("ChangeTouchInFlg", SendMessageOptions.DontRequireReceiver);
            Debug.Log("フラグON：" + flgName);
        }
        else if (prm.Contains("OFF")) {
            GameData.Instance.SetNonActiveEventFlg(flgName);
			PanoramaView.BroadcastMessage("ChangeTouchInFlg", SendMessageOptions.DontRequireReceiver);
		}
        AdvanceEvent();
    }

    /// <summary>
    /// Clears the flag unconditionally, unlike ActiveEventFlg, and tells the panorama objects
    /// before advancing.
    /// </summary>
    void NonActiveEventFlg(string flgName)
    {
        GameData.Instance.SetNonActiveEventFlg(flgName);
        PanoramaView.BroadcastMessage("ChangeTouchInFlg", SendMessageOptions.DontRequireReceiver);
        AdvanceEvent();
    }

    /// <summary>
    /// Changes SceneString without loading anything, so later lookups in the scene table, such as
    /// EndEvent's fov checks, use the new scene. ChangeTouchInScene is broadcast to the panorama
    /// objects.
    /// </summary>
    void ChangeSceneValue(string scene)
    {
        GameData.Instance.SceneString = scene;
        PanoramaView.BroadcastMessage("ChangeTouchInScene", SendMessageOptions.DontRequireReceiver);
        AdvanceEvent();
    }

    /// <summary>
    /// Note the column order: content is the sprite name and other is the atlas under Event/.
    /// </summary>
    void SetEventBackgroundImg(string spriteName,string atlasName)
    {
        EventCanvas.transform.FindChild("Image").GetComponent<Image>().enabled = true;
        SetAtlasSprite.SetSprite(EventCanvas.transform.FindChild("Image").gameObject, "Event/" + atlasName, spriteName);
        AdvanceEvent();
    }

    /// <summary>
    /// When the flag is set, it jumps to step jumpEventNo by storing one less, so AdvanceEvent
    /// lands on it: "5" gives eventNo 4, then step 5. When the flag is off, it goes to the next
    /// step. An unparsable number logs and returns without advancing, which stops the chain.
    /// </summary>
    void JumpEventNOWhenHasEventFlg(string flgName,string jumpEventNo)
    {
        
        if (GameData.Instance.GetEventFlg(flgName))
        {
            int intJumpEventNo = 0;
            var result = int.TryParse(jumpEventNo, out intJumpEventNo);
            if (result)
            {
                eventNo = intJumpEventNo - 1;
            }
            else {
                Debug.LogError("JumpEventWhenHasEventFlg のジャンプする値が変: EVENT:" + eventKey + " NO:" + eventNo);
                return;
            }
        }
        AdvanceEvent();
    }

    /// <summary>
    /// Same jump rule as JumpEventNOWhenHasEventFlg, but the condition is that
    /// GameData.Instance.SetItem equals itemName exactly.
    /// </summary>
    void JumpEventNOWhenUseItem(string itemName, string jumpEventNo)
    {
        if (GameData.Instance.SetItem.Equals(itemName))
        {
            int intJumpEventNo = 0;
            var result = int.TryParse(jumpEventNo, out intJumpEventNo);
            if (result)
            {
                eventNo = intJumpEventNo - 1;
            }
            else
            {
                Debug.LogError("JumpEventWhenUseItem のジャンプする値が変: EVENT:" + eventKey + " NO:" + eventNo);
                return;
            }
        }
        AdvanceEvent();
    }
    /// <summary>
    /// Looks for a prefab under the current place first, then under Common. For example, place
    /// Playroom at night with name X and an empty parent tries Prefabs/Playroom/X_NIGHT, then
    /// Prefabs/Common/X, which never has a suffix. UICanvas parents never get a time-zone suffix.
    /// </summary>
    void CreatePrefab(string prefabName,string parentInfo)
    {
        Debug.Log("Create prefab :" + prefabName + " parent: " + parentInfo);
        // アニメと背景が画面にあらわれる
        var placeKey = GameData.Instance.GetNowPlaceKey();
        var AddPrefabName = prefabName;

        if (!parentInfo.Equals("UICanvas"))
        {

            if (GameData.Instance.TimeZone.Equals(define.TimeZoneMorning))
            {

            } else if (GameData.Instance.TimeZone.Equals(define.TimeZoneEvening))
            {
                AddPrefabName = AddPrefabName + "_EVENING";
            } else if (GameData.Instance.TimeZone.Equals(define.TimeZoneNight))
            {
                AddPrefabName = AddPrefabName + "_NIGHT";
            } else
            {
            }
        }

        GameObject effectObj = null;

        if (null != Resources.Load<GameObject>("Prefabs/" + placeKey + "/" + AddPrefabName))
        {
            GameObject effectObjLoader = Resources.Load<GameObject>("Prefabs/" + placeKey + "/" + AddPrefabName);
            // Keeps the prefab asset's own position and rotation instead of zero.
            effectObj = Instantiate(effectObjLoader, effectObjLoader.transform.position, effectObjLoader.transform.rotation);
        }
        else if (null != Resources.Load<GameObject>("Prefabs/Common/" + prefabName))
        {
            GameObject effectObjLoader = Resources.Load<GameObject>("Prefabs/Common/" + prefabName);
            effectObj = Instantiate(effectObjLoader, effectObjLoader.transform.position, effectObjLoader.transform.rotation);
        }
        else {
            // If neither path resolves, the step logs and the chain moves on; this is the only
            // path here that advances.
            Debug.LogError("作成するプレハブがありません:Prefabs/" + placeKey + "/" + prefabName + " EVENT:" + eventKey + " NO:" + eventNo);
            AdvanceEvent();
            return;
        }
        // Named with the base name, without the time-zone suffix, so DestroyPrefab can find it
        // with the same name the table used.
        effectObj.name = prefabName;

        // Parent options: an empty string means the event canvas; "first" leaves it at the scene
        // root; anything else is looked up with GameObject.Find. DestroyPrefab accepts the same
        // three forms.
        if (string.Empty == parentInfo)
        {
            effectObj.transform.SetParent(EventCanvas.transform,false);
        }
        else if (parentInfo.Equals("first"))
        {
        }
        else {
            effectObj.transform.SetParent(GameObject.Find(parentInfo).transform, false);
        }

    }

	/// <summary>
	/// Ignored while touch is locked. With a back-button event stored, it runs that event and then
	/// clears the field; otherwise the view is closed after 0.2 seconds through EndEvent with no
	/// options.
	/// </summary>
	public void OnReturnBtnFromEventCanvas() {
        if (!GameData.Instance.CanTouchFlg)
        {
            return;
        }

        if (string.Empty != backBtnEvent) {

            SetEvent(backBtnEvent);
            StartEvent();
            backBtnEvent = string.Empty;

        } else {
            Observable.Timer (TimeSpan.FromSeconds (0.2f)).Subscribe ( _ => {
                EndEvent (string.Empty);}
            );
        }
	}

    /// <summary>
    /// Tapping the message while touch is allowed hides it and cancels its timer, so any advance
    /// that timer would have made is dropped as well.
    /// </summary>
    public void OnMsgBox()
    {
        if (GameData.Instance.CanTouchFlg)
        {
            if (null != disposer)
            {
                disposer.Dispose();
            }
            MsgObj.SetActive(false);
        }
    }

    /// <summary>
    /// The path follows CreatePrefab's parent forms. Empty looks for a direct child of the event
    /// canvas, "first" finds an object by name anywhere, and other values find "path/name". A
    /// missing object is skipped. The step always advances, even though Unity only destroys the
    /// object at the end of the frame.
    /// </summary>
    void DestroyPrefab(string prefabName, string path)
    {
        if (path.Equals(string.Empty))
        {
            if (null != EventCanvas.transform.FindChild(prefabName))
            {
                Destroy(EventCanvas.transform.FindChild(prefabName).gameObject);
            }
        }
        else if (path.Equals("first"))
        {
            if (null != GameObject.Find(prefabName))
            {
                Destroy(GameObject.Find(prefabName).gameObject);
            }
        }
        else
        {
            if (null != GameObject.Find(path + "/" + prefabName))
            {
                Destroy(GameObject.Find(path + "/" + prefabName));
            }
        }
        AdvanceEvent();
    }

    /// <summary>
    /// Volume handling: "0.5" plays at 0.5, "0" is treated as full volume 1.0, and text that does
    /// not parse, such as an empty string, uses the SoundManager overload without a volume.
    /// </summary>
    void PlaySE(string seName,string strVol)
	{
		float setVol = 0.0f;
		var result = float.TryParse(strVol,out setVol);
		if (result) {
			if (setVol == 0) {
				setVol = 1.0f;
			}
			SoundManager.Instance.PlaySE (seName, setVol);
		} else {
			SoundManager.Instance.PlaySE (seName);
		}
        AdvanceEvent();
    }

    /// <summary>
    /// Waits delaySec seconds on a UniRx timer and then advances. Text that does not parse logs and
    /// advances immediately.
    /// </summary>
    void PutDelay(string strDelaySec)
    {
        float delaySec;
        var result = float.TryParse(strDelaySec, out delaySec);
        if (result)
        {
            Observable.Timer(TimeSpan.FromSeconds(delaySec)).Subscribe(_ =>
                {
                    AdvanceEvent();
                });
        }
        else {
            Debug.LogError("ディレイの時間がfloatにできません:" + delaySec + " EVENT:" + eventKey + " NO:" + eventNo);
            AdvanceEvent();
        }
    }

    /// <summary>
    /// Switches to another event and starts it at step strEventNo. SetEvent resets the counter to
    /// 1, and the parsed number then overwrites it. The local eventNo hides the field, hence
    /// this.eventNo. A number that does not parse logs and stops the chain.
    /// </summary>
    void JumpEvent(string eventName, string strEventNo)
    {
        var eventNo = 0;
        var result = int.TryParse(strEventNo, out eventNo);
        if (result)
        {
            SetEvent(eventName);
            this.eventNo = eventNo;
            StartEvent();
        }
        else {
            Debug.LogError("JumpEvent の値が変: EVENT:" + eventKey + " NO:" + this.eventNo);
        }
    }

    /// <summary>
    /// Clears the item's flag and also empties the selected-item slot, whatever item was selected.
    /// External callers can pass isNext false to avoid advancing.
    /// </summary>
    public void DeleteItem(string itemName,bool isNext = true)
    {
        GameData.Instance.DeleteItemFlg(itemName);
        GameData.Instance.SetItem = string.Empty;
        GameObject.Find("UICanvas").GetComponent<UIManager>().DisplayFooter();
        if (isNext)
        {
            AdvanceEvent();
        }
    }
    /// <summary>
    /// Leaves for sceneName. An empty color fades to black, unless the current scene is an opening
    /// warehouse scene, and plays footsteps at half volume, or stops the BGM when the target is
    /// special. "white" uses the white fade, and any other color has no fade. After 1.5 seconds,
    /// the game scene is reloaded with the previous place as StringParam, or SceneOptOP when
    /// leaving the opening warehouse.
    /// </summary>
    public void LoadScene(string sceneName,string color)
    {
		if (GameData.Instance.GetEventFlg ("FLG_DOGROOM_WAKE_DOG")) {
			GameData.Instance.SetNonActiveEventFlg ("FLG_DOGROOM_WAKE_DOG");
		}
		GameObject effectObj = null;
        if(string.Empty == color)
        {
            if (!GameData.Instance.SceneString.StartsWith("SCENE_OP_WAREHOUSE"))
            {
                effectObj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_OUT"), Vector3.zero, Quaternion.identity);
                if (!IsSpecialEvent(sceneName))
                {
                    SoundManager.Instance.PlaySE(define.SoundFootsteps, 0.5f);
                }
                else {
                    SoundManager.Instance.StopBGM();
                }
            }
            
        }
        else if (color.Equals("white"))
        {
            effectObj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_OUT_WAHITE"), Vector3.zero, Quaternion.identity);
        }

        if (null != effectObj) {
            effectObj.name = "FADE_OUT";
            effectObj.transform.SetParent(GameObject.Find("UICanvas").transform,false);
        }
        
        // Both values are read before SceneString is overwritten on the next line, so the timer
        // passes on the place and scene being left. SetSpecialCameraAngles and DisplayFadeInAnim
        // read that value in the next scene.
        var beforePlace = GameData.Instance.GetNowPlaceKey();
        var beforeScene = GameData.Instance.SceneString;
        GameData.Instance.SceneString = sceneName;

            Observable.Timer(TimeSpan.FromSeconds(1.5)).Subscribe(_ =>
            {
                if (beforeScene.StartsWith("SCENE_OP_WAREHOUSE"))
                {
                    GlobalObject.LoadLevelWithString(define.SceneNameGame, define.SceneOptOP);
                }
                else
                {
                    GlobalObject.LoadLevelWithString(define.SceneNameGame, beforePlace);
                }
                Destroy(GameObject.Find("MainThreadDispatcher"));
            });

    }

    /// <summary>
    /// Finds the object by name, gives its Animator a copy of the controller from Anim/, and
    /// advances after the length of the state reported on layer 0 at that moment.
    /// </summary>
    void PlayAnimation(string anmFileName, string prefabName)
    {
        GameObject prefab = GameObject.Find(prefabName);

        Animator animator = prefab.GetComponent<Animator>();
        animator.runtimeAnimatorController = Instantiate(Resources.Load("Anim/" + anmFileName)) as RuntimeAnimatorController;
        Observable.Timer(TimeSpan.FromSeconds(animator.GetCurrentAnimatorStateInfo(0).length)).Subscribe(_ =>
            {
                AdvanceEvent();
            }); ;
    }

    /// <summary>
    /// After a delay of strTime seconds, PlayRotateAnimY starts turning the camera toward yaw
    /// angle. The chain advances immediately, without waiting for the turn, and also advances when
    /// parsing fails.
    /// </summary>
    void RotateCameraY(string angle,string strTime)
    {
        float rotate = 0;
        float time = 0;

        var rotateResult = float.TryParse(angle, out rotate);
        var timeResult = float.TryParse(strTime, out time);
        if (rotateResult && timeResult)
        {
            GameObject cameraObj = GameObject.Find("CameraObject");
            if (cameraObj.transform.eulerAngles.y < rotate)
            {
                isPlusRotate = true;
            }
            else {
                isPlusRotate = false;
            }
            var starTime = Time.time;

            Observable.Timer(TimeSpan.FromSeconds(time)).Subscribe(_ =>
            {
                PlayRotateAnimY(rotate, starTime, time);
            }); ;
        }
        else {
            Debug.LogError("RotateCameraYの値がおかしい");
        }
        AdvanceEvent();
    }

    void InvisibleEventBackgroundSprite()
    {
        EventCanvas.transform.FindChild("Image").GetComponent<Image>().enabled = false;
        AdvanceEvent();
    }

    /// <summary>
    /// While input is locked, it slerps the camera toward the target yaw and repeats on a timer
    /// about every millisecond. Once CanTouchFlg is true, it snaps straight to the target and
    /// stops. Quaternion.Slerp clamps its factor to 0..1, so a time of 0.5 closes half the
    /// remaining gap each tick, and 1 or more jumps straight there.
    /// </summary>
    void PlayRotateAnimY(float rotate, float starTime, float time)
    {
        GameObject cameraObj = GameObject.Find("CameraObject");

        if (GameData.Instance.CanTouchFlg)
        {
            cameraObj.transform.eulerAngles = new Vector3(cameraObj.transform.eulerAngles.x,
                rotate,
                cameraObj.transform.eulerAngles.z);
            return;
        }

        var nextAngle = Quaternion.Euler(cameraObj.transform.eulerAngles.x,
                            rotate,
                            cameraObj.transform.eulerAngles.z);

        cameraObj.transform.rotation = Quaternion.Slerp(
                cameraObj.transform.rotation,
                nextAngle, time);


        Observable.Timer(TimeSpan.FromSeconds(0.001f)).Subscribe(_ =>
            {
                PlayRotateAnimY(rotate, starTime, time);
            });
    }

    void StopRoomSound()
    {
        SoundManager.Instance.StopRoomBGM();
        AdvanceEvent();
    }

    /// <summary>
    /// Same volume rule as PlaySE, except that text which does not parse plays at 1.0 instead of
    /// the default.
    /// </summary>
    void PlayBGM(string bgmName, string strVol)
    {
        Debug.Log("不穏BGM:" + bgmName);
        float setVol = 0.0f;
        var result = float.TryParse(strVol, out setVol);
        if (result) {
            if (setVol == 0) {
                setVol = 1.0f;
            }
            SoundManager.Instance.PlayBGM(bgmName, setVol);
        } else {
            SoundManager.Instance.PlayBGM(bgmName, 1.0f);
        }
        AdvanceEvent();
    }

    void StopBGM()
    {
        SoundManager.Instance.StopBGM();
        AdvanceEvent();
    }

    /// <summary>
    /// Loads the highest-numbered scene of placeName whose decision flag is set. For example, with
    /// scenes 1, 2 and 3 where only 1 and 2 are flagged, scene 2 is loaded. "white" is passed
    /// through and any other color becomes the default fade. If no scene is flagged, nothing loads
    /// and nothing advances.
    /// </summary>
    void MovePlace(string placeName,string color)
    {
        var dic = GameData.Instance.GetPlaceSceneArray(placeName);
        List<int> numList = new List<int>(dic.Keys);
        numList.Sort();
        numList.Reverse();

        foreach (var no in numList)
        {
            if (GameData.Instance.IsSceneDecisionFlg(dic[no])) {
                if (color.Equals("white"))
                {
                    LoadScene(dic[no],color);
                }
                else {
                    LoadScene(dic[no], string.Empty);
                }
                break;
            }
        }

        return;
    }

    /// <summary>
    /// Moves morning to evening or evening to night and sets the matching flag; night stays night.
    /// An interstitial movie plays if one is prepared. Then the current place, read before the
    /// change, is reloaded through MovePlace. The chain does not advance.
    /// </summary>
    void ChangeTimezone(string color)
    {
		string placeName = GameData.Instance.GetNowPlaceKey ();

        switch (GameData.Instance.TimeZone) {
            case define.TimeZoneMorning:
                GameData.Instance.TimeZone = define.TimeZoneEvening;
                GameData.Instance.SetEventFlg("FLG_CHANGE_TIMEZONE_EVENING");
                break;

            case define.TimeZoneEvening:
                GameData.Instance.TimeZone = define.TimeZoneNight;
                GameData.Instance.SetEventFlg("FLG_CHANGE_TIMEZONE_NIGHT");
                break;
        }

		if (GameObject.Find("AdfurikunMovieManager").gameObject.GetComponent<AdfurikunMovieManager>().IsPreparedMovieInterstitial()) {
			GameObject.Find("AdfurikunMovieManager").gameObject.GetComponent<AdfurikunMovieManager>().PlayAdfurikunMovieInterstitial (); 
		}

        GameData.Instance.IsCanTimeZone = false;
		MovePlace(placeName, color);
        
    }

    void SetBackBtnEvent(string eventName)
    {
        backBtnEvent = eventName;
        AdvanceEvent();
    }

    /// <summary>
    /// "white" picks the white fade-out, anything else the default one. The overlay is placed on
    /// UICanvas and the chain advances without waiting for the fade to finish.
    /// </summary>
    void FadeOut(string color)
    {
        GameObject effectObj = null;
        if (color.Equals("white"))
        {
            effectObj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_OUT_WAHITE"), Vector3.zero, Quaternion.identity);
        }
        else {
            effectObj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_OUT"), Vector3.zero, Quaternion.identity);
        }
            effectObj.name = "FADE_OUT";
            effectObj.transform.SetParent(GameObject.Find("UICanvas").transform, false);
        AdvanceEvent();
    }

    /// <summary>
    /// Same as FadeOut, but with the fade-in prefabs and the name FADE_IN.
    /// </summary>
    void FadeIn(string color)
    {
        GameObject effectObj = null;

        if (color.Equals("white"))
        {
            effectObj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_IN_WHITE"), Vector3.zero, Quaternion.identity);
        }
        else {
            effectObj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_IN"), Vector3.zero, Quaternion.identity);
        }
        effectObj.name = "FADE_IN";
        effectObj.transform.SetParent(GameObject.Find("UICanvas").transform, false);
        AdvanceEvent();
    }

    void SetLocalFlg()
    {
        isLocalFlg = true;
        AdvanceEvent();
    }

    /// <summary>
    /// Plays the pickup sound at half volume and adds one to the free magatama count.
    /// </summary>
    public void GetMagatama() {
		SoundManager.Instance.PlaySE(define.SoundGetMagatama, 0.5f);
        GameData.Instance.AddFreeMagatama(1);
    }

	/// <summary>
	/// Fades the listed polygons to texture strSceneNo. If any polygon's ChangeSceneTextureFade
	/// returns false, the event ends and the key with EVENT replaced by TEXT is set instead. For
	/// example, "EVENT_X" becomes "TEXT_X", which SetEvent shows as text. Polygons earlier in the
	/// list have already started their change by then.
	/// </summary>
	void Change360ViewFade(string allPrefab, string strSceneNo) {

		int intSceneNo = 0;
		var result = int.TryParse(strSceneNo, out intSceneNo);
		if (!result) {
			Debug.LogError ("360度view Fadeチェンジのシーン設定おかしい:" + strSceneNo + " EVENT:" + eventKey + " NO:" + eventNo);
			AdvanceEvent ();
			return;
		}

		var prefabs = allPrefab.Split(new[] { ',' });
		List<string> prefabList = new List<string>();
		prefabList.AddRange(prefabs);

		foreach (var prefab in prefabList) {
			if (null != PanoramaView.transform.FindChild ("Sphere/polygon_" + prefab)) {

				if(!PanoramaView.transform.FindChild ("Sphere/polygon_" + prefab).GetComponent<SphareTextureView> ().ChangeSceneTextureFade (intSceneNo)) {

					string nextEvent = eventKey.Replace ("EVENT", "TEXT");
					EndEvent (string.Empty);
					SetEvent (nextEvent);
					return;
				}
			}
		}

		AdvanceEvent();
	}

	/// <summary>
	/// Plays the room BGM and volume from the current scene's table entry, or stops the room BGM
	/// when that name is empty, then advances.
	/// </summary>
	void StartRoomBGM() {
		var dic = GameData.Instance.GetSceneDic();
		if (string.Empty != dic[GameData.Instance.SceneString].bgmName)
		{
			SoundManager.Instance.PlayRoomBGM(dic[GameData.Instance.SceneString].bgmName, dic[GameData.Instance.SceneString].bgmVol);
		} else {
			SoundManager.Instance.StopRoomBGM();
		}

		AdvanceEvent();
	}

	/// <summary>
	/// Plays room BGM by name with the same volume rule as PlayBGM: 0 becomes 1.0 and text that
	/// does not parse uses 1.0.
	/// </summary>
	void StartRoomBGM(string bgmName, string strVol) {
		Debug.Log("不穏BGM:" + bgmName);
		float setVol = 0.0f;
		var result = float.TryParse(strVol, out setVol);
		if (result) {
			if (setVol == 0) {
				setVol = 1.0f;
			}
			SoundManager.Instance.PlayRoomBGM(bgmName, setVol);
		} else {
			SoundManager.Instance.PlayRoomBGM(bgmName, 1.0f);
		}

		AdvanceEvent();
	}

    /// <summary>
    /// The broadcast of Shake to the event canvas hierarchy happens only when strSec parses as a
    /// number; this method never advances the chain.
    /// </summary>
    public void ShakeCamera(string strSec)
    {
        float setSec = 0;
        var result = float.TryParse(strSec, out setSec);
        if (result)
        {
            EventCanvas.BroadcastMessage("Shake", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Advances immediately when vibration is turned off in GameData. Otherwise it advances first
    /// and then vibrates, so any instant steps that follow have already run by the time vibration
    /// starts. A value that does not parse logs and stops the chain.
    /// </summary>
    void StartVibrate(string strSec)
    {
        if (!GameData.Instance.IsVIBRATE) {
            AdvanceEvent();
            return;
        }

        int setSec = 0;
        var result = int.TryParse(strSec, out setSec);
        if (result)
        {
            AdvanceEvent();
            Handheld.Vibrate();
            VibrateScript.vibrate(setSec);
        }
        else {
            Debug.LogError("StartVibrate の値が変: EVENT:" + eventKey + " NO:" + eventNo);
        }
    }

    /// <summary>
    /// Unlocks achievement no on the GameData object. It advances only when prm contains "next",
    /// which lets code paths such as SetPlayroomBackground unlock an achievement without an extra
    /// advance.
    /// </summary>
    public void UnLockAchievement(string no,string prm)
    {
        GameObject.Find("GameData").GetComponent<AchievementManager>().UnLockAchievement(no);
        if (prm.Contains("next"))
        {
            AdvanceEvent();
        }
    }

    /// <summary>
    /// Shakes through the EventManager on the Manager object with "2" and then advances.
    /// </summary>
    void ShakeCamera()
    {
        GameObject.Find("Manager").GetComponent<EventManager>().ShakeCamera("2");
        AdvanceEvent();
    }

    /// <summary>
    /// Shows msg in the touch panel. With prm "Not", the Next button is hidden and the chain
    /// advances at once; otherwise it waits for OnTouchTextNextBtn.
    /// </summary>
    void DisplayTouchText(string msg, string prm)
    {
        TouchMsgObj.SetActive(true);
        TouchMsgObj.transform.FindChild("Text").GetComponent<Text>().text = msg;
        if (prm.Equals("Not"))
        {
            TouchMsgObj.transform.FindChild("Next").gameObject.SetActive(false);
            AdvanceEvent();
        }
        
    }

    /// <summary>
    /// Keeps the panel open when the next step is also touch text, so consecutive touch-text steps
    /// reuse it. Reading eventNo + 1 from the dictionary requires that a following step exists.
    /// </summary>
    public void OnTouchTextNextBtn()
    {
        if(!define.EVE_DISPLAY_TOUCH_TEXT.Equals(eventDic[eventNo + 1].kind))
        {
            TouchMsgObj.SetActive(false);
        }
        AdvanceEvent();
    }

    /// <summary>
    /// Puts full-screen text on the event canvas. It does not advance; the EndEvent prefab sweep
    /// removes it unless isNotEndPrefab is given.
    /// </summary>
    void DisplayFullText(string msg)
    {
        GameObject effectObj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FULL_TEXT"), Vector3.zero, Quaternion.identity);
        effectObj.transform.SetParent(EventCanvas.transform, false);
        effectObj.name = "PREFAB_FULL_TEXT";
        effectObj.transform.FindChild("Text").GetComponent<Text>().text = msg;
    }

    void BGMFadeOut()
    {
        SoundManager.Instance.BGMFadeOut();
        AdvanceEvent();

    }

	/// <summary>
	/// Chooses Playroom textures from the visit count. Later calls override earlier ones on the
	/// same polygon. For example, on visit 2 with the paint taken, polygon 11 gets texture 3 and
	/// then 4. From visit 5 on, the escape layout (texture 7) appears only when the paint has been
	/// taken.
	/// </summary>
	void SetPlayroomBackground() {
        GameData.Instance.PlayroomEnterCount++;
        Debug.Log("GameData.Instance.PlayroomEnterCount:" + GameData.Instance.PlayroomEnterCount);
        if (GameData.Instance.PlayroomEnterCount == 1)
        {
            if (GameData.Instance.GetEventFlg("FLG_PLAYROOM_TAKE_PAINT"))
            {
                Change360ViewImmediate("11", "4", false);
            }
        }
        else if (GameData.Instance.PlayroomEnterCount == 2)
        {
            GameData.Instance.SetEventFlg("FLG_PLAYROOM_FALL_BLOOD");
            Change360ViewImmediate("03,04,07,08,11,12,15,16", "3", false);

            if (GameData.Instance.GetEventFlg("FLG_PLAYROOM_TAKE_PAINT"))
            {
                Change360ViewImmediate("11", "4", false);
            }
        }
        else if (GameData.Instance.PlayroomEnterCount == 3)
        {
            Change360ViewImmediate("03,04,07,08,11,12,15,16", "3", false);
            Change360ViewImmediate("02,14", "5", false);

            if (GameData.Instance.GetEventFlg("FLG_PLAYROOM_TAKE_PAINT"))
            {
                Change360ViewImmediate("11", "4", false);
            }
        }
        else if (GameData.Instance.PlayroomEnterCount == 4)
        {
            Change360ViewImmediate("03,04,07,08,11,12,15,16", "3", false);
            Change360ViewImmediate("02,14", "6", false);

            if (GameData.Instance.GetEventFlg("FLG_PLAYROOM_TAKE_PAINT"))
            {
                Change360ViewImmediate("11", "4", false);
            }
        }
        // アトリエに脱出
        else if (5 <= GameData.Instance.PlayroomEnterCount)
        {
            if (GameData.Instance.GetEventFlg("FLG_PLAYROOM_TAKE_PAINT"))
            {
                Change360ViewImmediate("03,04,07,08,11,12,15,16", "3", false);
                Change360ViewImmediate("01,02,03,04,05,06,07,08,09,10,11,12,13,14,15", "7", false);
            }
            else {
                // 絵を取らないと帰ってくる
                GameData.Instance.PlayroomEnterCount = 4;
                Change360ViewImmediate("03,04,07,08,11,12,15,16", "3", false);
                Change360ViewImmediate("02,14", "6", false);

                if (GameData.Instance.GetEventFlg("FLG_PLAYROOM_TAKE_PAINT"))
                {
                    Change360ViewImmediate("11", "4", false);
                }
            }
        }

        // After the escape, all 16 polygons switch to texture 8 regardless of the count.
        // Achievement "2" is unlocked with an empty prm so it does not advance an extra step.
        if (GameData.Instance.GetEventFlg("FLG_ESCAPE_PLAYROOM"))
        {
            Change360ViewImmediate("01,02,03,04,05,06,07,08,09,10,11,12,13,14,15,16", "8", false);

            SoundManager.Instance.PlayRoomBGM(define.SoundPlayroomfFlowBlood);
            SoundManager.Instance.StopBGM();
            UnLockAchievement("2", string.Empty);
        }
        else if (GameData.Instance.GetEventFlg("FLG_RETURN_WAREHOUSE_PICTURE"))
        {
            Change360ViewImmediate("15", "9", false);
        }

        PanoramaView.BroadcastMessage("SetPlayRoomTouch", SendMessageOptions.DontRequireReceiver);

        AdvanceEvent();
    }

	/// <summary>
	/// Shows the picture and branches to another event. The return flag wins; otherwise, holding
	/// all three warehouse pictures starts the escape event. Each lookup in the item dictionary
	/// requires that key to be present.
	/// </summary>
	void PlayroomTouchingWarehousePictureController() {
		EventCanvas.transform.FindChild("Image").GetComponent<Image>().enabled = true;
		SetAtlasSprite.SetSprite(EventCanvas.transform.FindChild("Image").gameObject, "Event/PlayroomAtlas1", "playroom_warehouse_01");

		var dic = GameData.Instance.GetHasItemDic();

		if (GameData.Instance.GetEventFlg ("FLG_RETURN_WAREHOUSE_PICTURE")) {
			SetEvent ("EVENT_PLAYROOM_ESCAPE_TOUCH");
			StartEvent ();
		} else if (dic ["item_warehouse_picture_1"] && dic ["item_warehouse_picture_2"] && dic ["item_warehouse_picture_3"]) {
			SetEvent ("EVENT_ESCAPE_PICTURE");
			StartEvent ();
		} else {
			SetEvent ("EVENT_WAREHOUSE_PICTURE_THOUCH");
			StartEvent ();
		}
    }

    void PlayroomDisappearWarehouseController() {
        PanoramaView.transform.FindChild("InSphere").GetComponent<InSphareManager>().SetDisappearWarehouseTexture();
        AdvanceEvent();
    }

    /// <summary>
    /// Restores the InSphere texture and advances, then starts its fade-out after DisplayTextSec
    /// seconds.
    /// </summary>
    void PlayroomDisappearWarehouseEndController() {

        PanoramaView.transform.FindChild("InSphere").GetComponent<InSphareManager>().SetTexture();
        AdvanceEvent();
        Observable.Timer(TimeSpan.FromSeconds(define.DisplayTextSec)).Subscribe(_ =>
            {
                PanoramaView.transform.FindChild("InSphere").GetComponent<InSphareManager>().StartFadeOut();
            });
    }

    void PlayroomRandumEventController() {
        PanoramaView.transform.FindChild("InSphere").GetComponent<InSphareManager>().StartFadeOut();
		SoundManager.Instance.PlaySE (define.SoundChild);

        PanoramaView.BroadcastMessage("SetPlayRoomRandomEventTouchOff", SendMessageOptions.DontRequireReceiver);
        AdvanceEvent();
    }
    /// <summary>
    /// Random.Range(0, 2) yields 0 or 1, a 50/50 choice between polygon 13 with texture 6 and touch
    /// on, or texture 5 and touch off.
    /// </summary>
    void DogroomRandumStartEventController() {
        int isRandomStart = UnityEngine.Random.Range(0, 2);
        if (isRandomStart == 0)
        {
            Change360ViewImmediate("13", "6", false);
            PanoramaView.BroadcastMessage("SetDogroomRandomEventTouch", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            Change360ViewImmediate("13", "5", false);
            PanoramaView.BroadcastMessage("SetDogroomRandomEventTouchOff", SendMessageOptions.DontRequireReceiver);
        }
        AdvanceEvent();
    }
    void DogroomRandumEventController() {

        Change360ViewImmediate("13", "5", false);

		SoundManager.Instance.PlaySE (define.SoundPut);

        PanoramaView.BroadcastMessage("SetDogroomRandomEventTouchOff", SendMessageOptions.DontRequireReceiver);
        AdvanceEvent();
    }
    void CrucifixionThunderController() {
		PanoramaView.transform.FindChild("InSphere").GetComponent<InSphareManager>().AnimCrucifixionThunder();
        PanoramaView.BroadcastMessage("SetCrucifixThunderEventTouchChange", SendMessageOptions.DontRequireReceiver);
        AdvanceEvent();
    }
    /// <summary>
    /// When a SetLocalFlg step came earlier, it stores EVENT_ROBE_GHOST for the back button, which
    /// advances through SetBackBtnEvent, and clears the flag. Otherwise it just advances.
    /// </summary>
    void CrucifixionRobePersonController() {
        if (isLocalFlg)
        {
            SetBackBtnEvent("EVENT_ROBE_GHOST");
            isLocalFlg = false;
        }
        else
        {
            AdvanceEvent();
        }
    }

    void PortraitMirrorLadyController() {
        PanoramaView.BroadcastMessage("PortraitMirrorLadyEventTouchChange", SendMessageOptions.DontRequireReceiver);
        AdvanceEvent();
    }

    void PortraitMirrorLadyEndController() {
        PanoramaView.BroadcastMessage("PortraitMirrorLadyEndEventTouchChange", SendMessageOptions.DontRequireReceiver);
        AdvanceEvent();
    }

    void WarehouseRandumEventController() {
        PanoramaView.BroadcastMessage("WarehouseRandumEventTouchChange", SendMessageOptions.DontRequireReceiver);
        AdvanceEvent();
    }

    /// <summary>
    /// If any picture slot is filled, it shows the confirmation popup and returns without ending
    /// the event or advancing. With every slot empty, the event closes after 0.2 seconds.
    /// </summary>
    void ExhinitionIIBackEventController() {

        var dic = GameData.Instance.GetPictureDic();

        foreach (var key in dic.Keys)
        {
            if (string.Empty != dic[key])
            {
                GameObject effectObj = Instantiate(Resources.Load<GameObject>("Prefabs/ExhibitionII/PREFAB_SELECT_COMPLETE_POP"), Vector3.zero, Quaternion.identity);
                effectObj.name = "PREFAB_SELECT_COMPLETE_POP";
                effectObj.transform.SetParent(GameObject.Find("UICanvas").transform, false);
                return;
            }
        }

        Observable.Timer(TimeSpan.FromSeconds(0.2f)).Subscribe(_ =>
            {
                EndEvent(string.Empty);
            }
        );
        
    }

    /// <summary>
    /// Without the playroom picture, one extra step is skipped: from step 3, eventNo becomes 4 and
    /// AdvanceEvent runs step 5.
    /// </summary>
    void EscapeEdEventEventController() {
        if(!GameData.Instance.GetHasItem("item_picture_playroom"))
        {
            eventNo++;
        }
        AdvanceEvent();
    }

    /// <summary>
    /// Chooses the clear or miss ending. Missing the big-frame flag is a miss. Slots "1" to "4"
    /// must hold the portrait, dogroom, crucifixion and playroom pictures, in that order. Any other
    /// slot key leaves isClear false and also counts as a miss. Each branch calls LoadScene and
    /// does not advance.
    /// </summary>
    void DecisionEDEventEventController() {

		if (!GameData.Instance.GetEventFlg ("FLG_EXHIBITION_II_SET_BIG_FRAME")) {
			LoadScene ("SCENE_ED_FRAME_MISS", string.Empty);
			return;
		}

        var dic = GameData.Instance.GetPictureDic();

        foreach (var key in dic.Keys)
        {
            bool isClear = false;

            switch (key)
            {
                case "1":
                    if (dic[key].Equals("item_picture_portrait"))
                    {
                        isClear = true;
                    }
                    break;

                case "2":
                    if (dic[key].Equals("item_picture_dogroom"))
                    {
                        isClear = true;
                    }
                    break;

                case "3":
                    if (dic[key].Equals("item_picture_crucifixion"))
                    {
                        isClear = true;
                    }
                    break;

                case "4":
                    if (dic[key].Equals("item_picture_playroom"))
                    {
                        isClear = true;
                    }
                    break;
            }

            if (!isClear)
            {
                LoadScene("SCENE_ED_FRAME_MISS", string.Empty);
                return;
            }

        }

        LoadScene("SCENE_ED_FRAME_CLEAR", string.Empty);
        return;
    }

	/// <summary>
	/// Adds the big or single frame as PREFAB_FRAME under UICanvas.
	/// FrameSetPictureEDEventController finds it at that path, so this step has to run before that
	/// one.
	/// </summary>
	void FrameSetEDEventEventController() {

		GameObject prefab = null;
		if (GameData.Instance.GetEventFlg ("FLG_EXHIBITION_II_SET_BIG_FRAME")) {
			prefab = Instantiate(Resources.Load<GameObject> ("Prefabs/ED/PREFAB_ED_BIG_FRAME"), Vector3.zero, Quaternion.identity);
		} else {
			prefab = Instantiate(Resources.Load<GameObject> ("Prefabs/ED/PREFAB_ED_ONE_FRAME"), Vector3.zero, Quaternion.identity);
		}
			
        prefab.name = "PREFAB_FRAME";
        prefab.transform.SetParent(GameObject.Find("UICanvas").transform, false);

        AdvanceEvent();
    }

    /// <summary>
    /// With the big frame, each filled slot waits 0.5 seconds, plays a sound and shows its picture;
    /// three filled slots take about 1.5 seconds. With the single frame, picture "1" is shown at
    /// once. The chain advances only after the loop ends.
    /// </summary>
    IEnumerator FrameSetPictureEDEventController() {

        var dic = GameData.Instance.GetPictureDic();

		if (GameData.Instance.GetEventFlg ("FLG_EXHIBITION_II_SET_BIG_FRAME")) {

			foreach (var key in dic.Keys) {
				if (string.Empty == dic [key]) {
					continue;
				}
				yield return new WaitForSeconds (0.5f);
				SoundManager.Instance.PlaySE (define.SoundPuzzleClear);
				GameObject.Find ("UICanvas/PREFAB_FRAME").GetComponent<PictureFrameScript> ().SetPictureSprite (key);
			}
		} else {
			SoundManager.Instance.PlaySE (define.SoundPuzzleClear);
			GameObject.Find ("UICanvas/PREFAB_FRAME").GetComponent<PictureFrameScript> ().SetPictureSprite ("1");
		}

		AdvanceEvent();
    }

    /// <summary>
    /// Hides the touch text, sends DestoryPrefab to the event canvas objects and puts the ending
    /// prefab on UICanvas without initialising it.
    /// </summary>
    void Ending()
    {
        TouchMsgObj.SetActive(false);
        EventCanvas.gameObject.BroadcastMessage("DestoryPrefab", SendMessageOptions.DontRequireReceiver);

        GameObject effectObj = Instantiate(Resources.Load<GameObject> ("Prefabs/ED/PREFAB_ENDING"), Vector3.zero, Quaternion.identity);
        effectObj.name = "PREFAB_ENDING";
        effectObj.transform.SetParent(GameObject.Find("UICanvas").transform, false);
    }

	/// <summary>
	/// Clears the event canvas prefabs and puts the ending on SpecialCanvas, initialised with
	/// "CLEAR" and the table's content value. It does not advance.
	/// </summary>
	private void CreateEnding(string no) {
		EventCanvas.gameObject.BroadcastMessage("DestoryPrefab", SendMessageOptions.DontRequireReceiver);

		GameObject effectObj = Instantiate(Resources.Load<GameObject> ("Prefabs/ED/PREFAB_ENDING"), Vector3.zero, Quaternion.identity);
		effectObj.name = "PREFAB_ENDING";
		effectObj.transform.SetParent(GameObject.Find("SpecialCanvas").transform, false);

		effectObj.GetComponent<EndingScript> ().Init ("CLEAR", no);
	}

    /// <summary>
    /// Counts touches on sculpture and picture texts by key prefix; other TEXT_ keys are not
    /// counted.
    /// </summary>
    private void SetDiagnosis(string name)
    {
        if (name.StartsWith("TEXT_SCULPTURE_"))
        {
            GameData.Instance.SculptureTouchCount++;
        } else if (name.StartsWith("TEXT_PICTURE_"))
        {
            GameData.Instance.PictureTouchCount++;
        }
    }

    /// <summary>
    /// In Playroom after FLG_MOVE_WAY_MSG_END, it polls once a second and counts only seconds in
    /// which both input flags are true. When stopSec goes above 10, for example from 10 to 11,
    /// FallDoll runs and polling stops; until then it reschedules itself.
    /// </summary>
    private void UpdateStopSecEvent()
    {
        if (!GameData.Instance.GetNowPlaceKey().Equals("Playroom"))
        {
            return;
        }

        if (!GameData.Instance.GetEventFlg("FLG_MOVE_WAY_MSG_END"))
        {
            return;
        }

        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                if (GameData.Instance.CanTouchFlg && GameData.Instance.CanPushUIFlg)
                {
                    stopSec++;

                    if(10 < stopSec) {
                        FallDoll();
                    }
                    else {
                        UpdateStopSecEvent();
                    }
                }
                else
                {
                    UpdateStopSecEvent();
                }

            });
    }

    /// <summary>
    /// Sets FLG_COMMON_FALL_DOLL, hides the message and puts the doll prefab on UICanvas. Input
    /// flags are not changed.
    /// </summary>
    private void FallDoll()
    {
        GameData.Instance.SetEventFlg("FLG_COMMON_FALL_DOLL");
        MsgObj.SetActive(false);

        GameObject effectObj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FALL_DOLL"), Vector3.zero, Quaternion.identity);
        effectObj.transform.SetParent(GameObject.Find("UICanvas").transform, false);
        effectObj.name = "PREFAB_FALL_DOLL";
    }

    /// <summary>
    /// Re-checks the room on every tick and decrements randomSec once per second. When randomSec
    /// drops below 1, the event starts only if input is unlocked; in either case polling stops. For
    /// example, starting from 3, the attempt happens after 3 ticks.
    /// </summary>
    private void UpdateRandomEvent()
    {
        if (!IsRandomEventRoom())
        {
            return;
        }

        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                randomSec--;

                if (randomSec < 1)
                {
                    if (GameData.Instance.CanTouchFlg && GameData.Instance.CanPushUIFlg)
                    {
                        StartRandomEvent();
                    }
                }
                else {
                    UpdateRandomEvent();
                }
            });
    }

    /// <summary>
    /// Random events are allowed in Crucifixion, Dogroom and ExhibitionII, and in Warehouse only
    /// after FLG_ESCAPE_PLAYROOM.
    /// </summary>
    private bool IsRandomEventRoom()
    {
        // PG
        if (GameData.Instance.GetNowPlaceKey().Equals("Crucifixion"))
        {
            return true;
        }
        // アトリエ脱出してからある
        if (GameData.Instance.GetNowPlaceKey().Equals("Warehouse") && GameData.Instance.GetEventFlg("FLG_ESCAPE_PLAYROOM"))
        {
            return true;
        }
        // 犬
        if (GameData.Instance.GetNowPlaceKey().Equals("Dogroom"))
        {
            return true;
        }
        // じぶん
        if (GameData.Instance.GetNowPlaceKey().Equals("ExhibitionII"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Crucifixion and Warehouse get the child-face event; Dogroom and ExhibitionII get the tell
    /// event. The message box is hidden first in both cases.
    /// </summary>
    private void StartRandomEvent()
    {
        if (GameData.Instance.GetNowPlaceKey().Equals("Crucifixion") || GameData.Instance.GetNowPlaceKey().Equals("Warehouse"))
        {
            MsgObj.SetActive(false);
            StartChildFaceEvent();
        }
        else if (GameData.Instance.GetNowPlaceKey().Equals("Dogroom") || GameData.Instance.GetNowPlaceKey().Equals("ExhibitionII"))
        {
            MsgObj.SetActive(false);
            StartTellEvent();
        }
    }

    /// <summary>
    /// Sets FLG_COMMON_CHILD and adds the child prefab to UICanvas, leaving input unlocked.
    /// </summary>
    private void StartChildFaceEvent()
    {
        GameData.Instance.SetEventFlg("FLG_COMMON_CHILD");

        GameObject effectObj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_CHILD"), Vector3.zero, Quaternion.identity);
        effectObj.transform.SetParent(GameObject.Find("UICanvas").transform, false);
        effectObj.name = "PREFAB_CHILD";
    }

    /// <summary>
    /// Sets FLG_COMMON_TELL, adds the tell prefab and, unlike the child-face event, locks both
    /// touch and UI input.
    /// </summary>
    private void StartTellEvent()
    {
        GameData.Instance.SetEventFlg("FLG_COMMON_TELL");

        GameObject effectObj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_TELL"), Vector3.zero, Quaternion.identity);
        effectObj.transform.SetParent(GameObject.Find("UICanvas").transform, false);
        effectObj.name = "PREFAB_TELL";
        GameData.Instance.CanTouchFlg = false;
        GameData.Instance.CanPushUIFlg = false;
        
    }
}
