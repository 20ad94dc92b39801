// Stand-in for the engine's SystemInfo: the device's memory and processor count, set by the host
// with Engine.SetDevice; a normal device until then and after each Engine.Reset.
namespace UnityEngine
{
    public static class SystemInfo
    {
        internal const int NormalMemory = 4096, NormalProcessors = 4;
        internal static int s_SystemMemorySize = NormalMemory, s_ProcessorCount = NormalProcessors;
        public static int systemMemorySize { get { return s_SystemMemorySize; } }
        public static int processorCount { get { return s_ProcessorCount; } }
    }
}
