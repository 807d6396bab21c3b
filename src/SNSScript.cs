/*
 * Shares a fixed promotional message, chosen by system language, through the social posting
 * helper. Each post first plays a menu sound and logs the share with the analytics manager. For
 * Twitter, if native posting is not available, the result callback opens the web tweet page with
 * the same message.
 */
using UnityEngine;

public class SNSScript : MonoBehaviour
{
    /// <summary>
    /// msgTxt is kept as a field because OnResultTwitter reads it after the post call returns.
    /// </summary>
    string msgTxt;
	string urlTxt = "http://games.example/lostcat/store.php";

    public void OnTwitter(string type)
    {
        SoundManager.Instance.PlaySE(define.SoundMenuCommon);

		GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendShare("Twitter");
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			// The Twitter message adds hashtags after the link. The LINE message leaves them out.
			msgTxt = "【脱出ゲーム】知恵を絞って飼い主の元へ帰ろう！\n360度ビュー路地裏探索型脱出ゲーム「はぐれ猫、路地裏からの脱出」配信中！\n" + urlTxt + "\n#猫 #脱出ゲーム";
		} else {
			msgTxt = "【Escape Game】Solve the mystery and return to the owner!\nEscape game 'Lost cat story' distribution!\n" + urlTxt + "\n#escgame";
		}
        // Posts without an image and reports back through OnResultTwitter.
        SWorker.SocialWorker.PostTwitter(msgTxt, "", this.OnResultTwitter);
    }

    public void OnLine(string type)
    {
		GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendShare("Line");

        SoundManager.Instance.PlaySE(define.SoundMenuCommon);

		if (Application.systemLanguage == SystemLanguage.Japanese) {
			msgTxt = "【脱出ゲーム】知恵を絞って飼い主の元へ帰ろう！\n360度ビュー路地裏探索型脱出ゲーム「はぐれ猫、路地裏からの脱出」配信中！\n" + urlTxt;
		} else {
			msgTxt = "【Escape Game】Solve the mystery and return to the owner!\nEscape game 'Lost cat story' distribution!\n" + urlTxt;
		}

        // LINE posting passes no image and no callback, so it has no fallback.
        SWorker.SocialWorker.PostLine(msgTxt, null, null);
    }

    public void OnResultTwitter(SWorker.SocialWorkerResult res)
    {
        switch (res)
        {
            case SWorker.SocialWorkerResult.Success:
                break;
            case SWorker.SocialWorkerResult.NotAvailable:
                // The message is URL-escaped before it is added as the text parameter of the web
                // intent link.
                Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(msgTxt));
                break;
            case SWorker.SocialWorkerResult.Error:
                break;
        }
    }
}
