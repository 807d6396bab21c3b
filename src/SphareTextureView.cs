/*
 * Sets and changes the texture on a background mesh. Textures are loaded from Resources using the
 * current place key, a scene number and prefabNo. ChangeSceneTextureFade puts a new material in
 * slot 0 and the old one in slot 1, and Update then fades slot 1's alpha to zero.
 * StartInSphareFadeOut fades slot 0 the same way, and InitAlpha restores it to opaque white. The
 * slot-1 fade takes priority over the slot-0 fade while both flags are set.
 */
using UnityEngine;
using UnityEngine.UI;

// Materialの初期値を取得する為にオブジェクトに対してSphareTextureViewをアタッチすること

public class SphareTextureView : MonoBehaviour {

	/// <summary>
	/// Used as the texture file prefix, as in "&lt;prefabNo&gt;_&lt;scene&gt;".
	/// </summary>
	[SerializeField]
	private string prefabNo = null;						// プレファブネーム

	/// <summary>
	/// Shader for the new front material created in ChangeSceneTextureFade.
	/// </summary>
	[SerializeField]
	private Shader materialShader = null;

	private bool isAlpha = false;

	private bool isInSphareAlpha = false;

	/// <summary>
	/// Lerp factor per second. At 60 fps each frame moves alpha about a sixth of the way to zero.
	/// </summary>
	private float fadeSpeed=10;

	void Update() {
		// ここにアルファを入れるよ
		if (this.isAlpha) {
			// マテリアル（シーン別）を取ってくる
			Material[] materials = this.GetComponent<Renderer> ().materials;
			Color color_2 = materials[1].color;
			// Alpha is rounded to two places, so the fade ends once alpha falls below about 0.005.
			// For example, 0.004 becomes 0.4 after scaling and rounds to 0.
			float alpha_2 = FloatFormat (color_2.a, 2);
			// When the fade finishes the flag is cleared, which lets the slot-0 fade run on later
			// frames.
			if (alpha_2 == 0.00f) {
				Debug.Log ("END");
				this.isAlpha = false;
				return;
			}
			color_2.a = 0;
			materials [1].color = Color.Lerp (materials [1].color, color_2, fadeSpeed * Time.deltaTime);
		} else if (this.isInSphareAlpha) {
			Material[] materials = this.GetComponent<Renderer> ().materials;
			Color color_2 = materials[0].color;
			float alpha_2 = FloatFormat (color_2.a, 2);
			if (alpha_2 == 0.00f) {
				this.isInSphareAlpha = false;
				return;
			}
			color_2.a = 0;
			materials [0].color = Color.Lerp (materials [0].color, color_2, fadeSpeed * Time.deltaTime);
		}

	}

	// シーンテクスチャを設定する
	public void SetSceneTexture() {

		// シーンナンバーのチェック
		int sceneNo = 0;
		// The scene number comes from GameData as a string. A value that is not a number stops the
		// method with an error log.
		if (!int.TryParse (GameData.Instance.GetSceneSpriteNo (), out sceneNo)) {
			Debug.LogError ("背景テクスチャのシーンナンバーがおかしい");
			return;
		}

		// テクスチャをシーンナンバーから下げて探す
		for (int i = sceneNo; 0 < i; i--) {
			// テクスチャの出力パス
			string textureStr = "Background/" + GameData.Instance.GetNowPlaceKey () + "/" + i + "/" + prefabNo + "_" + i;
			// テクスチャの存在チェック
			if (null != Resources.Load (textureStr)) {
				// テクスチャの読み出し
				Texture texture = Resources.Load (textureStr) as Texture;
				// テクスチャの設定
				this.GetComponent<Renderer> ().material.mainTexture = texture;
				// The highest-numbered texture found wins. For scene 3, the method tries folders
				// 3, then 2, then 1, and a scene number of 0 or less loads nothing.
				return;
			}
		}

	}
		
	// シーンテクスチャを即時に切り替える
	public void ChangeSceneTextureImmediate(int sceneNo) {

		// テクスチャの出力パス
		string textureStr = "Background/" + GameData.Instance.GetNowPlaceKey () + "/" + sceneNo + "/" + prefabNo + "_" + sceneNo;
		// テクスチャの存在チェック
		if (null != Resources.Load (textureStr)) {
			// テクスチャの読み出し
			Texture texture = Resources.Load (textureStr) as Texture;
			// テクスチャの設定
			this.GetComponent<Renderer> ().material.mainTexture = texture;
			// Unlike SetSceneTexture, this tries only the exact scene number and does not fall
			// back to lower numbers.
			return;
		}
	}

	// シーンテクスチャをフェードをして切り替える 
	public bool ChangeSceneTextureFade(int sceneNo){
		Debug.Log ("ChangeSceneTextureFade");
		// テクスチャの出力パス
		string textureStr = "Background/" + GameData.Instance.GetNowPlaceKey () + "/" + sceneNo + "/" + prefabNo + "_" + sceneNo;
		// テクスチャの存在チェック
		if (null != Resources.Load (textureStr)) {		
			// ここにアルファを入れるよ
			// マテリアル（シーン別）を取ってくる
			Material[] materials = this.GetComponent<Renderer> ().materials;
			// Returns false when slot 0 already shows this scene's texture, so no fade starts.
			if (materials [0].mainTexture.name.Equals (prefabNo + "_" + sceneNo)) {
				return false;
			}

			Material[] newMaterial = new Material[2];
			Material oldmat = materials[0];	
			newMaterial[1] = oldmat;
			// The new texture goes in front (slot 0), and the old material moves to slot 1 to be
			// faded out.
			newMaterial [0] = new Material (this.materialShader);

			//現シーンのマテリアルも変化しないので、こちらもleapでフェードアウトする。
			newMaterial [0].color = oldmat.color ;
			newMaterial [0].mainTexture = Resources.Load (textureStr) as Texture;

			this.GetComponent<Renderer> ().materials = newMaterial;
			isAlpha = true;
		}
		// Returns true whether or not a texture was found for the scene.
		return true;

	}

	// 小数点以下n桁に丸める
	private float FloatFormat(float number, int n){
		// Scales by 10^n, rounds and scales back. For example, 0.456 with n=2 gives 45.6, then 46,
		// then 0.46.
		double pow = System.Math.Pow (10, n);
		return (float)(System.Math.Round (number * pow) / pow);
	}

	public void StartInSphareFadeOut(){
		this.isInSphareAlpha = true;
	}

	// Alpha値を初期化
	public void InitAlpha(){
		Material[] materials = this.GetComponent<Renderer> ().materials;
		materials [0].color = new Color (1f, 1f, 1f, 1f);
	}
}
