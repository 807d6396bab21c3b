/*
 * Runs a document-sorting screen. Init picks the GRILLED or POLICE group, hides image buttons for
 * documents the player has not found and empties every frame. Tapping an image (TapPartsBottom)
 * records it in selObj. Tapping a frame (TapPartsTop) puts the selected sprite into that frame and
 * writes the image number into setList at that frame's index. After each placement JudgeCurrect
 * compares setList with the fixed correctList; on a match ClearAction sets compFlg, and from then
 * on frame taps flip panels instead of placing images.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UniRx;

public class ArchiveSortScreenScript : MonoBehaviour
{

	/// <summary>
	/// Root of the active group; every lookup under Images and Frame goes through it. When Init
	/// gets an empty name, it keeps whatever it held before.
	/// </summary>
	[SerializeField] private GameObject groupObj;													// グループ名
	[SerializeField] private GameObject tuto1;														// チュートリアル１
	[SerializeField] private GameObject tuto2;														// チュートリアル２
	/// <summary>
	/// Count of found GRILLED documents. Init resets it to 3 and DispArchiveHasPanel lowers it;
	/// JudgeCurrect uses it as the number of matches GRILLED needs.
	/// </summary>
	[SerializeField] private int hasCount = 3;														// 枚数
	[SerializeField] private GameObject selObj;														// 選択したアーカイブ
	/// <summary>
	/// Index n-1 holds the image number placed in frame n, or 0 when that frame is empty. Frame and
	/// image object names must therefore parse as 1 to 3.
	/// </summary>
	[SerializeField] private List<int> setList = new List<int> { 0, 0, 0 };							// 配置した数字
	[SerializeField] private List<int> correctList = new List<int>();								// 配置判定用
	/// <summary>
	/// Set by ClearAction once the answer matches; it switches TapPartsTop from placing images to
	/// revealing frames.
	/// </summary>
	private bool compFlg = false;
	[SerializeField] public string eventName;
	private EventManager em;

	/// <summary>
	/// Sorts the images.
	/// </summary>
	public void Init( string fileName )
	{
		// These resets must come before DispArchiveHasPanel, which counts down from hasCount.
		hasCount = 3;
		compFlg = false;
		setList = new List<int> { 0, 0, 0 };
		// Both groups are hidden first so that only the requested one ends up visible.
		transform.FindChild( "GROUP_GRILLED" ).gameObject.SetActive( false );
		transform.FindChild( "GROUP_POLICE" ).gameObject.SetActive( false );

		if( !string.IsNullOrEmpty( fileName ) )
		{
			groupObj = transform.FindChild( "GROUP_" + fileName ).gameObject;
			groupObj.SetActive( true );
		}

		// Fixes the answer first, then hides unfound documents, then clears any selection
		// highlight inside the chosen group.
		SetCorrectNumber( fileName );
		DispArchiveHasPanel( fileName );	
		InitSelectObj();
		//	他のボタンを初期化
		foreach( Transform obj in groupObj.transform.FindChild( "Images" ).gameObject.transform )
		{
			obj.gameObject.GetComponent <Button>().interactable = true;
			obj.gameObject.GetComponent <Image>().color = Color.white;
		}
		//	窓枠とパネル
		foreach( Transform obj in groupObj.transform.FindChild( "Frame" ).gameObject.transform )
		{
			obj.gameObject.GetComponent <Button>().interactable = true;
			obj.gameObject.transform.FindChild( "Panel" ).gameObject.GetComponent <Animator>().enabled = false;
			obj.gameObject.transform.FindChild( "Panel" ).gameObject.SetActive( false );
			// Only some frames have a Turn child, so the lookup is checked before it is used.
			if( null != obj.gameObject.transform.FindChild( "Panel/Turn" ) )
			{
				obj.gameObject.transform.FindChild( "Panel/Turn" ).gameObject.SetActive( false );
			}
		}
		if( SystemLanguage.Japanese == Application.systemLanguage )
		{
			SetAtlasSprite.SetSprite( transform.FindChild( "Title" ).gameObject, "UI/UIAtlas", "file_sort_japanese" );
		}
		else
		{
			SetAtlasSprite.SetSprite( transform.FindChild( "Title" ).gameObject, "UI/UIAtlas", "file_sort_english" );
		}
		
		// チュートリアル表示
		if( !GameData.Instance.GetEventFlg( "FLG_TUTORIAL_7" ) )
		{
			GameData.Instance.SetEventFlg( "FLG_TUTORIAL_7" );
			tuto1.SetActive( true );
		}
		
		// 効果音
		SoundManager.Instance.PlaySE( define.SoundSearchFile );
	}
	
	/// <summary>
	/// チュートリアルを閉じる
	/// </summary>
	public void CloseTutorialPop( GameObject obj )
	{
		// Closing the first tutorial opens the second; closing any other pop hides the second.
		if( obj.name.Equals( "PREFAB_TUTORIAL_7" ) )
		{
			tuto1.SetActive( false );
			tuto2.SetActive( true );
		}else{
			tuto2.SetActive( false );
		}
	}

	/// <summary>
	/// Image Button Up Partses
	/// </summary>
	/// <param name="obj">Object.</param>
	public void TapPartsTop( GameObject obj )
	{
		// After clearing, a tap reveals the frame. The rotate animation restarts at once from time
		// 0, the file_sort_face_ sprite for the frame name is swapped in 0.5 s later, and the
		// frame button is disabled so each frame flips only once.
		if( compFlg )
		{
			Observable.Timer (TimeSpan.FromSeconds (0.5)).Subscribe (x =>
			{
				SetAtlasSprite.SetSprite( obj.transform.FindChild( "Panel" ).gameObject, "UI/UIAtlas", "file_sort_face_" + obj.name );
			});
			obj.transform.FindChild( "Panel" ).gameObject.GetComponent <Animator>().enabled = true;
			obj.transform.FindChild( "Panel" ).gameObject.GetComponent <Animator>().Play( "Anim_rotate_sort_panel", 0, 0.0f );
			obj.GetComponent <Button>().interactable = false;
			if( null != obj.transform.FindChild( "Panel/Turn" ) )
			{
				obj.transform.FindChild( "Panel/Turn" ).gameObject.SetActive( false );
			}
		}
		else
		{
			// An occupied frame is emptied. The image number stored for it is used to restore that
			// image button to white and interactable, and its setList slot goes back to 0.
			if( obj.transform.FindChild( "Panel" ).gameObject.activeSelf )
			{
				obj.transform.FindChild( "Panel" ).gameObject.SetActive( false );

				//	初期化
				int colorNo = setList[int.Parse( obj.name ) - 1];
				groupObj.transform.FindChild( "Images/" + colorNo.ToString() ).gameObject.GetComponent <Image>().color = Color.white;
				groupObj.transform.FindChild( "Images/" + colorNo.ToString() ).gameObject.GetComponent <Button>().interactable = true;

				setList[int.Parse( obj.name ) - 1] = 0;
				InitSelectObj();
			}
			else
			{
				//	未選択時は何もしない
				if( null == selObj )
				{
					return;
				}

				// In the POLICE group a frame accepts only the image whose name matches its own,
				// so frame n can hold only image n.
				if( groupObj.name.Contains( "POLICE" ) )
				{
					if( !obj.name.Equals( selObj.name ) )
					{
						return;
					}
				}

				obj.transform.FindChild( "Panel" ).gameObject.SetActive( true );
				SetAtlasSprite.SetSprite( obj.transform.FindChild( "Panel" ).gameObject, "UI/UIAtlas", GetSelectSpriteName() );
				obj.transform.FindChild( "Panel" ).gameObject.GetComponent <Image>().SetNativeSize();

				//	選んだボタンは押下不可
				selObj.GetComponent <Image>().color = Color.gray;
				selObj.GetComponent <Button>().interactable = false;

				//	配置できるのは１つまでにする
				setList[int.Parse( obj.name ) - 1] = int.Parse( selObj.name );
				// The selection is dropped after every placement, so the player must pick an image
				// again before the next frame tap.
				InitSelectObj();

				// 効果音
				SoundManager.Instance.PlaySE( define.SoundPutFile );

				// すべて配置
				if( JudgeCurrect() )
				{
					Debug.Log("Right!");
					ClearAction();
				}
			}
		}
	}

	/// <summary>
	/// Image Button Down Partses
	/// </summary>
	public void TapPartsBottom( GameObject obj )
	{
		//	UI上でいじるのは配置だけ。押下後は元に戻す
		if( Color.white != obj.GetComponent <Image>().color )
		{
			// A non-white image is only reset to white and is not selected.
			obj.GetComponent <Image>().color = Color.white;
		}
		else
		{
			// InitSelectObj runs first so that only one image shows its Line at a time.
			InitSelectObj();
			obj.transform.FindChild( "Line" ).gameObject.SetActive( true );
			selObj = obj;
		}
	}

	/// <summary>
	/// すべて配置
	/// </summary>
	private void ClearAction()
	{
		// Image buttons are frozen in both groups. For POLICE every frame is frozen and the
		// completion pop is shown; otherwise each filled frame gets its Turn marker, and tapping
		// it goes through the compFlg branch of TapPartsTop.
		compFlg = true;

		//	アーカイブ操作不可
		foreach( Transform obj in groupObj.transform.FindChild( "Images" ).gameObject.transform )
		{
			obj.gameObject.GetComponent <Button>().interactable = false;
		}

		//	ポリス操作不可
		if( groupObj.name.Contains( "_POLICE" ) )
		{
			foreach( Transform obj in groupObj.transform.FindChild( "Frame" ).gameObject.transform )
			{
				obj.gameObject.GetComponent <Button>().interactable = false;
			}

			DispPolicePop();
		}
		else
		{
			foreach( Transform obj in groupObj.transform.FindChild( "Frame" ).gameObject.transform )
			{
				if( obj.gameObject.transform.FindChild( "Panel" ).gameObject.activeSelf )
				{
					// Every filled frame reached here needs a Panel/Turn child.
					obj.gameObject.transform.FindChild( "Panel/Turn" ).gameObject.SetActive( true );
				}
			}
		}
	}

	/// <summary>
	/// Hides the Line highlight on every image and leaves selObj null until the next image tap.
	/// </summary>
	void InitSelectObj()
	{
		foreach( Transform obj in groupObj.transform.FindChild( "Images" ).gameObject.transform )
		{
			obj.gameObject.transform.FindChild( "Line" ).gameObject.SetActive( false );
		}
		selObj = null;
	}

	/// <summary>
	/// //	正解は固定する
	/// </summary>
	/// <param name="fName">F name.</param>
	void SetCorrectNumber( string fName )
	{
		// The list is cleared first so repeated Init calls do not stack answers. Index n-1 holds
		// the image expected in frame n; for example, GRILLED expects image 3 in frame 2.
		correctList.Clear();
		switch( fName )
		{
		case "GRILLED":
			correctList.Add( 1 );
			correctList.Add( 3 );
			correctList.Add( 2 );
			break;
		case "POLICE":
			correctList.Add( 1 );
			correctList.Add( 2 );
			correctList.Add( 3 );
			break;
		}
	}

	void DispArchiveHasPanel( string fName )
	{
		switch( fName )
		{
		case "GRILLED":
			//	珍しい魚見せ方がNot画像なので特殊
			if( !GameData.Instance.GetArchiveData( "file_grilled_fish_1" ) )
			{
				groupObj.transform.FindChild( "Images/2" ).gameObject.SetActive( false );
				hasCount--;
			}
			if( !GameData.Instance.GetArchiveData( "file_grilled_fish_2" ) )
			{
				groupObj.transform.FindChild( "Images/1" ).gameObject.SetActive( false );
				hasCount--;
			}
			if( !GameData.Instance.GetArchiveData( "file_grilled_fish_3" ) )
			{
				groupObj.transform.FindChild( "Images/3" ).gameObject.SetActive( false );
				hasCount--;
			}
			break;
		case "POLICE":
			// POLICE leaves hasCount alone, since JudgeCurrect uses correctList.Count for this
			// group.
			if( !GameData.Instance.GetArchiveData( "file_map1" ) )
			{
				groupObj.transform.FindChild( "Images/1" ).gameObject.SetActive( false );
			}
			if( !GameData.Instance.GetArchiveData( "file_map2" ) )
			{
				groupObj.transform.FindChild( "Images/2" ).gameObject.SetActive( false );
			}
			if( !GameData.Instance.GetArchiveData( "file_map3" ) )
			{
				groupObj.transform.FindChild( "Images/3" ).gameObject.SetActive( false );
			}
			break;
		}
	}

	string GetSelectSpriteName()
	{
		string ret = string.Empty;
		//	image or image of panel
		if( !selObj.GetComponent <Image>().sprite.name.Equals( "file_sort_box") )
		{
			ret = selObj.GetComponent <Image>().sprite.name;
		}
		else
		{
			ret = selObj.transform.FindChild( "Panel" ).gameObject.GetComponent <Image>().sprite.name;
		};
		Debug.Log( "Get select sprite name is " + ret );
		return ret;
	}

	bool JudgeCurrect()
	{
		bool ret = false;

		//	ポリスはCorrectListの数が違う
		int items = 0;
		// GRILLED needs as many matches as found files. With file 3 missing, hasCount is 2, and
		// setList {1,0,2} against {1,3,2} gives 2 matches, so it clears with one frame empty.
		// POLICE always needs 3.
		if( groupObj.name.Contains( "_POLICE" ) )
		{
			items = correctList.Count;
		}
		else
		{
			items = hasCount;
		}

		//	置いてるものが正解と同じ数判定
		int index = 0;
		int comp = 0;
		// setList and correctList are walked index by index together, so correctList needs at
		// least as many entries as setList's three.
		foreach ( int colorNo in setList )
		{
			//	setListに初期値は入らない
			if( colorNo == correctList[index] )
			{
				comp++;
			}
			index++;
		}

		if( items == comp )
		{
			ret = true;
		}
		else
		{
			ret = false;
		}

		return ret;
	}

	private void DispPolicePop()
	{
		// シーンのオブジェクト
		GameObject obj = Instantiate ( Resources.Load( "Prefabs/UI/MapSortCompPop" ), Vector3.zero, Quaternion.identity ) as GameObject;
		obj.transform.SetParent( transform, false );

		// フラグ管理
		GameData.Instance.SetEventFlg( "FLG_COMP_MAP_TO_POLICE" );
	}
}
