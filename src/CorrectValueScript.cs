/*
 * Checks a block-snapping puzzle. Start turns the main camera off through EventManager.
 * CheckCorrect looks only at direct children that have SnappingUnits, ignores all other children,
 * and stops at the first block out of place. isClear makes the clear sequence run only once: a
 * sound, the main camera back on, achievement "6" and the clear event.
 */
using UnityEngine;

public class CorrectValueScript : MonoBehaviour
{
	[SerializeField] private GameObject canvas;
	public bool dragObject = false;
	private bool isClear = false;
	// Use this for initialization
	void Start()
	{
		GameObject.Find( "Manager" ).GetComponent<EventManager>().SetMainCamera( false );
	}

	public void CheckCorrect()
	{
		bool clear = true;
		foreach( Transform tran in transform )
		{
			if( null != tran.gameObject.GetComponent<SnappingUnits>() )
			{
				if( !tran.gameObject.GetComponent<SnappingUnits>().IsCollectPosition() )
				{				
					clear = false;
					break;
				}
			}
		}
		if( clear && !isClear )
		{
			isClear = true;
			Debug.Log("*******  END  *******");
			SoundManager.Instance.PlaySE( define.SoundPuzzleClear, 0.5f );
			GameObject.Find( "Manager" ).GetComponent<EventManager>().SetMainCamera( true );
			GameObject.Find( "Manager" ).GetComponent<EventManager>().UnLockAchievement( "6", string.Empty );

			// テキスト表示に遷移する
			GameObject manager = GameObject.Find( "Manager" );
			if( manager.GetComponent<EventManager>().SetEvent( "EVENT_CLEAR_BLOCK_PUZZLE" ) )
			{
				manager.GetComponent<EventManager>().StartEvent();
			}
		}
	}
}
