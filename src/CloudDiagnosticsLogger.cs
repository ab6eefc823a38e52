/*
 * Turns on exception capture for crash reports with a 10-line log buffer, and pressing P throws an
 * exception to test it.
 */
using UnityEngine;
using UnityEngine.CrashReportHandler;

public class CloudDiagnosticsLogger : MonoBehaviour
{
    void Start()
    {
        CrashReportHandler.enableCaptureExceptions = true;
        CrashReportHandler.logBufferSize = 10;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            // 模拟崩溃
            throw new System.Exception("Test Exceptionbbbbbbbbbbbbbbbbbbbbb");
        }
    }
}
