/*
 * Plays an ambient sound effect for the current room at random intervals of 40 to 60 seconds. The
 * countdown stays idle while sec is negative, so nothing plays until InitSetting starts it. Each
 * time it expires, the timer is re-armed before PlaySound is called, so the cycle continues even
 * when PlaySound returns early. Sounds go through SoundManager's random channel, separate from the
 * regular effect channel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TUIOsharp;
using TUIOsharp.Entities;
using TUIOsharp.DataProcessors;
using UniRx;

public class RandomSoundManager : MonoBehaviour
{
	/// <summary>
	/// Holds the seconds until the next sound; -1 means the countdown is stopped.
	/// </summary>
	public float sec = -1;

	// Use this for initialization
	void Start ()
	{
		
	}

	public void InitSetting()
    {
		SetRundomSec();
	}

	// Update is called once per frame
	void Update ()
	{
	    if(0 <= sec)
        {
            sec -= Time.deltaTime;
            // A new wait is drawn before playing. For example, a draw of 45.2 fires 45.2 seconds
            // later, and then a fresh 40 to 60 second wait begins.
            if(sec <= 0)
            {
                sec = -1;
                SetRundomSec();
                PlaySound();
            }
        }

	}

    public void SetRundomSec()
    {
        // The float overload of Range includes both ends, so the wait falls between 40 and 60
        // seconds.
        sec = UnityEngine.Random.Range(40f, 60f);
    }

    private void PlaySound()
    {
        // While touch or UI input is locked, this cycle's sound is dropped rather than delayed,
        // and the next try comes a full interval later.
        if(!GameData.Instance.CanTouchFlg)
        {
            return;
        }

        if(!GameData.Instance.CanPushUIFlg)
        {
            return;
        }

        // A place key that matches none of these branches plays nothing.
        if(GameData.Instance.GetNowPlaceKey().Equals("Warehouse"))
        {
            // No warehouse ambience plays until FLG_ESCAPE_PLAYROOM is set.
            if (!GameData.Instance.GetEventFlg("FLG_ESCAPE_PLAYROOM"))
            {
                return;
            }

            // The integer overload of Range excludes its upper bound, so this gives 0 or 1,
            // choosing each of the two clips with even odds.
            int RandSE = UnityEngine.Random.Range(0, 2);
            if(RandSE == 0)
            {
                SoundManager.Instance.PlayRandomSE("302", 0.3f);
            }
            else
            {
                SoundManager.Instance.PlayRandomSE("303", 0.3f);
            }
        }
        else if(GameData.Instance.GetNowPlaceKey().Equals("Playroom"))
        {
            int RandSE = UnityEngine.Random.Range(0, 2);
            if(RandSE == 0)
            {
                SoundManager.Instance.PlayRandomSE("303", 0.8f);
            }
            else
            {
                SoundManager.Instance.PlayRandomSE("310", 0.8f);
            }
        }
        else if(GameData.Instance.GetNowPlaceKey().Equals("Dogroom"))
        {
            int RandSE = UnityEngine.Random.Range(0, 2);
            if(RandSE == 0)
            {
                SoundManager.Instance.PlayRandomSE("334", 0.8f);
            }
            else
            {
                SoundManager.Instance.PlayRandomSE("319", 0.8f);
            }
        }
        else if(GameData.Instance.GetNowPlaceKey().Equals("Crucifixion"))
        {
            // Range(0, 3) gives 0, 1 or 2, so each clip plays a third of the time; the last one
            // plays slightly louder.
            int RandSE = UnityEngine.Random.Range(0, 3);
            if(RandSE == 0)
            {            
                SoundManager.Instance.PlayRandomSE("324", 0.4f);
            }
            else if(RandSE == 1)
            {
                SoundManager.Instance.PlayRandomSE("200", 0.4f);
            }
            else
            {
                SoundManager.Instance.PlayRandomSE("325", 0.5f);
            }
        }
        else if(GameData.Instance.GetNowPlaceKey().Equals("Portrait"))
        {
            int RandSE = UnityEngine.Random.Range(0, 2);
            if(RandSE == 0)
            {
                // The room BGM is cut while clip "330" plays, and room BGM "329" starts 8 seconds
                // later.
                SoundManager.Instance.StopRoomBGM();
                SoundManager.Instance.PlayRandomSE("330", 0.8f);
                Observable.Timer(System.TimeSpan.FromSeconds(8)).Subscribe(_ => {
                    // The place is checked again when the timer fires, so leaving Portrait within
                    // those 8 seconds stops its BGM from starting in another room.
                    if(GameData.Instance.GetNowPlaceKey().Equals("Portrait"))
                    {
                        SoundManager.Instance.PlayRoomBGM("329", 0.3f);
                    }
                });
            }
            else
            {                
                SoundManager.Instance.PlayRandomSE("333", 0.8f);
            }
        }
        else if(GameData.Instance.GetNowPlaceKey().Equals("ExhibitionI"))
        {
            int RandSE = UnityEngine.Random.Range(0, 2);
            if(RandSE == 0)
            {
                SoundManager.Instance.PlayRandomSE("340", 0.8f);
            }
            else
            {
                SoundManager.Instance.PlayRandomSE("341", 0.8f);
            }
        }
        else if(GameData.Instance.GetNowPlaceKey().Equals("ExhibitionII"))
        {
            int RandSE = UnityEngine.Random.Range(0, 2);
            if(RandSE == 0)
            {
                SoundManager.Instance.PlayRandomSE("340", 0.8f);
            }
            else
            {
                SoundManager.Instance.PlayRandomSE("310", 0.6f);
            }
        }
    }
}
