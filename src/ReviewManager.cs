/*
 * Opens the Android store page of the app whose package ID is set in the Inspector.
 */
using UnityEngine;

public class ReviewManager : SingletonMonoBehaviour<ReviewManager>
{
    #region UnityInspectorProperty

    [SerializeField, Header("-----各OSのID-----")]
    private int _iosID;
    [SerializeField]
    private string _androidID = string.Empty;

    #endregion

    #region Public

    public bool CanReviewInApp
    {
        get
        {
            return _canReviewInApp;
        }
    }

    #endregion

    #region Private & Protected

    private bool _canReviewInApp;

    /// <summary>
    /// 開始
    /// </summary>
    protected override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// レビュー画面を表示させる
    /// </summary>
    public void RequestReview()
    {
        Application.OpenURL("market://details?id=" + _androidID);
    }

    #endregion
}
