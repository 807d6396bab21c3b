/*
 * Shakes a UI element's position and rotation around where it was when Shake was called, with the
 * strength shrinking each frame until it reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShakeScript : MonoBehaviour {
    /// <summary>
    /// The origin values are captured by Shake, so Shake must be called before the shake effect
    /// starts.
    /// </summary>
    private Vector3 originPosition;
    private Quaternion originRotation;
    public float shake_decay;
    public float shake_intensity;

    void Update()
    {
        // Nothing happens while intensity is zero or below, which is the resting state.
        if (shake_intensity > 0)
        {
            // Position moves up to intensity units in any direction from the saved origin.
            this.GetComponent<RectTransform>().position = originPosition + Random.insideUnitSphere * shake_intensity;
            // Each quaternion component is nudged by up to intensity×0.2, which is ±0.04 at the
            // start.
            this.GetComponent<RectTransform>().rotation = new Quaternion(
                originRotation.x + Random.Range(-shake_intensity, shake_intensity) * .2f,
                originRotation.y + Random.Range(-shake_intensity, shake_intensity) * .2f,
                originRotation.z + Random.Range(-shake_intensity, shake_intensity) * .2f,
                originRotation.w + Random.Range(-shake_intensity, shake_intensity) * .2f);
            // The decay is per frame, not per second. With Shake's values, 0.2 ÷ 0.002 gives about
            // 100 frames.
            shake_intensity -= shake_decay;
        }
    }

	public void Shake() {
		originPosition = this.GetComponent<RectTransform>().position;
		originRotation = this.GetComponent<RectTransform>().rotation;
		shake_intensity = 0.2f;
		shake_decay = 0.002f;
	}
}
