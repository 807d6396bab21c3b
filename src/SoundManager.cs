/*
 * Provides one persistent audio service with four separate AudioSources: room BGM, UI BGM,
 * one-shot effects and random ambient effects. Awake loads every AudioClip under Resources/Audio
 * into a dictionary keyed by name, so every play method looks clips up by file name and logs
 * instead of playing when the name is unknown. The BGM methods treat special names as commands: an
 * empty name clears the clip, and for UI BGM so does "null". Effects and BGM obey the IsSE and
 * IsBGM settings in GameData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys its own object.
    /// </summary>
    private static SoundManager instance = null;

    [SerializeField]private AudioSource roomAudioSource;
    [SerializeField]private AudioSource seAudioSource;
    [SerializeField]private AudioSource bgmAudioSource;
    [SerializeField]private AudioSource randomAudioSource;
    private int volume = 100;
    Dictionary<string, AudioClip> audioClips = new Dictionary<string, AudioClip>();

    // シングルトンのインスタンス化
    public static SoundManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake ()
    {
        // 唯一のインスタンス
        if (instance == null) 
        {
            instance = this;
            // Keeps the manager alive across scene loads.
            DontDestroyOnLoad(gameObject);
        } 
        else
        {
            Destroy(gameObject);
        }

        // Clip names become the keys. If two files share a name, the one loaded later replaces the
        // earlier one.
        audioClips = new Dictionary<string, AudioClip>();
        Object[] audios = Resources.LoadAll("Audio");
        foreach(AudioClip clip in audios)
        {
            audioClips[clip.name] = clip;
        }
    }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    // 部屋BGMの再生(引数1:オーディオ名、データがないとき"stop"）, 引数２：ボリューム)
    public void PlayRoomBGM(string bgmName, float vol = 1.0f)
    {
        // Unknown names are rejected up front, but an empty name and "stop" pass through as
        // commands.
        if (!string.Empty.Equals(bgmName) && !bgmName.Equals("stop") && !audioClips.ContainsKey(bgmName))
        {
            Debug.Log(bgmName + "という名前のBGMがありません");
            return;
        }

        // A volume of 0 means the current volume is kept, so this method cannot mute the source.
        if (vol != 0)
        {
            roomAudioSource.volume = vol;
        }

        // When the source is idle, the clip is set, cleared for an empty name, or kept for "stop".
        // Then it plays if BGM is enabled; a null clip plays no sound.
        if (!roomAudioSource.isPlaying)
        {
            if (!string.Empty.Equals(bgmName))
            {
                if (bgmName.Equals("stop"))
                {
                    //BGM停止
                }
                else
                {
                    roomAudioSource.clip = audioClips[bgmName];
                }
            }
            else
            {
                roomAudioSource.clip = null;
            }

            if(GameData.Instance.IsBGM)
            {
                roomAudioSource.Play();
            }
        }
        else
        {
            // While the source is playing, a call with the current clip's name does nothing, so
            // repeated calls do not restart the track. "stop" stops it, an empty name clears the
            // clip, and a different name switches the clip and restarts playback.
            if (roomAudioSource.clip.name != bgmName)
            {
                if (bgmName.Equals("stop"))
                {
                    //BGM停止
                    roomAudioSource.Stop();
                    return;
                }
                roomAudioSource.clip = string.Empty.Equals(bgmName) ? null : audioClips[bgmName];
                if(GameData.Instance.IsBGM)
                {
                roomAudioSource.Play();
                }
            }
        }
    }

    // 部屋BGMの再生を停止
    public void StopRoomBGM()
    {
        roomAudioSource.Stop();
    }

    // SEの再生
    public void PlaySE(string seName, float vol = 1.0f)
    {
        // The volume is set before the name check, so it changes even when the clip is missing or
        // effects are turned off.
        seAudioSource.volume = vol;

        if (!audioClips.ContainsKey(seName))
        {
            Debug.Log(seName + "という名前のSEがありません");
            return;
        }

        if(GameData.Instance.IsSE)
        {
        // PlayOneShot layers the clip over sounds already playing on this source instead of
        // cutting them off.
        seAudioSource.PlayOneShot(audioClips[seName]);
        }
    }

    // BGMの再生(UIで使用するBGM)
    public void PlayBGM(string bgmName, float vol = 1.0f)
    {
        // Uses the same commands as PlayRoomBGM, plus "null", which clears the clip just like an
        // empty name does.
        if (!bgmName.Equals("stop") && !bgmName.Equals("null") && !string.Empty.Equals(bgmName) && !audioClips.ContainsKey(bgmName))
        {
            Debug.Log(bgmName + "という名前のBGMがありません");
            return;
        }

        if (vol != 0)
        {
            bgmAudioSource.volume = vol;
        }

        if (!bgmAudioSource.isPlaying)
        {
            if (!string.Empty.Equals(bgmName))
            {
                if(bgmName.Equals("null"))
                {
                    bgmAudioSource.clip = null;
                }
                else if (bgmName.Equals("stop"))
                {
                    //BGM停止
                }
                else
                {
                    bgmAudioSource.clip = audioClips[bgmName];
                }
            }
            else
            {
                bgmAudioSource.clip = null;
            }

            if(GameData.Instance.IsBGM)
            {
            bgmAudioSource.Play();
            }
        }
        else
        {
            // While the source is playing, an empty name or "null" clears the clip and silences
            // the source. "stop" stops it, and any other name switches tracks.
            if (bgmAudioSource.clip.name != bgmName)
            {
                if(string.Empty.Equals(bgmName))
                {
                    bgmAudioSource.clip = null;
                }
                else if(bgmName.Equals("null"))
                {
                    bgmAudioSource.clip = null;
                }
                else if (bgmName.Equals("stop"))
                {
                    //BGM停止
                    bgmAudioSource.Stop();
                    return;
                }
                else
                {
                    bgmAudioSource.clip = audioClips[bgmName];
                }

                if(GameData.Instance.IsBGM)
                {
                bgmAudioSource.Play();
                }
            }
        }
    }

    // BGMの再生を停止
    public void StopBGM()
    {
        bgmAudioSource.Stop();
    }

    // ランダムSEの再生
    public void PlayRandomSE(string seName, float vol)
    {
        randomAudioSource.volume = vol;

        if (!audioClips.ContainsKey(seName))
        {
            Debug.Log(seName + "という名前のSEがありません");
            return;
        }
        if(GameData.Instance.IsSE)
        {
        randomAudioSource.PlayOneShot(audioClips[seName]);
        }
    }

    // 部屋BGMフェードアウト
    public void FadeOut()
    {
        // StopAllCoroutines also cancels a running BGMFadeOut, because both fades share the volume
        // counter.
        StopAllCoroutines();
        volume = 100;
        StartCoroutine(Fadeout());
    }

    // 部屋BGM徐々に音小さく off 
    IEnumerator Fadeout()
    {
        while (volume > 0)
        {
            // The volume steps through 1.00, 0.99 and so on down to 0.01, one step per frame. That
            // takes 100 frames, about 1.7 seconds at 60 fps.
            roomAudioSource.volume = (float)volume / 100;
            yield return null;
            volume--;
        }

        // The room source stays at 0 until PlayRoomBGM is called with a nonzero volume.
        roomAudioSource.volume = 0;
    }

    public void BGMFadeOut()
    {
        // Resets the shared counter and cancels any room fade that is still running.
        StopAllCoroutines();
        volume = 100;        
        StartCoroutine(BGMFadeout());
    }
    
    IEnumerator BGMFadeout()
    {
        while (volume > 0)
        {
            bgmAudioSource.volume = (float)volume / 100;
            yield return null;
            volume--;
        }

        bgmAudioSource.volume = 0;
    }
}
