using UnityEngine;

public class QualityManager : Singleton<QualityManager>
{
    public bool IsLowEndDevice()
    {
        return false;
    }
}
