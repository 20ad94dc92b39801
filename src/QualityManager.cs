using UnityEngine;

public class QualityManager : Singleton<QualityManager>
{
    private const int LOW_END_MEMORY_MB = 1024;
    private const int LOW_END_PROCESSOR_COUNT = 1;

    /// <summary>
    /// A device with under 1024 MB of memory or a single processor is low-end.
    /// </summary>
    public bool IsLowEndDevice()
    {
        return SystemInfo.systemMemorySize < LOW_END_MEMORY_MB || SystemInfo.processorCount <= LOW_END_PROCESSOR_COUNT;
    }
}
