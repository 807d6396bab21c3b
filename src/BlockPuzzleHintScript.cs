/*
 * Shows a paid-hint choice over the block puzzle. On start it places the PREFAB_BLOCK_PUZZLE_GARD
 * object under PREFAB_PUZZLE. Declining removes that object and this popup; accepting records
 * analytics, spends five tokens and starts the clear event through EventManager.
 */
using UnityEngine;

public class BlockPuzzleHintScript : MonoBehaviour {

	void Start () {

		GameObject blockpuzzlegard = Resources.Load<GameObject>("Prefabs/Portrait/PREFAB_BLOCK_PUZZLE_GARD");

		GameObject obj = Instantiate(blockpuzzlegard, blockpuzzlegard.transform.position, blockpuzzlegard.transform.rotation);
		// The name must stay equal to the last part of the path that OnMagatamaNo uses to find and
		// destroy it.
		obj.name = "PREFAB_BLOCK_PUZZLE_GARD";
		obj.transform.SetParent(GameObject.Find ("PREFAB_PUZZLE").transform, false);
	
	}

	public void OnMagatamaNo()
	{
		SoundManager.Instance.PlaySE (define.SoundMenuCommon);

		Destroy(GameObject.Find ("PREFAB_PUZZLE/PREFAB_BLOCK_PUZZLE_GARD").gameObject);
		Destroy (this.gameObject);
	}

	public void OnMagatamaYes()
	{
		// アナリティクスで勾玉の使用状況を記録
		GameObject.Find ("GAv3").GetComponent<AnalyticsManager>().SendMagatamaEvent("30");
		SoundManager.Instance.PlaySE (define.SoundMenuCommon);

		// ゲームデータの勾玉情報減算
		GameData.Instance.ReduceMagatama (5);

		GameObject.Find ("Manager").GetComponent<EventManager>().SetMainCamera(true);	
		// StartEvent runs only when SetEvent accepts the event name; otherwise only the camera
		// change takes effect.
		if(GameObject.Find ("Manager").GetComponent<EventManager>().SetEvent("EVENT_MAGATAMA_CLEAR_BLOCK_PUZZLE"))
		{
			GameObject.Find ("Manager").GetComponent<EventManager>().StartEvent();
		}

		Destroy (this.gameObject);
	}
}
