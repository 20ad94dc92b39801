/*
 * Copies the camera's rotation onto each listed object, or onto this object when the list is
 * empty. It does not aim the objects at the camera's position.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour {

    public Camera m_Camera;

    public GameObject[] m_GameObjects;

    //make the objects face the camera
    public void LookAtCamera()
    {
        if (m_GameObjects.Length > 0)
        {
            foreach (GameObject g in m_GameObjects)
            {
                g.transform.rotation = m_Camera.transform.rotation;
            }
        }
        else
        {
            transform.rotation = m_Camera.transform.rotation;
        }
    }
}
