/*
 * On skip it plays a sound, puts a fade-out overlay on SpecialCanvas and sets SceneString to
 * SCENE_WAREHOUSE_FIRST. Two seconds later a UniRx timer loads the game scene with the new-game
 * option.
 */
using UnityEngine;
using System;
using UniRx;

public class SkipScript : MonoBehaviour {

	public void OnSkip(){
		SoundManager.Instance.PlaySE(define.SoundOpenMenu,1.0f);
		var fadePrefab = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_OUT"),Vector3.zero,Quaternion.identity);
		fadePrefab.name = "FADE_OUT";
		fadePrefab.transform.SetParent(GameObject.Find("SpecialCanvas").transform,false);
		GameData.Instance.SceneString = "SCENE_WAREHOUSE_FIRST";
		

		Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(_ => {
			GlobalObject.LoadLevelWithString(define.SceneNameGame,define.SceneOptNewGame);
		});


	}
}
