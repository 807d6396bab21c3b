/*
 * Plays a burst of 100 particles where the primary mouse button is released.
 */
using UnityEngine;

public class TapEffectManager : MonoBehaviour
{
    [SerializeField]private ParticleSystem tapEffect;
    [SerializeField]private Camera _camera;

    void Update()
    {
        if(Input.GetMouseButtonUp(0))
        {
            // The z value of this sum sets the depth. For a camera looking along +z it is 10, so
            // the burst appears 10 units in front of the camera.
            Vector3 position = _camera.ScreenToWorldPoint(Input.mousePosition + (_camera.transform.forward * 10)); 
            tapEffect.transform.position = position;
            // Simulate with restart set rewinds the system and clears old particles, so each tap
            // starts a fresh burst.
            tapEffect.Simulate(0, true, true);
            tapEffect.Play();
            tapEffect.Emit(100);
        }
    }   
}
