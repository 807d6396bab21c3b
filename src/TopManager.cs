/*
 * Drives the startup screen. Start shows a language-specific loading prefab and initializes the
 * achievement manager. One second later, FadeOut adds a fade prefab and, half a second after that,
 * loads the game scene, so the switch happens about 1.5 s after Start.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;

public class TopManager : MonoBehaviour
{
    void Start()
    {
        Observable.Timer(System.TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
        });
		Observable.Timer(System.TimeSpan.FromSeconds(1)).Subscribe(_ =>
		{
			FadeOut();
		});
		DispLoading();
		SetGameCeenter();
    }

    private void DispLoading() {
        string loadName = string.Empty;
        if (Application.systemLanguage == SystemLanguage.Japanese) {
            loadName = "Prefabs/Common/Loading/load_japanese";
        } else {
            loadName = "Prefabs/Common/Loading/load_english";
        }
        // The loading prefab is placed under UICanvas, so that object must exist in this scene.
        var load = GameObject.Instantiate(Resources.Load<GameObject>(loadName), Vector3.zero, Quaternion.identity); 
        load.name = "LOADING"; 
        load.transform.SetParent(GameObject.Find("UICanvas").transform, false); 
        load.transform.localPosition = new Vector3(300, -500, 0); 
    }

    public void SetGameCeenter(){
        // Init runs each time this screen starts, on the AchievementManager attached to the
        // GameData object.
        GameObject.Find("GameData").GetComponent<AchievementManager>().Init();
    }

    private void FadeOut() {
        var obj = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_OUT"), Vector3.zero, Quaternion.identity);
        obj.name = "FADE_OUT";
        obj.transform.SetParent(GameObject.Find("UICanvas").transform, false);
        Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(_ =>
        {
            TransformGameScene();
        });
    }

    private void TransformGameScene() {
        GlobalObject.LoadLevelWithString(define.SceneNameGame, define.SceneOptTop);
    }

}
