/*
 * セーブデータ: everything GameData keeps between runs, with a new game's defaults.
 */
using System.Collections.Generic;

/// <summary>
/// DataContractSerializer writes every field of a [Serializable] type and skips field initializers
/// when reading, so these defaults apply only to a new SaveData; a field absent from an older file
/// reads back as null, 0 or false.
/// </summary>
[System.Serializable]
public class SaveData
{
	// 現在のシーン
	public string scene = "SCENE_ALLEY_FIRST";
	// 時間帯
	public string timeZone = define.TimeZoneMorning;
	public bool isCanTimeZone = false;
	// つかんでいるアイテム
	public string setItem = string.Empty;
	public int playroomEnterCount = 1;

	public Dictionary<string, bool> eventFlgDic = new Dictionary<string, bool>();
	public Dictionary<string, bool> hasItemDic = new Dictionary<string, bool>();
	public Dictionary<string, bool> hasArchiveDic = new Dictionary<string, bool>();
	public Dictionary<string, bool> readFileDic = new Dictionary<string, bool>();
	public Dictionary<string, bool> releaseHintDic = new Dictionary<string, bool>();
	public Dictionary<string, string> pictureDic = new Dictionary<string, string>();
	public Dictionary<string, bool> edDic = new Dictionary<string, bool>();
	public List<int> fishSelectList = new List<int>();

	// マガタマ
	public int freeMagatama = 0;
	public int payMagatama = 0;

	// 設定
	public bool isBGM = true;
	public bool isSE = true;
	public bool isVIBRATE = true;
	public bool isReview = false;

	// 広告
	public bool isDisplayAds = false;
	public bool isPurchaseAds = false;
	/// <summary>
	/// Stamped when the SaveData is constructed, so the fresh data LoadData returns for a missing
	/// file carries the current time.
	/// </summary>
	public System.DateTime adsTime = System.DateTime.Now;

	// 実績用
	public int pictureTouchCount = 0;
	public int sculptureTouchCount = 0;
	public int clearCount = 0;
}
