/*
 * Yes opens a mail draft through a mailto link whose body carries the stored user_id and an OS
 * label; No only closes. Both buttons destroy the prompt.
 */
using UnityEngine;
using System;


public class ReviewMailScript : MonoBehaviour {
	
	public void OnYes(){

		SoundManager.Instance.PlaySE(define.SoundOpenMenu,1.0f);


		string OSName = "Other";
		OSName = "Android";

		// The run of blank lines puts the ID block below the space where the user types.
		string body = "\n\n\n\n\n\n\n\n\n\n\n\n";
		body += "※下記はユーザー様の情報を確認する為に利用しております。\n";
		body += "絶対に変更しないで下さい。\n";
		body += "----\n";
		body += "ID:"+PlayerPrefs.GetString("user_id") + "\n";
		body += "UA:"+OSName +"\n";
		body += "----";
		string to = "support@mail.example";
		string subject = "プレイルームお問い合わせ";
		// Each part is URL-escaped so that newlines and non-ASCII text survive inside the mailto
		// link.
		string content = String.Format ("mailto:{0}?subject={1}&body={2}",WWW.EscapeURL(to),WWW.EscapeURL(subject),WWW.EscapeURL(body));
		Application.OpenURL(content);
		Destroy(this.gameObject);
	}
	
	public void OnNo(){
		SoundManager.Instance.PlaySE(define.SoundMenuCommon,1.0f);
		
		Destroy(this.gameObject);
	}
}
