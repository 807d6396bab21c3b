/*
 * Drives a large picture frame whose slots map frame numbers to picture item names in GameData's
 * picture dictionary, where an empty string means a vacant slot. Start redraws every slot. OnFrame
 * picks a popup from the held item: a picture offers to hang it, item_bar offers to take the frame
 * apart, and anything else offers removal or shows text. The callbacks act only on a Yes answer
 * and read selectNo, which is shared state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BigFrameScript : PictureFrameScript
{
	/// <summary>
	/// Frame number from the last OnFrame tap; each callback acts on whatever frame it names when
	/// the popup answers.
	/// </summary>
	private string selectNo = "1";

	void Start()
	{
		Dictionary<string, string> dic = GameData.Instance.GetPictureDic();
		foreach( string key in dic.Keys )
		{
			SetPictureSprite( key );
		}
	}

	public void OnFrame( string no )
	{
		// Taps are ignored while CanTouchFlg is off.
		if( !GameData.Instance.CanTouchFlg )
		{
			return;
		}

		selectNo = no;
		if( isPicture( GameData.Instance.SetItem ) )
		{
			GameObject obj = CreateSetingPicturePop();
			obj.GetComponent<SetPicturePopupScript>().func = SelectPopupBigFrameCallback;
			obj.GetComponent<SetPicturePopupScript>().SetBigFramePicture( no );
		}
		//	細切のアイテムとってをつかうと崩す
		else if( GameData.Instance.SetItem.Equals( "item_bar" ) )
		{
			GameObject obj = CreateRemoveFramePop();
			obj.GetComponent<SetPicturePopupScript>().func = SelectRemoevBigFramePopupCallback;
			obj.GetComponent<SetPicturePopupScript>().RemoeveFrame();
		}
		else
		{
			//	未設置の場合
			Dictionary<string, string> dic = GameData.Instance.GetPictureDic();
			// With no usable item, an occupied frame offers removal and a vacant one plays the
			// frame's text event.
			if( string.Empty != dic[no] )
			{
				GameObject obj = CreateRemovePicturePop();
				obj.GetComponent<SetPicturePopupScript>().func = SelectRemovePopupCallback;
				obj.GetComponent<SetPicturePopupScript>().RemovePicture( selectNo );
			}
			else
			{
				GameObject.Find( "Manager" ).GetComponent<EventManager>().SetEvent( "TEXT_EXHIBITION_II_BIG_FRAME" );
			}
		}
	}

	void SelectPopupBigFrameCallback( bool isYes )
	{
		if( isYes )
		{
				Dictionary<string, string> dic = GameData.Instance.GetPictureDic();
				// A picture already in the slot is passed to SetItemFlg before the held item
				// overwrites the slot.
				if( string.Empty != dic[ selectNo ] )
				{
					GameData.Instance.SetItemFlg( dic[ selectNo ] );
				}
			GameData.Instance.SetPictureDic( selectNo, GameData.Instance.SetItem );
			SoundManager.Instance.PlaySE( define.SoundPuzzleClear );
			SetPictureSprite( selectNo );
			GameObject.Find( "Manager" ).GetComponent<EventManager>().DeleteItem( GameData.Instance.SetItem, false );
		}
	}
	void SelectRemoevBigFramePopupCallback( bool isYes )
	{
		if( isYes )
		{
			// アイテムをもと戻す
			Dictionary<string, string> dic = GameData.Instance.GetPictureDic();
			// The keys are copied into a list so that the loop does not enumerate the dictionary's
			// key collection while SetPictureDic writes entries.
			List<string> tmpDic = new List<string>( dic.Keys );
			foreach( string key in tmpDic )
			{
				if( string.Empty != dic[key] )
				{
					GameData.Instance.SetItemFlg( dic[key] );
					GameData.Instance.SetPictureDic( key, string.Empty );
				}
			}
			// Once every slot is emptied, the set-frame flag is cleared and the one-frame flag is
			// set. The frame event starts only if SetEvent returns true.
			GameData.Instance.SetNonActiveEventFlg( "FLG_EXHIBITION_II_SET_BIG_FRAME" );
			GameData.Instance.SetEventFlg( "FLG_EXHIBITION_II_GET_ONE_FRAME" );
			GameObject manager = GameObject.Find( "Manager" );
			if( manager.GetComponent<EventManager>().SetEvent( "EVENT_EXHIBITION_II_GET_BIG_FRAME" ) )
			{
				manager.GetComponent<EventManager>().StartEvent();
			}
		}
	}
	
	void SelectRemovePopupCallback( bool isYes )
	{
		if( isYes )
		{
			// アイテムをもと戻す
			this.transform.FindChild( "FRAME/Picture" + selectNo ).GetComponent<Image>().enabled = false;
			
			Dictionary<string, string> dic = GameData.Instance.GetPictureDic();
			GameData.Instance.SetItemFlg( dic[selectNo] );
			GameData.Instance.SetPictureDic( selectNo, string.Empty );
		}
	}
}
