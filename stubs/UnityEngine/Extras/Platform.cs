// Stand-in for Unity's UnityEngine.CrashReportHandler (settings kept, nothing reported) and UnityEngine.Device.Screen.
namespace UnityEngine.CrashReportHandler
{
    public static class CrashReportHandler
    {
        public static bool enableCaptureExceptions { get; set; }
        public static uint logBufferSize { get; set; }
    }
}

namespace UnityEngine.Device
{
    public static class Screen
    {
    }
}
