/*
 * Runs a seven-cell sliding puzzle. Start fills charaDic with A pieces on cells 1–3, an empty cell
 * 4 and B pieces on cells 5–7. Each tap goes through OnCharaImg, which moves a piece, redraws
 * every cell and calls CheckJadgement. A pieces move only toward higher cells and B pieces only
 * toward lower ones, by one step or a two-cell jump, and always into the empty cell.
 * CheckJadgement finishes the puzzle, shows GameOverObj when no move is left, or lets play go on,
 * and isGame blocks taps after either end.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MovingGameScript : MonoBehaviour {

	[SerializeField]
	private GameObject GameOverObj;

	/// <summary>
	/// Never assigned, so it holds 0 and marks an empty cell; CharaA and CharaB must stay different
	/// from it and from each other.
	/// </summary>
	private int CharaNone;

	int CharaA = 1;
	int CharaB = 2;
	
	/// <summary>
	/// Maps cell number 1–7 to the piece on it. These seven keys are the whole board, and the
	/// ContainsKey checks below keep moves from leaving it.
	/// </summary>
	Dictionary<int,int> charaDic = new Dictionary<int,int>();

	bool isGame = true;

	void Start(){
		// Touch on the scene behind is turned off while the puzzle is open; this class never sets
		// it back to true.
		GameData.Instance.CanTouchFlg = false;
		GameObject.Find("UICanvas").GetComponent<UIManager>().UnDisplayItemIcon();
		
		charaDic.Add(1,CharaA);
		charaDic.Add(2,CharaA);
		charaDic.Add(3,CharaA);
		charaDic.Add(4,CharaNone);
		charaDic.Add(5,CharaB);
		charaDic.Add(6,CharaB);
		charaDic.Add(7,CharaB);

	}

	/// <summary>
	/// pos must be one of the keys 1–7, since the indexer throws for any other. Example: tapping 3
	/// at the start finds cell 4 empty and moves A there; tapping 5 next finds cell 4 taken by A,
	/// so B jumps to the now empty cell 3.
	/// </summary>
	public void OnCharaImg(int pos){
		if(!isGame){
			return;
		}

		SoundManager.Instance.PlaySE(define.SoundPuzzle, 0.5f);

		// The one-step move is tried before the jump, so a piece jumps only when the cell next to
		// it is occupied.
		if(CharaA == charaDic[pos]){
			if(charaDic.ContainsKey(pos + 1) && CharaNone == charaDic[pos+1]){
				charaDic[pos+1] = CharaA;
				charaDic[pos] = CharaNone;
			}else if(charaDic.ContainsKey(pos + 2) && CharaNone == charaDic[pos+2]){
				charaDic[pos+2] = CharaA;
				charaDic[pos] = CharaNone;
			}
			
		}else if(CharaB == charaDic[pos]){
			if(charaDic.ContainsKey(pos - 1) && CharaNone == charaDic[pos-1]){
				charaDic[pos-1] = CharaB;
				charaDic[pos] = CharaNone;
			}else if(charaDic.ContainsKey(pos - 2) && CharaNone ==charaDic[pos-2]){
				charaDic[pos-2] = CharaB;
				charaDic[pos] = CharaNone;
			}
		}else if(CharaNone == charaDic[pos]){
			return;
		}
		
		// Redraws all seven cells from charaDic rather than only the two that changed.
		foreach(int key in charaDic.Keys){
			var obj = transform.FindChild("Main/"+key+"/Chara").gameObject;

			if(CharaA == charaDic[key]){
				obj.GetComponent<Image>().enabled = true;

				SetAtlasSprite.SetSprite(obj,"Event/ExhibitionIIAtlas2","exhibition_two_game_03");
			}else if(CharaB == charaDic[key]){
				obj.GetComponent<Image>().enabled = true;

				SetAtlasSprite.SetSprite(obj,"Event/ExhibitionIIAtlas2","exhibition_two_game_02");
			}else if(CharaNone == charaDic[key]){
				obj.GetComponent<Image>().enabled = false;
			}

			
		}

		CheckJadgement();
	}

	/// <summary>
	/// Clear means cells 1–3 all hold B and cells 5–7 all hold A. Cell 4 is skipped, but with three
	/// of each piece it must then be empty.
	/// </summary>
	void CheckJadgement(){
		bool clearFlg = true;
		foreach(int key in charaDic.Keys){
			
			if(key < 4){
				if(CharaB != charaDic[key]){
					clearFlg = false;
					break;
				}
			}else if(4 < key){
				if(CharaA != charaDic[key]){
					clearFlg = false;
					break;
				}
				
			}
		}

		if(clearFlg){
			Debug.Log("CLEAR");
			SoundManager.Instance.PlaySE(define.SoundPuzzleClear, 0.5f);

			GameObject.Find("Manager").GetComponent<EventManager>().UnLockAchievement("12",string.Empty);
			
			if(GameObject.Find("Manager").GetComponent<EventManager>().SetEvent("EVENT_CLEAR_MOVE_PUZZLE")){
				GameObject.Find("Manager").GetComponent<EventManager>().StartEvent();
			}
			
			GameObject.Find("UICanvas").GetComponent<UIManager>().SetUseItemIcon();
			isGame = false;
			// isGame also stops taps for the rest of this frame, since Destroy takes effect only
			// at the end of it.
			Destroy(this.gameObject);
			return;
		}

		// clearFlg is reused here to mean some legal move remains, using the same one-step and
		// jump rules as OnCharaImg.
		clearFlg = false;
		foreach(int key in charaDic.Keys){
			
			if(CharaA == charaDic[key]){
				if(charaDic.ContainsKey(key + 1) && CharaNone == charaDic[key+1]){
					clearFlg = true;
					break;
				}else if(charaDic.ContainsKey(key + 2) && CharaNone == charaDic[key+2]){
					clearFlg = true;
					break;
				}
			}else if(CharaB == charaDic[key]){
				if(charaDic.ContainsKey(key - 1) && CharaNone == charaDic[key-1]){
					clearFlg = true;
					break;
				}else if(charaDic.ContainsKey(key - 2) && CharaNone == charaDic[key-2]){
					clearFlg = true;
					break;
				}
			}
		}

		// With no legal move left, the game-over panel is shown and taps are ignored from then on.
		if(!clearFlg){
			GameOverObj.SetActive(true);
			isGame = false;
			return;
		}
	}
	
	/// <summary>
	/// Resets by spawning a fresh copy of the puzzle prefab under EventCanvas and destroying this
	/// one, so the board starts over from Start.
	/// </summary>
	public void OnReset(){

		SoundManager.Instance.PlaySE(define.SoundOpenMenu, 0.5f);
		
		var prefab = Instantiate(Resources.Load<GameObject>("Prefabs/ExhibitionII/PREFAB_PUZZLE_2"),Vector3.zero,Quaternion.identity);
		prefab.name = "PREFAB_PUZZLE_2";
		prefab.transform.SetParent(GameObject.Find("EventCanvas").transform,false);
		Destroy(this.gameObject);

	}
	
	public void OnBack(){
		SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1.0f);
		
		if(GameObject.Find("Manager").GetComponent<EventManager>().SetEvent("EVENT_BACK_PUZZLE_2")){
			GameObject.Find("Manager").GetComponent<EventManager>().StartEvent();
		}
		
		GameObject.Find("UICanvas").GetComponent<UIManager>().SetUseItemIcon();
		Destroy(this.gameObject);
	}
	
	public void OnHint(){
		SoundManager.Instance.PlaySE(define.SoundOpenMenu, 0.5f);

		GameObject prefab = null;
		// Fewer than five from GetAllMagatama opens the PREFAB_REDUCE_MAGATAMA popup instead of
		// the hint.
		if(GameData.Instance.GetAllMagatama() < 5){
			prefab = Resources.Load<GameObject>("Prefabs/Common/PREFAB_REDUCE_MAGATAMA");
		}else{
			prefab = Resources.Load<GameObject>("Prefabs/ExhibitionII/PREFAB_PUZZLE2_HINT_POP");
		}
		
		GameObject NewObj = Instantiate(prefab,prefab.transform.position,prefab.transform.rotation);
		NewObj.transform.SetParent(GameObject.Find("SpecialCanvas").transform,false);
	}
}
