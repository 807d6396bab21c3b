/*
 * Handles the block puzzle's back and hint buttons: back restores the main camera and starts the
 * back event, while hint opens one of two popups on SpecialCanvas depending on the token count.
 */
using UnityEngine;

public class BlockPuzzleScript : MonoBehaviour {

	public void OnBack()
	{
		SoundManager.Instance.PlaySE (define.SoundMenuCommon);

		GameObject.Find ("Manager").GetComponent<EventManager>().SetMainCamera(true);	
		if(GameObject.Find ("Manager").GetComponent<EventManager>().SetEvent("EVENT_BACK_BLOCK_PUZZLE"))
		{
			GameObject.Find ("Manager").GetComponent<EventManager>().StartEvent();
		}
	}

	public void OnHint()
	{
		SoundManager.Instance.PlaySE (define.SoundOpenMenu);

		GameObject targetObj = null;

		// With 4 tokens the PREFAB_REDUCE_MAGATAMA popup opens; with 5 or more, the hint popup.
		if (GameData.Instance.GetAllMagatama () < 5) {
			targetObj = Resources.Load ("Prefabs/Common/PREFAB_REDUCE_MAGATAMA")as GameObject;
		}
		else {
			// 小ヒントのポップアップを読み込む
			targetObj = Resources.Load("Prefabs/Portrait/PREFAB_PUZZLE_HINT_POP")as GameObject;
		}
		GameObject newObj = Instantiate(targetObj, targetObj.transform.position, targetObj.transform.rotation);
		newObj.transform.SetParent(GameObject.Find ("SpecialCanvas").transform, false);
	}
}
