/*
 * A persistent singleton MonoBehaviour that holds the loaded save state and the lookup tables read
 * from Resources, and gives the rest of the game one place to read and change them. Awake keeps
 * the first instance alive across scene loads, loads a SaveData through the SaveDataManager on the
 * same GameObject, and then SetInitData fills the static tables and adds any missing keys, with
 * default values, to the save's dictionaries. Most setters write into savedata and call
 * SaveData(false) at once, so each change is stored as it happens; a few flags live only in
 * fields. Lookups on unknown keys mostly log and return an empty string, false or null, though
 * some index the dictionaries directly. It also handles slot save and load, a full progress reset,
 * and a balance split between free and paid magatama.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Xml.Serialization;
using System.Xml;
using System.Linq;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class GameData : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake and never cleared here; it stays null until that Awake has run, so
	/// Instance read earlier returns null.
	/// </summary>
	private static GameData instance = null;
	/// <summary>
	/// Loaded in Awake and replaced wholesale by LoadSlot. Every accessor reads through this field,
	/// so any reference to the old SaveData held elsewhere is stale after a slot load.
	/// </summary>
	public SaveData savedata;
	/// <summary>
	/// Taken from the same GameObject in Awake. Every persisting setter calls SaveData on it, so
	/// that component must be present.
	/// </summary>
	private SaveDataManager dataManager;

	/// <summary>
	/// Held only in memory, like canPushUI and canTouch, so it starts false on every launch and
	/// never reaches the save.
	/// </summary>
	private bool isAds = false;

	//UIを表表示できるか
	private bool canPushUI = true;

	//キャラをタッチできるか
	private bool canTouch = true;

	//シーン情報辞書
	private Dictionary<string, SceneData.Param> sceneDataDic = new Dictionary<string, SceneData.Param>();

	//アイテムデータ辞書
	private Dictionary<string, ItemData.Param> itemDataDic = new Dictionary<string, ItemData.Param>();

	//アーカイブデータ辞書
	private Dictionary<string, ArchiveData.Param> archiveDataDic = new Dictionary<string, ArchiveData.Param>();

	//場所データ辞書
	private Dictionary<string, PlaceData.Param> placeDataDic = new Dictionary<string, PlaceData.Param>();

	//テキスト内容
	private Dictionary<string, EventNameData.Param> eventDataDic = new Dictionary<string, EventNameData.Param>();

	//ヒント
	private Dictionary<string, HintData.Param> hintDic = new Dictionary<string, HintData.Param>();

	//実績
	private Dictionary<string, AchievementData.Param> achievementDic = new Dictionary<string, AchievementData.Param>();

	/// <summary>
	/// Gets the instance.
	/// シングルトンの参照操作
	/// </summary>
	/// <value>The instance.</value>
	public static GameData Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// シングルトン参照を返す
	/// </summary>
	/// <returns>The instance.</returns>
	public static GameData GetInstance ()
	{
		return instance;
	}

	/* 各イベント関数は処理順が不明なので相互参照に使用しない */
	//--------用途別イベント関数--------//
	//◆呼び出しはどのイベント関数からでもOK
	//変数初期化、プロパティ受け渡し等の同一ゲームオブジェクト内で完結する処理全般

	/* ------------------------------ */
	void Awake ()
	{
		//フレーム数を30に固定
		Application.targetFrameRate = 30;
		// Assigned before the singleton check, so a duplicate instance also fetches it even though
		// it is destroyed right after.
		dataManager = this.GetComponent<SaveDataManager>();
		//このオブジェクトが存在していなければ作成
		if (instance == null) {
			instance = this;
			// Must come before SetInitData, which writes default keys into this object's
			// dictionaries.
			savedata = this.GetComponent<SaveDataManager>().LoadData(false);
			SetInitData ();
			// Keeps the first instance across scene loads. Later copies placed in new scenes take
			// the else branch and destroy their own GameObject, so only one remains.
			Object.DontDestroyOnLoad (this.gameObject);
		} else {
			//存在している場合、オブジェクトを消す
			Destroy (this.gameObject);
		}
	}

	/* ------------------------------ */
	void Update ()
	{

	}

	//UIを表表示できるか
	public bool CanPushUIFlg {
		get {
			return canPushUI;
		}
		set {
			canPushUI = value;
		}
	}

	//キャラをタッチできるか
	public bool CanTouchFlg {
		get {
			return canTouch;
		}
		set {
			canTouch = value;
		}
	}

	//つかんでいるアイテム
	public string SetItem {
		get {
			return savedata.setItem;
		}
		set {
			savedata.setItem = value;
			// The change is saved at once. The same pattern repeats for the save-backed properties
			// below.
			dataManager.SaveData(false);
		}
	}

	//アイテム説明文
	public string GetItemDetailContents (string itemName)
	{
		// ContainsKey guards the indexer, so an unknown item yields an empty string and an error
		// log rather than a KeyNotFoundException.
		if (itemDataDic.ContainsKey (itemName)) {
			return itemDataDic [itemName].contents;
		} else {
			Debug.LogError ("Xmlにアイテムがない:" + itemName);
			return string.Empty;
		}
	}

	//アイテム名
	public string GetItemDetailName (string itemName)
	{
		if (itemDataDic.ContainsKey (itemName)) {
			return itemDataDic [itemName].name;
		} else {
			Debug.LogError ("Xmlにアイテムがない:" + itemName);
			return string.Empty;
		}
	}
	//登録用
	public void SetInitData ()
	{
		//シーン情報のデータ
		SceneData sceneData = Resources.Load<SceneData> ("Xml/Data/SceneData");

		//ScenePrefabDataの登録
		foreach (SceneData.Param item in sceneData.list) {
			// Resources.Load returns null when no asset exists at the path, and reading its list
			// would then throw, so each of these assets must exist. Within a table the first entry
			// with a given key wins; later duplicates are skipped without a log, and the same rule
			// holds for every table below.
			if (!sceneDataDic.ContainsKey (item.key)) {
				sceneDataDic.Add (item.key, item);
			}
		}

		//アイテムデータ
		ItemData itemData = Resources.Load<ItemData> ("Xml/Data/ItemData");

		//アイテムデータの登録
		foreach (ItemData.Param item in itemData.list) {
			if (!itemDataDic.ContainsKey (item.key)) {
				itemDataDic.Add (item.key, item);
			}
			// Save dictionaries only gain keys here. An item new in the asset starts as not owned,
			// while a key already in the loaded save keeps its stored value. Keys in the save that
			// the asset no longer lists are left in place.
			if (!savedata.hasItemDic.ContainsKey (item.key)) {
				savedata.hasItemDic.Add (item.key, false);
			}
		}

		//テキスト内容
		EventNameData eventNameData = Resources.Load<EventNameData> ("Xml/Data/EventNameData");
		//テキストのデータ登録
		foreach (EventNameData.Param item in eventNameData.list) {
			// Text events are keyed by name rather than key, so GetTextEventContext and the
			// condition lookups take that name.
			if (!eventDataDic.ContainsKey (item.name)) {
				eventDataDic.Add (item.name, item);
			}
		}

		//場所名
		PlaceData placeData = Resources.Load<PlaceData> ("Xml/Data/PlaceData");
		//場所データの登録
		foreach (PlaceData.Param item in placeData.list) {
			if (!placeDataDic.ContainsKey (item.key)) {
				placeDataDic.Add (item.key, item);
			}
		}

		//イベントフラグ
		FlgData flgData = Resources.Load<FlgData> ("Xml/Data/FlgData");
		//FlgDataの登録
		foreach (FlgData.Param item in flgData.list) {
			// Only the flag keys are used. Every new flag starts false, and values already saved
			// win.
			if (!savedata.eventFlgDic.ContainsKey (item.key)) {
				savedata.eventFlgDic.Add (item.key, false);
			}
		}

		//アーカイブデータ
		ArchiveData archiveData = Resources.Load<ArchiveData> ("Xml/Data/ArchiveData");
		//アーカイブデータの登録
		foreach (ArchiveData.Param item in archiveData.list) {
			if (!archiveDataDic.ContainsKey (item.key)) {
				archiveDataDic.Add (item.key, item);
			}
			if (!savedata.hasArchiveDic.ContainsKey (item.key)) {
				savedata.hasArchiveDic.Add (item.key, false);
			}
			// Each archive key seeds two save flags: obtained in hasArchiveDic and read in
			// readFileDic.
			if (!savedata.readFileDic.ContainsKey (item.key)) {
				savedata.readFileDic.Add (item.key, false);
			}
		}

		//ヒント
		HintData hintData = Resources.Load<HintData> ("Xml/Data/HintData");
		//ヒントデータの登録
		foreach (HintData.Param item in hintData.list) {
			// Hints are keyed by the string no, both in the static table and in releaseHintDic.
			if (!hintDic.ContainsKey (item.no)) {
				hintDic.Add (item.no, item);
			}
			if (!savedata.releaseHintDic.ContainsKey (item.no)) {
				savedata.releaseHintDic.Add (item.no, false);
			}
		}

		//実績
		AchievementData achievementData = Resources.Load<AchievementData> ("Xml/Data/AchievementData");
		//実績データの登録
		foreach (AchievementData.Param item in achievementData.list) {
			if (!achievementDic.ContainsKey (item.no)) {
				achievementDic.Add (item.no, item);
			}
		}

		// Seeds picture slots "1" to "4". The loop stops before 5, giving four keys with empty
		// values.
		for (int i = 1; i < 5; i++) {
			if (!savedata.pictureDic.ContainsKey (i.ToString ())) {
				savedata.pictureDic.Add (i.ToString (), string.Empty);
			}
		}

		// Seeds ending flags "1" to "3" with an inclusive bound, all false; IsEdClearedCount
		// counts these.
		for (int i = 1; i <= 3; i++) {
			if (!savedata.edDic.ContainsKey (i.ToString ())) {
				savedata.edDic.Add (i.ToString (), false);
			}
		}

	}

	//シーン辞書取得
	public Dictionary<string, SceneData.Param> GetSceneDic ()
	{
		// Returns the live dictionary, not a copy, so a caller's changes alter the table every
		// lookup here uses.
		return sceneDataDic;
	}

	//現在のシーン
	public string SceneString {
		get {
			return savedata.scene;
		}
		set {
			savedata.scene = value;
			dataManager.SaveData(false);
		}
	}
	//時間帯
	public string TimeZone {
		get {
			return savedata.timeZone;
		}
		set {
			savedata.timeZone = value;
			dataManager.SaveData(false);
		}
	}
	//時間帯
	public bool IsCanTimeZone {
		get {
			return savedata.isCanTimeZone;
		}
		set {
			savedata.isCanTimeZone = value;
			dataManager.SaveData(false);
		}
	}
	//めけめけ中心に回るカウント
	public int PlayroomEnterCount
	{
		get
		{
			return savedata.playroomEnterCount;
		}
		set
		{
			// Clamps only the top: 7 is stored as 5, while 0 or negative values are stored as
			// given.
			if (5 < value) {
				savedata.playroomEnterCount = 5;
			}else{
				savedata.playroomEnterCount = value;
			}
			dataManager.SaveData(false);
		}
	}
	//場所取得
	public string GetNowPlaceKey ()
	{
		// Indexes sceneDataDic directly, so a savedata.scene missing from the table throws
		// KeyNotFoundException. The place key is the scene's eventPrefabFolder, and it is returned
		// whether or not placeDataDic holds it.
		string placeKey = sceneDataDic [savedata.scene].eventPrefabFolder;
		if (placeDataDic.ContainsKey (placeKey)) {
			return placeKey;
		} else {
			return placeKey;
		}
	}
	//現在の画像の詳細取得
	public string GetSceneSpriteNo ()
	{
		// Same direct lookup as GetNowPlaceKey; it throws if the current scene key is unknown.
		return sceneDataDic [savedata.scene].spriteInfo;
	}
	//アイテム取得辞書
	public Dictionary<string, bool> GetHasItemDic ()
	{
		return savedata.hasItemDic;
	}
	//アイテムフラグ取得
	public bool GetHasItem (string key)
	{
		// Unlike GetEventFlg there is no ContainsKey check, so an unknown key throws
		// KeyNotFoundException.
		return savedata.hasItemDic [key];
	}
	//テキストイベント取得
	public string GetTextEventContext (string key)
	{
		if (eventDataDic.ContainsKey (key)) {
			return eventDataDic [key].contexts;
		} else {
			// A missing text key only logs at info level, not as an error, and returns an empty
			// string.
			Debug.Log ("あれーテキストキーないよー:" + key);
			return string.Empty;
		}
	}
	//アイテムフラグON
	public void SetItemFlg (string itemName)
	{
		// Only keys seeded by SetInitData or present in a loaded save can be set; an unknown name
		// is logged and nothing is saved.
		if (savedata.hasItemDic.ContainsKey (itemName)) {
			savedata.hasItemDic [itemName] = true;
			dataManager.SaveData(false);
		} else {
			Debug.LogError ("アイテムフラグない:" + itemName);
		}
	}
	//アイテムフラグOFF
	public void DeleteItemFlg (string itemName)
	{
		if (savedata.hasItemDic.ContainsKey (itemName)) {
			savedata.hasItemDic [itemName] = false;
			dataManager.SaveData(false);
		} else {
			Debug.LogError ("アイテムフラグない:" + itemName);
		}
	}
	//イベントフラグON
	public void SetEventFlg (string flgName)
	{
		if (savedata.eventFlgDic.ContainsKey (flgName)) {
			savedata.eventFlgDic [flgName] = true;
			dataManager.SaveData(false);
		} else {
			Debug.LogError ("イベントフラグない:" + flgName);
		}
	}

	/// <summary>
	/// Counterpart of SetEventFlg: it clears a flag to false, with the same handling of unknown
	/// keys.
	/// </summary>
	public void SetNonActiveEventFlg (string flgName)
	{
		if (savedata.eventFlgDic.ContainsKey (flgName)) {
			savedata.eventFlgDic [flgName] = false;
			dataManager.SaveData(false);
		} else {
			Debug.LogError ("イベントフラグない:" + flgName);
		}
	}
	//イベントフラグ取得
	public bool GetEventFlg (string flgName)
	{
		// Unknown flags read as false. IsSceneDecisionFlg therefore blocks any scene whose
		// condition names a missing flag.
		if (savedata.eventFlgDic.ContainsKey (flgName)) {
			return savedata.eventFlgDic [flgName];
		} else {
			Debug.LogError ("イベントフラグない:" + flgName);
			return false;
		}
	}
	//アクティブにしたいイベント取得
	public string GetActiveEventNotFlg (string key)
	{
		if (eventDataDic.ContainsKey (key)) {
			// A null field in the event data becomes an empty string. Unknown keys return empty
			// silently, unlike in GetActiveEventFlg.
			return eventDataDic [key].conditionFlgInNothing != null ? eventDataDic [key].conditionFlgInNothing : string.Empty;
		
		} else {
			return string.Empty;

		}
	}
	//アクティブにしたいイベント取得
	public string GetActiveEventFlg (string key)
	{
		if (eventDataDic.ContainsKey (key)) {
			return eventDataDic [key].conditionFlg != null ? eventDataDic [key].conditionFlg : string.Empty;
		
		} else if (!key.Equals ("YES") && !key.Equals ("NO")) {
			Debug.LogError ("あれーキーないよー:" + key);
			return string.Empty;
			
		} else {
			return string.Empty;
			
		}
	}
	//アクティブにしたいイベント取得
	public string[] GetEventScene (string key)
	{
		if (eventDataDic.ContainsKey (key)) {
			return eventDataDic [key].sceneArray;
		
		} else {
			// Returns null, not an empty array, for an unknown key, so callers must check before
			// iterating.
			return null;
			
		}
	}
	//なぞおっさんの
	public void SetFishSelectData (int n)
	{
		// Acts as a set: a value already in the list is logged and not added again, and nothing is
		// saved.
		if (!savedata.fishSelectList.Contains (n)) {
			savedata.fishSelectList.Add (n);
			dataManager.SaveData(false);
		} else {
			Debug.LogError ("なぞおっさんデータすでにある:" + n);
		}
	}
	//なぞおっさんの選択肢取得
	public List<int> GetFishSelectDataList ()
	{
		// Returns the live list from the save; a caller's changes are written only at the next
		// SaveData.
		return savedata.fishSelectList;
	}

	//データの初期化
	public void InitAllData ()
	{
		// Each of these property setters saves on its own, so this block writes several times
		// before the final save.
		SetItem = string.Empty;
		PlayroomEnterCount = 1;
		// Resets the position to this scene key. The key must exist in sceneDataDic, or
		// GetNowPlaceKey and GetSceneSpriteNo throw afterwards.
		SceneString = "SCENE_ALLEY_FIRST";

		IsCanTimeZone = false;
		TimeZone = define.TimeZoneMorning;

		// These three reset helpers do not save; the SaveData at the end stores their changes.
		// InitAchievementData is the one that clears hasArchiveDic.
		InitFlgData ();
		InitItemData ();
		InitAchievementData ();


		PictureTouchCount = 0;
		SculptureTouchCount = 0;

		// Keys are copied into a list first, because writing through the indexer while enumerating
		// Keys can throw InvalidOperationException on some .NET runtimes.
		List<string> pictureKeyList = new List<string>(savedata.pictureDic.Keys);
		foreach (var item in pictureKeyList) {
			savedata.pictureDic[item] = string.Empty;
		}

		List<string> fileKeyList = new List<string>(savedata.readFileDic.Keys);
		foreach (var item in fileKeyList) {
			savedata.readFileDic[item] = false;
		}
		// Endings, released hints, both magatama balances, ClearCount and the sound and ad
		// settings are left as they are.
		savedata.fishSelectList.Clear();
		dataManager.SaveData(false);
	}

	//フリーマガタマの初期化
	public void InitFreeMagatamaData ()
	{
		// Clears only the free balance; paid magatama is untouched.
		savedata.freeMagatama = 0;
		dataManager.SaveData(false);
	}

	//フラグデータ初期化
	public void InitFlgData ()
	{
		//フラグの初期化
		List<string> eventKeyList = new List<string>(savedata.eventFlgDic.Keys);
		// Both branches set false, so every flag ends cleared, tutorial ones included. No save
		// happens here, so a direct caller must store the change itself.
		foreach (var item in eventKeyList) {
			if (item.Contains ("TUTORIAL_1")) {
				//チュートリアルのフラグ
				savedata.eventFlgDic [item] = false;
			} else {
				//フラグ
				savedata.eventFlgDic [item] = false;
			}
		}
	}

	//アイテムデータ初期化
	public void InitItemData ()
	{
		//アイテムフラグの初期化
		List<string> itemKeyList = new List<string>(savedata.hasItemDic.Keys);
		foreach (var item in itemKeyList) {
			// item_sketchbook is the one item left owned after a reset; every other key becomes
			// false.
			if (item.Equals ("item_sketchbook")) {
				savedata.hasItemDic [item] = true;
			} else {
				savedata.hasItemDic [item] = false;
			}
		}
	}

	//実績データ初期化
	public void InitAchievementData ()
	{
		//実績の初期化
		List<string> archivedKeyList = new List<string>(savedata.hasArchiveDic.Keys);
		// Clears the obtained flag of every archive. readFileDic is reset separately, in
		// InitAllData.
		foreach (var item in archivedKeyList) {
			savedata.hasArchiveDic [item] = false;
		}
	}

	//撮影アーカイブ取得_String_1
	public void SetArchiveGet (string fileName)
	{
		// Checks archiveDataDic but writes hasArchiveDic. SetInitData seeds both from the same
		// asset, so a key found here is present in both.
		if (archiveDataDic.ContainsKey (fileName)) {
			savedata.hasArchiveDic [fileName] = true;
			dataManager.SaveData(false);
			foreach (bool flg in savedata.hasArchiveDic.Values) {
				if (!flg) {
					return;
				}
			}
		} else {
			Debug.LogError ("アーカイブフラグない:" + fileName);
		}
	}

	//アーカイブ辞書
	public Dictionary<string ,ArchiveData.Param> GetArchiveDic ()
	{
		return archiveDataDic;
	}

	//アーカイブ取得状態_String_Bool_1
	public bool GetArchiveData (string fileName)
	{
		//キーがあるかチェック
		if (savedata.hasArchiveDic.ContainsKey (fileName)) {
			//そのフラグを
			return savedata.hasArchiveDic [fileName];
		}
		// An unknown archive name reads as false without a log, unlike in ReadFile.
		return false;
	}

	//アーカイブ消滅_String_1
	public void DeleteArchiveData (string fileName)
	{
		//キーがあるかチェック
		if (archiveDataDic.ContainsKey (fileName)) {
			savedata.hasArchiveDic [fileName] = false;
			dataManager.SaveData(false);
			
		}
	}

	//アーカイブ既読取得_String_1
	public bool ReadFile (string no)
	{
		if (savedata.readFileDic.ContainsKey (no)) {
			return savedata.readFileDic [no];
		} else {
			Debug.LogError ("アーカイブない:" + no);
			return false;
		}
	}

	//アーカイブ既読ON
	public void SetReadFile (string no)
	{
		if (savedata.readFileDic.ContainsKey (no)) {
			savedata.readFileDic [no] = true;
			dataManager.SaveData(false);
		} else {
			Debug.LogError ("アーカイブない:" + no);
		}
	}

	//場所取得
	public Dictionary<int, string> GetPlaceSceneArray (string placeName)
	{
		// Collects the scenes whose eventPrefabFolder equals placeName, keyed by each scene's no.
		// Two matching scenes that share a no make Add throw ArgumentException, and an empty
		// result means no scene matched.
		Dictionary<int,string> placeSceneArray = new Dictionary<int, string> ();
		foreach (string key in sceneDataDic.Keys) {
			if (placeName.Equals (sceneDataDic [key].eventPrefabFolder)) {
				placeSceneArray.Add (sceneDataDic [key].no, key);
			}
		}
		return placeSceneArray;
	}

	//シーンタッチできるか
	public bool IsSceneDecisionFlg (string sceneName)
	{
		//存在するシーンであるか
		if (sceneDataDic.ContainsKey (sceneName)) {
			// A null or empty conditionFlg means the scene has no condition; otherwise that single
			// named flag decides through GetEventFlg.
			string flg = sceneDataDic [sceneName].conditionFlg;
			//フラグ条件を持たないシーンはすべてのフラグを満たす
			if (flg == null || string.Empty == flg) {
				return true;
			} else {
				//フラグ条件を持つシーンは各フラグを確認して返す
				return GetEventFlg (flg);
					 
			}
		} else {
			// An unknown scene logs but still returns true, so it is treated as touchable.
			Debug.LogError ("そのシーンないっす");
			return true;
		}
	}

	//見つめ合うアイテムを取得
	public string GetMatchItemKey (string itemName)
	{	
		// The four match lookups share this guard, but only GetMatchItemEvent logs an unknown item
		// as an error; the other three use Debug.Log.
		if (itemDataDic.ContainsKey (itemName)) {
			return itemDataDic [itemName].matchItem;
		} else {
			Debug.Log ("アイテムない:" + itemName);
			return string.Empty;
		}
		
	}
	//見つめ会った後のアイテムを取得
	public string GetMatchedItemKey (string itemName)
	{	
		if (itemDataDic.ContainsKey (itemName)) {
			return itemDataDic [itemName].matchedItemName;
		} else {
			Debug.Log ("アイテムない:" + itemName);
			return string.Empty;
		}
		
	}
	//見つめ合った時のイベントを取得
	public string GetMatchItemEvent (string itemName)
	{	
		if (itemDataDic.ContainsKey (itemName)) {
			return itemDataDic [itemName].matchedEvent;
		} else {
			Debug.LogError ("アイテムフラグない:" + itemName);
			return string.Empty;
		}
		
	}
	//見つめ合う時に対象のアイテムを削除するか
	public bool IsDeleteMatchedItem (string itemName)
	{	
		if (itemDataDic.ContainsKey (itemName)) {
			return itemDataDic [itemName].isDeleteInMatch;
		} else {
			Debug.Log ("アイテムない:" + itemName);
			return false;
		}
	}

	//BGMのonoff
	public bool IsBGM {
		get {
			return savedata.isBGM;
		}
		set {
			savedata.isBGM = value;
			dataManager.SaveData(false);
		}
	}
	//SEのonoff
	public bool IsSE {
		get {
			return savedata.isSE;
		}
		set {
			savedata.isSE = value;
			dataManager.SaveData(false);
		}
	}

	//vibrationのonoff
	public bool IsVIBRATE {
		get {
			return savedata.isVIBRATE;
		}
		set {
			savedata.isVIBRATE = value;
			dataManager.SaveData(false);
		}
	}

	//レビュー表示
	public bool IsReview {
		get {
			return savedata.isReview;
		}
		set {
			savedata.isReview = value;
			dataManager.SaveData(false);
		}
	}

	//Hintデータ辞書
	public Dictionary<string, HintData.Param> GetHintDic ()
	{
		return hintDic;
	}

	//ヒントのタイトル
	public string GetHintTitle (string no)
	{	
		if (hintDic.ContainsKey (no)) {
			// A Japanese system language selects title, and any other language gets titleEng.
			// GetHintContent uses the same rule.
			if (Application.systemLanguage == SystemLanguage.Japanese) {
				return hintDic [no].title;
			}else{
				return hintDic [no].titleEng;
			}
		} else {
			Debug.LogError ("ヒントナンバーない:" + no);
			return string.Empty;
		}
	}

	//ヒントの解放条件
	public bool IsHintRelease (string no)
	{
		if (savedata.releaseHintDic.ContainsKey (no)) {
			return savedata.releaseHintDic [no];
		} else {
			Debug.LogError ("ヒントナンバーない:" + no);
			return false;
		}
	}

	//ヒント_解放
	public void SetHintRelease (string no)
	{
		// Marks the hint released and saves; an unknown number is only logged.
		if (savedata.releaseHintDic.ContainsKey (no)) {
			savedata.releaseHintDic [no] = true;
			dataManager.SaveData(false);
			foreach (bool flg in savedata.releaseHintDic.Values) {
				if (!flg) {
					return;
				}
			}
		} else {
			Debug.LogError ("ヒントナンバーない:" + no);
		}
	}
	//ヒント解放開示時のContent取得
	public string GetHintContent (string no)
	{	
		if (hintDic.ContainsKey (no)) {
			if (Application.systemLanguage == SystemLanguage.Japanese) {
				return hintDic [no].content;
			}else{
				return hintDic [no].contentEng;
			}
		} else {
			Debug.LogError ("ヒントナンバーない:" + no);
			return string.Empty;
		}
	}
	
	//ヒント解放の値段取得
	public string GetHintMagatama (string no)
	{
		if (hintDic.ContainsKey (no)) {
			// The price is returned as the string stored in the data and is not parsed here.
			return hintDic [no].magatamaCount;
		} else {
			Debug.LogError ("ヒントナンバーない:" + no);
			return string.Empty;
		}
	}

	//クリアした数取得
	public int IsEdClearedCount ()
	{
		int count = 0;
		// Counts the true entries. With the three seeded keys the result is 0 to 3, unless the
		// save carried extra keys.
		foreach(KeyValuePair<string,bool> pic in savedata.edDic){
			if(pic.Value){
				count ++;
			}
		}
		return count;
	}

	//エンディング_状態を返す
	public bool IsEdCleared (string no)
	{
		if (savedata.edDic.ContainsKey (no)) {
			return savedata.edDic [no];
		} else {
			Debug.LogError ("エンディングナンバーない:" + no);
			return false;
		}
	}

	//エンディング_解放
	public void SetEdCleared (string no)
	{
		if (savedata.edDic.ContainsKey (no)) {
			savedata.edDic [no] = true;
			dataManager.SaveData(false);
		} else {
			Debug.LogError ("エンディングナンバーない:" + no);
		}
	}

	//無料マガタマ増える_int_1
	public void AddFreeMagatama (int addCount)
	{
		// Adds to the free balance and saves, with no Client call.
		savedata.freeMagatama += addCount;
		dataManager.SaveData(false);
	}

	//マガタマ取得
	public int GetAllMagatama ()
	{
		// The total spendable balance, free plus paid; ReduceMagatama checks against the same sum.
		return savedata.freeMagatama + savedata.payMagatama;
	} 
	
	//マガタマ減る_int_1
	public void ReduceMagatama (int reduceCount)
	{
		//無料マガタマと有料マガタマの合計が必要個数以上かどうか
		if (savedata.freeMagatama + savedata.payMagatama < reduceCount) {
			//足りない場合エラー
			Debug.LogError ("マガタマたりない:");
			// A request larger than free plus paid logs and returns before any balance changes.
			return;
		} else {
			//無料マガタマが減らす個数以上の場合減らす
			if (reduceCount <= savedata.freeMagatama) {
				//無料マガタマを減らす
				savedata.freeMagatama -= reduceCount;
			} else {
				//先に消費するマガタマを消費しマガタマの数がマイナスにならないよう調整
				reduceCount -= savedata.freeMagatama;
				//無料マガタマのを0に
				savedata.freeMagatama = 0;
				//有料マガタマを消費
				savedata.payMagatama -= reduceCount;
				// Reached only when the free balance cannot cover the cost. With free 3, paid 10
				// and a cost of 5, the shortfall of 2 comes from paid, leaving free 0 and paid 8,
				// and "8" is sent through Client with a callback that ignores the response. A cost
				// of 2 would only drop free to 1 and skip this call.
				Client.GetInstance ().SetMagatamaCount (savedata.payMagatama.ToString(), new Client.Receiver (this.SetMagatamaCountSuccess));
			}
			// Saves on both spending paths; the save does not wait for the Client callback.
			dataManager.SaveData(false);
		}
	}
	//Web側のマガタマ数変更成功時
	private void SetMagatamaCountSuccess(IDictionary response){
	}

	//有料マガタマ増える
	public void AddPayMagatama (int addCount)
	{
		// Adds to the paid balance locally and saves. Unlike paid spending in ReduceMagatama,
		// there is no Client call here.
		savedata.payMagatama += addCount;
		dataManager.SaveData(false);
	}

	//現在の有料マガタマ数を取得
	public int GetPayMagatama ()
	{
		return savedata.payMagatama;
	} 

	//現在の有料マガタマ数をセット
	//(checkに引っかかり減らされたAndroidの人用)
	public void SetPayMagatama (int magatama)
	{
		// Overwrites the paid balance outright and saves, with no Client call.
		savedata.payMagatama = magatama;
		dataManager.SaveData(false);
	}

	//実績データ取得
	public Dictionary<string, AchievementData.Param> GetAchievementDic ()
	{
		return achievementDic;
	}

	//スロット情報保存
	public void SaveSlot ()
	{
		// Writes with the true flag, the same flag LoadSlot uses when it calls LoadData(true).
		dataManager.SaveData(true);
	}
	//スロット情報呼び出し
	public bool LoadSlot ()
	{
		// A null result means there is no slot to load: false is returned and the current savedata
		// stays in place.
		if (dataManager.LoadData(true) != null) {
			//貴重なフラグの受け継ぎ
			SaveData newData = dataManager.LoadData(true);
			// Current balances are carried into the loaded data, so loading a slot never rolls
			// magatama back. Event flags whose key starts with MAGATAMA_ are copied as well, and
			// the indexer assignment adds any such key the slot lacks.
			newData.payMagatama = savedata.payMagatama;
			newData.freeMagatama = savedata.freeMagatama;

			//マガタマ解放用フラグの受け継ぎ
			foreach(string key in savedata.eventFlgDic.Keys){
				//マガタマに関するフラグであれば
				if(key.StartsWith("MAGATAMA_")){
					//引き継ぎ
					newData.eventFlgDic[key] = savedata.eventFlgDic[key];
				}
			}

			//ヒント解放リストの引き継ぎ
			newData.releaseHintDic = savedata.releaseHintDic;
			//bgmなどの設定引き継ぎ
			newData.isBGM = savedata.isBGM;
			newData.isSE = savedata.isSE;
			newData.isVIBRATE = savedata.isVIBRATE;
			newData.isPurchaseAds = savedata.isPurchaseAds;

			// From here every accessor reads the loaded data, and the merged result is then
			// written with SaveData(false). releaseHintDic was assigned by reference above, so the
			// old and new objects share that one dictionary.
			savedata = newData;
			dataManager.SaveData(false);

			return true;
		}
		return false;
	}

	//広告を現在撮影しているかどうか
	public bool IsAds {
		get {
			return isAds;
		}
		set {
			isAds = value;
		}
	}
	/// <summary>
	/// Its setter does not call SaveData, so the value is stored only when a later save happens
	/// elsewhere.
	/// </summary>
	public bool IsDisplayAds {
		get {
			return savedata.isDisplayAds;
		}
		set {
			savedata.isDisplayAds = value;
		}
	}
	//広告が強制消去された時の
	public bool IsPurchaseAds {
		get {
			return savedata.isPurchaseAds;
		}
		set {
			savedata.isPurchaseAds = value;
			dataManager.SaveData(false);
		}
	}
	//広告が最後に見たっ時間
	public System.DateTime ADsTime {
		get {
			return savedata.adsTime;
		}
		set {
			savedata.adsTime = value;
			dataManager.SaveData(false);
		}
	}

	//すけっち_解放数
	public void SetPictureDic (string no, string picture)
	{
		// An unknown slot number is ignored silently; SetInitData seeds only keys "1" to "4".
		if (savedata.pictureDic.ContainsKey (no)) {
			savedata.pictureDic [no] = picture;
			dataManager.SaveData(false);
		}

	}
	//マジックポケット用_解放数
	public Dictionary<string, string> GetPictureDic ()
	{
		return savedata.pictureDic;
	}

	/*実績用*/
	//絵画タッチ数
	public int PictureTouchCount {
		get {
			return savedata.pictureTouchCount;
		}
		set {
			savedata.pictureTouchCount = value;
			dataManager.SaveData(false);
		}
	}
	//座像タッチ数
	public int SculptureTouchCount {
		get {
			return savedata.sculptureTouchCount;
		}
		set {
			savedata.sculptureTouchCount = value;
			dataManager.SaveData(false);
		}
	}
	//クリア回数
	public int ClearCount {
		get {
			return savedata.clearCount;
		}
		set {
			savedata.clearCount = value;
			dataManager.SaveData(false);
		}
	}


	//googleアナリティクスアクションログ送信
	private void SendAnalytics(string flgName){
		
		//チュートリアルが終了した
		if(flgName.Equals("FLG_TUTORIAL_1")){
			// Each listed flag name maps to a fixed index from 0 to 18, sent through the
			// AnalyticsManager on the GameObject named GAv3. GameObject.Find returns null when no
			// active object has that name, and the call would then throw. Names not listed send
			// nothing.
			GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(0);
			//ほうきを入手した
		}else if(flgName.Equals("FLG_WAREHOUSE_GET_DUSTER")){
			GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(1);
			//絵からひとの目が消えた
		}else if(flgName.Equals("FLG_PLAYROOM_DISAPPEAR_WAREHOUSE_PICTURE")){
			GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(2);
			//犬の服が消えた
		}else if(flgName.Equals("FLG_DOGROOM_AVOID_CLOTH")){
			GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(3);
			//白い油を入手した
		}else if(flgName.Equals("FLG_CRUCIFIXION_GET_OIL")){
			GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(4);
			//転写用紙を入手した
		}else if(flgName.Equals("FLG_CRUCIFIXION_GET_TRANSFER_PAPER")){
			GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(5);
			//みちしるべの消えかけが現れた
		}else if(flgName.Equals("FLG_DOGROOM_INVISIBLE_INK")){
			GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(6);
			//倉庫の絵を入手した
		}else if(flgName.Equals("FLG_DOGROOM_GET_WAREHOUSE_PICTURE")){
			GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(7);
			//犬の絵を倒した
		}else if(flgName.Equals("FLG_PLAYROOM_TAKE_PAINT")){
			GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(8);
			//絵の中から丸いパズルが出てきた
		}else if(flgName.Equals("FLG_PORTRAIT_SET_PUZZLE_PAPER")){
			GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(9);
			//倉庫の絵を入手した
		}else if(flgName.Equals("FLG_PORTRAIT_GET_WAREHOUSE_PICTURE")){
			GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(10);
			//甘いモノを嘗めた
		}else if(flgName.Equals("FLG_PORTRAIT_EAT_SWEETS")){
			GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(11);
			//薬草を飲んだ
		}else if(flgName.Equals("FLG_PORTRAIT_DRINK")){
			GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(12);
			//一角ウサギ待ち
		}else if(flgName.Equals("FLG_PORTRAIT_NOTHING")){
			GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(13);
			//磔の部屋の絵を入手
		}else if(flgName.Equals("FLG_CRUCIFIXION_GET_WAREHOUSE_PICTURE")){
			GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(14);
			//めけめけ崇拝終了後(遊戯室での殺害を回避)
		}else if(flgName.Equals("FLG_ESCAPE_PLAYROOM")){
			GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(15);
			//緑のガラス戸ガラス破壊
		}else if(flgName.Equals("FLG_EXHIBITION_II_OPEN_GLASS_CASE")){
			GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(16);
			//犬絵画描画
		}else if(flgName.Equals("FLG_DOGROOM_DRAW_DOG")){
			GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(17);
			//飾棚の絵画、額縁
		}else if(flgName.Equals("FLG_EXHIBITION_II_SET_BIG_FRAME")){
			GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendEventFlg(18);
		}
	}

}
