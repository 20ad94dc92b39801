// Stand-in for the ad SDK: it is switched on (onOff 0) and shows no ad; it only logs the request.
using UnityEngine;

public class GarleTraSDKManager : MonoBehaviour
{
    static GarleTraSDKManager s_Instance;
    public int onOff = 0;

    public static GarleTraSDKManager Instance
    {
        get
        {
            if (s_Instance == null) s_Instance = new GameObject("GarleTraSDKManager").AddComponent<GarleTraSDKManager>();
            return s_Instance;
        }
    }

    public void ShowNativeAd3() { Debug.Log("Ad SDK stand-in: native ad 3 not shown"); }
    public void ShowNativeAd8() { Debug.Log("Ad SDK stand-in: native ad 8 not shown"); }
}
