/*
 * A lazy generic singleton. The first Instance access finds the scene's T, runs InitIfNeeded on it
 * and caches it. Awake is sealed, so subclasses can't override it; a second instance only logs a
 * duplicate error and is not destroyed.
 */
using UnityEngine;


public class SingletonMonoBehaviour<T> : MonoBehaviourWithInit where T : MonoBehaviourWithInit
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            // Unity's overloaded == treats a destroyed instance as null, so the lookup runs again
            // after the cached object is destroyed.
            if(_instance == null)
            {
                _instance = (T)FindObjectOfType(typeof(T));

                if(_instance == null)
                {                 
                    Debug.LogError(typeof(T) + " is nothing");
                }
                else
                {
                    // 生成時初期化漏れ防止のためここでも呼ぶ
                    _instance.InitIfNeeded();
                }
             }

            return _instance;
        }
    }

    // 初期化漏れ防止の為使用しない
    protected sealed override void Awake()
    {
        if(this == Instance)
        {
            return;
        }
        Debug.LogError(typeof(T) + " is duplicated");
    }
}
