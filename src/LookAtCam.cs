/*
 * Each time the object is enabled, it copies the camera manager's rotation so it faces the same
 * way as the camera.
 */
using UnityEngine;

public class LookAtCam : MonoBehaviour 
{
    void OnEnable() 
    {
		transform.rotation = Singleton<CameraManager>.Instance.transform.rotation;
    }
}
