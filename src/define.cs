/*
 * 定数定義: scene names and options, time zones, event kinds and sound clip names.
 */
public class define
{
	// シーン名
	public const string SceneNameBlack = "Black";
	/// <summary>
	/// Scene names are plain strings, so a scene is matched by exact, case-sensitive text: "Game"
	/// and "game" are different values.
	/// </summary>
	public const string SceneNameGame = "Game";

	// シーン遷移オプション
	public const string SceneOptTop = "TOP";
	/// <summary>
	/// Like the scene names, the scene options are compared as text, so a misspelt option is just a
	/// different string.
	/// </summary>
	public const string SceneOptNewGame = "NEW_GAME";
	public const string SceneOptOP = "OP";

	// 時間帯
	public const string TimeZoneMorning = "TIME_ZONE_MORNING";
	/// <summary>
	/// Each time-zone value is its constant's name in upper snake case, so TimeZoneEvening holds
	/// "TIME_ZONE_EVENING".
	/// </summary>
	public const string TimeZoneEvening = "TIME_ZONE_EVENING";
	public const string TimeZoneNight = "TIME_ZONE_NIGHT";

	// テキスト表示秒数
	public const float DisplayTextSec = 3.0f;

	// イベント種類
	public const string EVE_CHANGE_360VIEW_IMMEDIATE = "CHANGE_360VIEW_IMMEDIATE";
	/// <summary>
	/// Every event kind's value is its constant name without the EVE_ prefix: EVE_GET_ITEM holds
	/// "GET_ITEM". Keeping that pattern makes it easy to go from a value back to its constant.
	/// </summary>
	public const string EVE_CHANGE_360VIEW_FADE = "CHANGE_360VIEW_FADE";
	public const string EVE_GET_ITEM = "GET_ITEM";
	public const string EVE_DELETE_ITEM = "DELETE_ITEM";
	public const string EVE_ACTIVE_EVENT_FLG = "ACTIVE_EVENT_FLG";
	public const string EVE_NONACTIVE_EVENT_FLG = "NONACTIVE_EVENT_FLG";
	public const string EVE_CHANGE_SCENE_VALUE = "CHANGE_SCENE_VALUE";
	public const string EVE_END_EVENT = "END_EVENT";
	public const string EVE_SET_EVENT_BACKGROUND_SPRITE = "SET_EVENT_BACKGROUND_SPRITE";
	public const string EVE_INVISIBLE_EVENT_BACKGROUND_SPRITE = "INVISIBLE_EVENT_BACKGROUND_SPRITE";
	public const string EVE_JUMP_EVENT_NO_WHEN_HAS_EVENT_FLG = "JUMP_EVENT_NO_WHEN_HAS_EVENT_FLG";
	public const string EVE_JUMP_EVENT_NO_WHEN_USE_ITEM = "JUMP_EVENT_NO_WHEN_USE_ITEM";
	public const string EVE_JUMP_EVENT = "JUMP_EVENT";
	public const string EVE_DISPLAY_TEXT = "DISPLAY_TEXT";
	public const string EVE_DISPLAY_SPECIAL_TEXT = "DISPLAY_SPECIAL_TEXT";
	public const string EVE_DISPLAY_EVENT_TEXT = "DISPLAY_EVENT_TEXT";
	public const string EVE_DISPLAY_TOUCH_TEXT = "DISPLAY_TOUCH_TEXT";
	public const string EVE_DISPLAY_FULL_TEXT = "DISPLAY_FULL_TEXT";
	public const string EVE_CREATE_PREFAB = "CREATE_PREFAB";
	public const string EVE_DESTROY_PREFAB = "DESTROY_PREFAB";
	public const string EVE_PLAY_SE = "PLAY_SE";
	public const string EVE_PLAY_BGM = "PLAY_BGM";
	public const string EVE_STOP_BGM = "STOP_BGM";
	public const string EVE_BGM_FADE_OUT = "BGM_FADE_OUT";
	public const string EVE_START_ROOM_BGM = "START_ROOM_BGM";
	public const string EVE_STOP_ROOM_BGM = "STOP_ROOM_BGM";
	public const string EVE_DELAY = "DELAY";
	public const string EVE_LOAD_SCENE = "LOAD_SCENE";
	public const string EVE_MOVE_PLACE = "MOVE_PLACE";
	public const string EVE_PLAY_ANIMATION = "PLAY_ANIMATION";
	public const string EVE_ROTATE_CAMERA_Y = "ROTATE_CAMERA_Y";
	public const string EVE_SHAKE_CAMERA = "SHAKE_CAMERA";
	public const string EVE_SET_BACK_BTN_EVENT = "SET_BACK_BTN_EVENT";
	public const string EVE_FADE_OUT = "FADE_OUT";
	public const string EVE_FADE_IN = "FADE_IN";
	public const string EVE_SET_LOCAL_FLG = "SET_LOCAL_FLG";
	public const string EVE_VIBRATE = "VIBRATE";
	public const string EVE_UNLOCK_ACHIEVEMENT = "UNLOCK_ACHIEVEMENT";
	public const string EVE_SPECIAL_EVENT = "SPECIAL_EVENT";
	public const string EVE_ENDING = "ENDING";
	public const string EVE_CHG_TIMEZONE = "CHG_TIMEZONE";

	// BGM
	public const string SoundTopBGM = "001";
	/// <summary>
	/// The BGM names are three-digit strings with leading zeros, so "002" matches SoundOPBGM but
	/// "2" does not.
	/// </summary>
	public const string SoundOPBGM = "002";
	public const string SoundEDBGM = "003";

	// SE
	public const string SoundMenuCommon = "101";
	/// <summary>
	/// The 26 SE names cover "101" to "126" with no gaps and no repeats. They are not in numeric
	/// order: the puzzle button variants come before "113".
	/// </summary>
	public const string SoundOpenMenu = "102";
	public const string SoundCancel = "103";
	public const string SoundSelectItem = "104";
	public const string SoundGetItem = "105";
	public const string SoundGetFile = "106";
	public const string SoundGetMagatama = "107";
	public const string SoundSearchFile = "108";
	public const string SoundPutFile = "109";
	public const string SoundPut = "110";
	public const string SoundPuzzle = "111";
	public const string SoundPuzzleBtn = "112";
	/// <summary>
	/// "125" and "126" come after "124" in number, so SoundPuzzleBtn2 and SoundPuzzleBtn3 take the
	/// next free values rather than sitting beside "112". A new SE name would take "127".
	/// </summary>
	public const string SoundPuzzleBtn2 = "125";
	public const string SoundPuzzleBtn3 = "126";
	public const string SoundPuzzleClear = "113";
	public const string SoundBatsu = "114";
	public const string SoundPingPon = "115";
	public const string SoundChangeColor = "116";
	public const string SoundSlideStone = "117";
	public const string SoundPigTail = "118";
	public const string SoundCatNail = "119";
	public const string SoundSqueaking = "120";
	public const string SoundChild = "121";
	public const string SoundLastDecide = "122";
	public const string SoundFootsteps = "123";
	/// <summary>
	/// This is the last name in the list but not the last value: "124" sits below the two puzzle
	/// button variants.
	/// </summary>
	public const string SoundPlayroomfFlowBlood = "124";
}
