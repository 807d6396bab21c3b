/*
 * Runs the title scene. When the scene was opened with the top option, it locks input, starts the
 * title music, and adds the title panel and a white fade-in under UICanvas. The public methods are
 * the menu actions. Continuing hands control to EventManager on this object behind a 2.5 second
 * cover. A new game resets the data and loads the game scene after 2 seconds. Loading a save
 * rebuilds the loaded room's view. Every overlay is loaded from Resources and attached to
 * UICanvas, which is found by name.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniRx;

public class TitleManager : MonoBehaviour 
{
    void Start () 
    {
        string param = GlobalObject.getInstance().StringParam;

        // Any other scene option skips all setup, so no title panel is created.
        if(param.Equals(define.SceneOptTop))
        {
            InitSetting();
            // The panel is added before the fade, so the fade is the later sibling and draws on
            // top of it.
            CreateTitlePrefab();
            FadeIn();
        }
    }

    // 画面初期セッティング
    private void InitSetting()
    {
        // Touch and UI input are blocked while the title is being built.
        GameData.Instance.CanTouchFlg = false;
        GameData.Instance.CanPushUIFlg = false;
        // Both BGM sources are stopped first, so PlayBGM finds its source idle and starts the
        // title track from the beginning.
        SoundManager.Instance.StopBGM();
        SoundManager.Instance.StopRoomBGM();
        SoundManager.Instance.PlayBGM(define.SoundTopBGM, 1);
    }

    // フェードイン
    private void FadeIn()
    {
        GameObject prefab = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_IN_WHITE"), Vector3.zero, Quaternion.identity);
        prefab.name = "PREFAB_FADE_IN_WHITE";
        // With worldPositionStays set to false, the overlay keeps its own layout values under the
        // canvas instead of its world position.
        prefab.transform.SetParent(GameObject.Find("UICanvas").transform, false);
    }
    
    // プレファブロード
    private void CreateTitlePrefab()
    {
        GameObject prefab = Instantiate(Resources.Load<GameObject>("Prefabs/Title/TitlePrefab"), Vector3.zero, Quaternion.identity);
        prefab.name = "TitlePrefab";
        prefab.transform.SetParent(GameObject.Find("UICanvas").transform, false);
    }

    // コンティニュー
    public void StartContinue()
    {
        // The DUMMY overlay covers the screen for 2.5 seconds, and then EventManager sets up the
        // game and the overlay is destroyed.
        GameObject prefab = Instantiate(Resources.Load<GameObject>("Prefabs/Common/DUMMY"), Vector3.zero, Quaternion.identity);
        prefab.name = "DUMMY";
        prefab.transform.SetParent(GameObject.Find("UICanvas").transform, false);
        Observable.Timer(System.TimeSpan.FromSeconds(2.5)).Subscribe(_ => {
            GetComponent<EventManager>().InitSetting();
            Destroy(prefab);
        });

        // The title music stops immediately, before the timer fires.
        SoundManager.Instance.StopBGM();
    }

    // お得なショートカット開始ボタン
    public void DisplayShop()
    {
        GameObject prefab = Instantiate(Resources.Load<GameObject>("Prefabs/UI/HintPop"), Vector3.zero, Quaternion.identity);
        prefab.transform.SetParent(GameObject.Find("UICanvas").transform, false);
        prefab.name = "HintPop";
    }

    // ニューゲーム
    public void StartNewGame()
    {
        // FadeOut lowers only the room BGM source; the menu sound plays on the separate effect
        // source.
        SoundManager.Instance.FadeOut();
        SoundManager.Instance.PlaySE(define.SoundOpenMenu, 1f);
        // All progress data is reset before the game scene loads with the new-game option.
        GameData.Instance.InitAllData();
        GameData.Instance.InitFreeMagatamaData();

        GameObject prefab = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_OUT_WAHITE"), Vector3.zero, Quaternion.identity);
        prefab.name = "FADE_OUT";
        prefab.transform.SetParent(GameObject.Find("UICanvas").transform, false);

        // The game scene loads 2 seconds after the white fade-out overlay is added.
        Observable.Timer(System.TimeSpan.FromSeconds(2)).Subscribe(_ => {
            GlobalObject.LoadLevelWithString(define.SceneNameGame, define.SceneOptNewGame);
        });
    }

    public void LoadSaveData()
    {
        // When LoadSlot fails, an error popup appears and the title stays as it is.
        if(!GameData.Instance.LoadSlot())
        {
            GameObject prefab = Instantiate(Resources.Load<GameObject>("Prefabs/Title/SaveLoadErrorPop"), Vector3.zero, Quaternion.identity);
            prefab.name = "SaveLoadErrorPop";
            prefab.transform.SetParent(GameObject.Find("UICanvas").transform, false);
        }
        else
        {
            // On success, the title panel starts the game, EventManager rebuilds the background,
            // and the inner sphere at PanoramaView/InSphere is set for the loaded room.
            GameObject.Find("UICanvas/TitlePrefab").GetComponent<TitleScript>().OnGameStart();
            GetComponent<EventManager>().SetBackgroundView();
            GetComponent<EventManager>().SetBackgroundView();
            GameObject.Find("PanoramaView/InSphere").GetComponent<InSphareManager>().SetInSphare();
        }
    }
}
