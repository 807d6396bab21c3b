using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class DebugDeleteGameObject : MonoBehaviour {
    [SerializeField]
    public string saveString;

    [ContextMenu("Delete child game object")]
    public void DeleteObject()
    {
        foreach (Transform childTransform in this.transform)
        {
            if(childTransform.gameObject.name.Equals(saveString))
            {
                continue;
            }

            Destroy(childTransform.gameObject);
        }
    }
    // Use this for initialization
    void Start () {
        DeleteObject();
    }	
}
