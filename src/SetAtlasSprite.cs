/*
 * A static helper that swaps a UI Image's sprite for a sprite with a given name, loaded from a
 * sprite sheet under Resources/Sprites. It returns false when the sprite is missing and can also
 * resize the RectTransform to the sprite's native size.
 */
using UnityEngine;

public class SetAtlasSprite
{

    /// <summary>
    /// AtlasPack内のSpriteに変更
    /// </summary>
    /// <param name="obj">Spriteを変更するGameObject</param>
    /// <param name="atlasName">AtlasPack名</param>
    /// <param name="spriteName">変更する画像</param>
    public static bool SetSprite(GameObject obj, string atlasName, string spriteName, bool isNativeSize=false)
    {
        if(null == Resources.LoadAll<Sprite>("Sprites/"+atlasName))
        {
            Debug.LogError("Atlas nothig:"+ atlasName);
            return false;
        }
        Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/"+atlasName);

        // Finds the first sprite whose name matches exactly, or null if there is none.
        Sprite data = System.Array.Find<Sprite>(sprites, (sprite) => sprite.name.Equals(spriteName));

        if(null == data)
        {
            // A miss in an atlas whose name contains ItemAtlas1 or OPAtlas_1 returns false without
            // logging.
            if(!atlasName.Contains("ItemAtlas1") && !atlasName.Contains("OPAtlas_1"))
            {
                Debug.LogError("Sprite nothig:" + spriteName + " Atlas:"+ atlasName);
            }
            return false;
        }

        if(isNativeSize)
        {
            // Native size copies the sprite rect in pixels; for example, a 128×64 sprite sets
            // sizeDelta to (128, 64).
            obj.GetComponent<RectTransform>().sizeDelta = new Vector2(data.rect.width, data.rect.height);
            obj.GetComponent<UnityEngine.UI.Image>().sprite = data;
        }

        obj.GetComponent<UnityEngine.UI.Image>().sprite = System.Array.Find<Sprite>(sprites, (sprite) => sprite.name.Equals(spriteName));
        return true;
    }
}
