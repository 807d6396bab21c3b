/*
 * 実績管理: signs in to the platform's service and reports achievements by their no.
 */
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
	// サインイン
	public void Init()
	{
		Social.localUser.Authenticate(success => {
			Debug.Log("Authenticate:" + success);
		});
	}

	// 実績解除
	public void UnLockAchievement(string no)
	{
		if (!GameData.Instance.GetAchievementDic().ContainsKey(no))
		{
			Debug.LogError("実績ない:" + no);
			return;
		}
		Social.ReportProgress(no, 100.0, success => {
			Debug.Log("ReportProgress:" + no + " " + success);
		});
	}

	// 実績一覧表示
	public void ShowAchievements()
	{
		Social.ShowAchievementsUI();
	}
}
