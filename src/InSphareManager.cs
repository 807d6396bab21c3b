/*
 * Applies per-room textures and Animator controllers to the inner sphere and its numbered child
 * objects, choosing them by the current place key in GameData. Start fills a lookup from 1 to 16
 * to the prefab fields, and SetPrefabTexture parses texture names such as "07" into those keys, so
 * Start must run before any texture is set. SetInSphare is the usual entry point: unless
 * EventManager reports a special event, it sets the textures and then the motion. The other public
 * methods swap in event textures or a timed thunder animation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UniRx;
using TUIOsharp;
using TUIOsharp.Entities;
using TUIOsharp.DataProcessors;

// インスフィアの管理を行うクラス
public class InSphareManager : MonoBehaviour 
{
    //インスフィアオブジェクト
    [SerializeField]private GameObject Sphare;
    /// <summary>
    /// Every material built in SetPrefabTexture is created from this shader.
    /// </summary>
    [SerializeField]private Shader shader;
    
    //表示するモデルのプレファブ
    public GameObject prefab1;
    public GameObject prefab2;
    public GameObject prefab3;
    public GameObject prefab4;
    public GameObject prefab5;
    public GameObject prefab6;
    public GameObject prefab7;
    public GameObject prefab8;
    public GameObject prefab9;
    public GameObject prefab10;
    public GameObject prefab11;
    public GameObject prefab12;
    public GameObject prefab13;
    public GameObject prefab14;
    public GameObject prefab15;
    public GameObject prefab16;
    
    /// <summary>
    /// Holds keys 1 to 16 for prefab1 to prefab16. It is filled once in Start, and Add throws on a
    /// repeated key.
    /// </summary>
    private Dictionary<int, GameObject> prefabDic = new Dictionary<int, GameObject>();
    
    void Start()
    {
        prefabDic.Add(1,prefab1);
        prefabDic.Add(2,prefab2);
        prefabDic.Add(3,prefab3);
        prefabDic.Add(4,prefab4);
        prefabDic.Add(5,prefab5);
        prefabDic.Add(6,prefab6);
        prefabDic.Add(7,prefab7);
        prefabDic.Add(8,prefab8);
        prefabDic.Add(9,prefab9);
        prefabDic.Add(10,prefab10);
        prefabDic.Add(11,prefab11);
        prefabDic.Add(12,prefab12);
        prefabDic.Add(13,prefab13);
        prefabDic.Add(14,prefab14);
        prefabDic.Add(15,prefab15);
        prefabDic.Add(16,prefab16);
    }
    
    // インスフィアの設定
    public void SetInSphare()
    {
        // EventManager is looked up by the "Manager" object's name on every call. While a special
        // event is active, both the textures and the motion are left as they are.
        if(!GameObject.Find("Manager").GetComponent<EventManager>().IsSpecialEvent(string.Empty))
        {
            SetTexture();
            SetMotion();
        }
    }

    // インスフィアの動きをセットする
    public void SetMotion()
    {
        // Exhibition places share the warehouse controller. A place key that matches no branch
        // keeps whatever controller the Animator already has.
        if(GameData.Instance.GetNowPlaceKey().Equals("Warehouse") || GameData.Instance.GetNowPlaceKey().Contains("Exhibition"))
        {
            Animator Anim = Sphare.GetComponent<Animator>();
            // Instantiate clones the loaded controller, so each call assigns a new copy rather
            // than the loaded asset itself.
            Anim.runtimeAnimatorController = Instantiate(Resources.Load("Anim/AnimC_warehouse_sphere_in")) as RuntimeAnimatorController;
        }
        else if (GameData.Instance.GetNowPlaceKey().Equals("Dogroom"))
        {
            Animator Anim = Sphare.GetComponent<Animator>();
            Anim.runtimeAnimatorController = Instantiate(Resources.Load("Anim/AnimC_dogroom_sphere_in")) as RuntimeAnimatorController;
        }
        else if (GameData.Instance.GetNowPlaceKey().Equals("Crucifixion"))
        {
            Animator Anim = Sphare.GetComponent<Animator>();
            Anim.runtimeAnimatorController = Instantiate(Resources.Load("Anim/AnimC_crucifixion_sphere_in")) as RuntimeAnimatorController;
        }
    }

    // プレファブにテクスチャを張る
    private void SetPrefabTexture(string[] stringArray, string folderName = "In")
    {
        foreach (string i_str in stringArray)
        {
            int i_int = 0;

            string placeKey = GameData.Instance.GetNowPlaceKey();
            // Exhibition places load from the Warehouse folder. For example, ExhibitionI with "01"
            // loads Background/Warehouse/In/01.
            if(GameData.Instance.GetNowPlaceKey().Contains("Exhibition"))
            {
                placeKey = "Warehouse";
            }

            // TryParse turns "07" into key 7 and skips names that are not numbers. The parsed
            // number must be from 1 to 16, because the dictionary lookup throws for any other key.
            if(int.TryParse(i_str, out i_int))
            {
                string path = "Background/" + placeKey + "/" + folderName + "/" + i_str;
                // The renderer's whole material array is replaced by this single new material, and
                // then the object is activated so it is shown.
                Material[] materials = new Material[1];
                materials[0] = new Material(shader);
                materials[0].mainTexture = Resources.Load(path) as Texture;
                prefabDic[i_int].GetComponent<Renderer>().materials = materials;
                prefabDic[i_int].SetActive(true);
            }
        }
    }
    
    // テクスチャをセットする
    public void SetTexture()
    {
        // Each child with an InitAlpha method is reset first. DontRequireReceiver stops children
        // without that method from raising an error.
        gameObject.BroadcastMessage("InitAlpha", SendMessageOptions.DontRequireReceiver);
        if(GameData.Instance.GetNowPlaceKey().Equals("Warehouse"))
        {
            int i_int = 0;
            // The warehouse only gets textures once the scene sprite number is above 3. For
            // example, "04" gives 4 and sets 01 and 03, while "03" or a non-number sets nothing.
            if(int.TryParse(GameData.Instance.GetSceneSpriteNo(), out i_int) && 3 < i_int)
            {
                string[] stringArray = new string[]{"01", "03"};
                SetPrefabTexture(stringArray);
            }
        }
        else if (GameData.Instance.GetNowPlaceKey().Equals("Playroom"))
        {
            // The Playroom uses folder In1 until this flag is set, and after that SetTexture
            // applies nothing there.
            if(!GameData.Instance.GetEventFlg("FLG_PLAYROOM_DISAPPEAR_WAREHOUSE_PICTURE"))
            {
                string[] stringArray = new string[]{"15", "16"};
                SetPrefabTexture(stringArray, "In1");
            }
        }
        else if (GameData.Instance.GetNowPlaceKey().Equals("Dogroom"))
        {
            string[] stringArray = new string[]{"11", "12"};
            SetPrefabTexture(stringArray);
        }
        else if (GameData.Instance.GetNowPlaceKey().Equals("Crucifixion"))
        {
            string[] stringArray = new string[]{"07", "08", "09", "10"};
            SetPrefabTexture(stringArray);
        }
        else if (GameData.Instance.GetNowPlaceKey().Equals("ExhibitionI"))
        {
            string[] stringArray = new string[]{"01", "03"};
            SetPrefabTexture(stringArray);
        }
        else if (GameData.Instance.GetNowPlaceKey().Equals("ExhibitionII"))
        {
            string[] stringArray = new string[]{"01", "03"};
            SetPrefabTexture(stringArray);
        }
    }

    // SE再生
    public void PlaySE(string seName)
    {
        // The volume is always 1.
        SoundManager.Instance.PlaySE(seName, 1f);
    }

    // プレイルームの特別演出テクスチャをセットする
    public void SetPlayroomRandomEventTexture()
    {
        // These are the same textures as the Playroom branch of SetTexture, but they are applied
        // without checking the event flag.
        string[] stringArray = new string[]{"15", "16"};
        SetPrefabTexture(stringArray, "In1");
    }

    // 倉庫のフラグ切り替え演出テクスチャをセットする
    public void SetDisappearWarehouseTexture()
    {
        // Loads 15 and 16 from folder In2 of the current place instead of In1.
        string[] stringArray = new string[]{"15", "16"};
        SetPrefabTexture(stringArray, "In2");
    }

    // インスフィアのフェードアウト開始
    public void StartFadeOut()
    {
        // Only broadcasts the message; the children that receive StartInSphareFadeOut perform the
        // fade themselves.
        gameObject.BroadcastMessage("StartInSphareFadeOut", SendMessageOptions.DontRequireReceiver);
    }

    // 架刑場の雷の演出を行う
    public void AnimCrucifixionThunder()
    {
        Animator Anim = Sphare.GetComponent<Animator>();
        // Replaces the room's looping controller with the thunder event controller until the timer
        // below restores it.
        Anim.runtimeAnimatorController = Instantiate(Resources.Load("Anim/AnimC_crucifixion_thunder_event")) as RuntimeAnimatorController;

        // After 10 seconds SetMotion runs for whichever place is current at that moment, so the
        // controller matches the room even if the player has moved.
        Observable.Timer(System.TimeSpan.FromSeconds(10)).Subscribe(_ => {
            SetMotion();
        });
    }

    // ランダム演出時のテクスチャをセットする
    public void SetPortraitRandomEventTexture()
    {
        string[] stringArray = new string[]{"15", "16"};
        // Uses the default In folder of the current place, unlike the two Playroom variants above.
        SetPrefabTexture(stringArray);
    }
}
