/*
 * シーン間で受け渡す値を保持し、値を渡してシーンを読み込む。
 */
using UnityEngine.SceneManagement;

public class GlobalObject
{
	/// <summary>
	/// Created once when the class is first used; every getInstance call returns this same object.
	/// </summary>
	private static GlobalObject instance = new GlobalObject();

	// シーン遷移時の引数
	public string StringParam = string.Empty;

	public static GlobalObject getInstance()
	{
		return instance;
	}

	// 引数付きシーン読み込み
	public static void LoadLevelWithString(string sceneName, string param)
	{
		// Stored before the load is requested, so the loaded scene finds StringParam already set.
		instance.StringParam = param;
		SceneManager.LoadScene(sceneName);
	}
}
