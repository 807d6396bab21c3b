/*
 * A base class whose Init runs at most once per object, through InitIfNeeded.
 * SingletonMonoBehaviour calls it on first Instance access.
 */
using UnityEngine;

/// <summary>
/// 初回に1度だけ初期化したいMonoBehaviour
/// </summary>
public class MonoBehaviourWithInit : MonoBehaviour
{
    // 初期化済みフラグ
    private bool _isInitialized;

    /// <summary>
    /// まだ初期化していない場合のみ初期化する
    /// </summary>
    public void InitIfNeeded()
    {
        if(_isInitialized)
        {
            return;
        }

        // The flag is set only after Init returns, so if Init throws, the next call runs it again.
        Init();
        _isInitialized = true;
    }

    /// <summary>
    /// オーバーライド推奨(どうしても必要ならオーバーライドでなくてもよい)
    /// </summary>
    protected virtual void Init()
    {

    }

    /// <summary>
    /// 1回だけ呼ばれるが定型句なのでオーバーライドしない事
    /// </summary>
    protected virtual void Awake()
    {

    }
}
