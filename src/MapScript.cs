/*
 * The floor map popup. Start spawns the F1 map, and the prev/next buttons destroy the current
 * floor map and spawn the neighbouring one, cycling floor numbers 0..2 (B1, F1, F2). On each
 * floor, the button named after the current place is made non-interactable. MovePlace picks the
 * destination scene for a place, fades to black and loads it after half a second. OnClose
 * refreshes item icons and closes the popup through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using System.Linq;
using System.Collections.Generic;

public class MapScript : MonoBehaviour
{
    /// <summary>
    /// Floor numbers; now_floor_num stays within 0..2 so that GetFloorString always finds a name.
    /// </summary>
    private int B1 = 0;
    private int now_floor_num = 1;
    private int F1 = 1;
    private int F2 = 2;

    void Start()
    {
		var floorStr = "F1";
		GameObject floorObj = GameObject.Instantiate( Resources.Load<GameObject>("Prefab/UI/MAP_"+floorStr), Vector3.zero , Quaternion.identity );
		floorObj.transform.SetParent(this.transform, false);
		floorObj.name = "MAP_"+floorStr;

		// 現在地のボタン非活性化
		if(null != this.transform.FindChild("MAP_"+floorStr+"/"+GameData.GetInstance().GetNowPlaceKey())){
		( this.transform.FindChild("MAP_"+floorStr+"/"+GameData.GetInstance().GetNowPlaceKey()).GetComponent<Button>() ).interactable = false;
		}

		// Maps the starting floor string to its number, so the prev/next arithmetic starts from
		// the floor that is shown.
		if( floorStr.Equals("F1")) {
			now_floor_num = F1;
		}else if( floorStr.Equals("F2") ){
			now_floor_num = F2;
		}else if( floorStr.Equals("B1") ){
			now_floor_num = B1;
		}

    }

    public void PushPrevButton()
    {
        // The child must be destroyed before the number changes, because its name comes from the
        // current floor. Example: from F2 (2), next gives 3, which wraps to 0 (B1).
        Destroy(this.transform.FindChild("MAP_" + GetFloorString()).gameObject);
        now_floor_num--;
        // From B1 (0), prev gives -1, which wraps to 2 (F2).
        if (now_floor_num < 0)
        {
            now_floor_num = 2;
        }

        CreateFloorPrefab();

    }

    public void PushNextButton()
    {
        Destroy(this.transform.FindChild("MAP_" + GetFloorString()).gameObject);
        now_floor_num++;
        if (now_floor_num > 2)
        {
            now_floor_num = 0;
        }

        CreateFloorPrefab();


    }

    private string GetFloorString()
    {
        if( F1 == now_floor_num )
        {
            return "F1";
        }
        if( F2 == now_floor_num )
        {
            return "F2";
        }
        if( B1 == now_floor_num )
        {
            return "B1";
        }
        return string.Empty;
    }

    private void CreateFloorPrefab()
    {
		var floorStr = GetFloorString();
        GameObject new_floor_obj = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/UI/MAP_" + floorStr), Vector3.zero, Quaternion.identity);
        new_floor_obj.transform.SetParent(this.transform, false);
        new_floor_obj.name = "MAP_" + floorStr;


		// 現在地のボタン非活性化
		if(null != this.transform.FindChild("MAP_"+floorStr+"/"+GameData.GetInstance().GetNowPlaceKey())){
		( this.transform.FindChild("MAP_"+floorStr+"/"+GameData.GetInstance().GetNowPlaceKey()).GetComponent<Button>() ).interactable = false;
		}

    }

    public void MovePlace(string place_name)
    {
		Dictionary <int, string> scene_list = GameData.GetInstance().GetPlaceSceneArray(place_name);
		// Keys are sorted descending, so the highest-numbered scene whose decision flag is set
		// wins. For example, keys 1..3 with flags on 1 and 2 pick scene 2, and the return ensures
		// only one transition is scheduled.
		List<int> keyArray = new List<int>(scene_list.Keys);
		keyArray.Sort ();
		keyArray.Reverse ();
		foreach( int key in keyArray )
		{
			if( GameData.GetInstance().IsSceneDecisionFlg(scene_list[key])){
				GameObject go = GameObject.Instantiate( Resources.Load<GameObject>("Prefab/BLACK_IN"), Vector3.zero , Quaternion.identity );
				go.name = "BLACK_IN";
				//0.5秒後にシーン移動
				Observable.Timer(TimeSpan.FromSeconds(0.5))
			   	.Subscribe(_ =>
			   {
						MoveScene( scene_list[key] );
				});
				return;
			}
		}
        // 決定してなかったらシーン切換えしない

    }

    private void MoveScene(string scene_name)
    {
        // The target scene is stored in GameData before the level reload.
        GameData.GetInstance().SceneString = scene_name;
        GlobalObject.LoadLevelWithString("test","game");
    }

    public void OnClose()
    {
        // Item icons are refreshed before the popup closes.
        GameObject.Find("UICanvas").GetComponent<UIManager>().SetUseItemIcon();
        GameObject.Find("UICanvas").GetComponent<UIManager>().ClosePopup();
    }

    public void PlaySE(string se_name)
    {
    }
}
