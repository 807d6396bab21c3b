/*
 * 拡張メソッド: sprite swap on a GameObject through SetAtlasSprite, and a Y-only rotation.
 */
using UnityEngine;

public static class ExtensionMethods
{
	// AtlasPack内のSpriteに変更
	public static bool SetSprite(this GameObject obj, string atlasName, string spriteName, bool isNativeSize = false)
	{
		return SetAtlasSprite.SetSprite(obj, atlasName, spriteName, isNativeSize);
	}

	// Y軸の角度だけ変更
	public static void SetEulerAnglesY(this Transform transform, float y)
	{
		Vector3 angles = transform.eulerAngles;
		transform.eulerAngles = new Vector3(angles.x, y, angles.z);
	}
}
