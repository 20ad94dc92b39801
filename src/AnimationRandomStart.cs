/*
 * On Awake, sets a random playback speed on the component's default clip and, if
 * m_RandomFrameStart is set, a random start time within that clip's length.
 */
using UnityEngine;

public class AnimationRandomStart : MonoBehaviour {

    public float m_MinSpeed = 1f;

    public float m_MaxSpeed = 1f;

    public bool m_RandomFrameStart = true;

	// Use this for initialization
	void Awake () {
        float startframe = Random.Range(0,GetComponent<Animation>().clip.length);
        // With both bounds at their default of 1, the speed is always 1.
        float randomspeed = Random.Range(m_MinSpeed, m_MaxSpeed);
        GetComponent<Animation>()[GetComponent<Animation>().clip.name].speed = randomspeed;

        //random start frame
        if (m_RandomFrameStart)
        {
            GetComponent<Animation>()[GetComponent<Animation>().clip.name].time = startframe;
        }
	}
}
