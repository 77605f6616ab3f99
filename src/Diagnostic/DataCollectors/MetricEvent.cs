/*
 * Event kinds with explicit values 0 to 17: editor and project actions, debugging, keep-alive, and
 * hardware, device, health and thread reports.
 */
namespace Diagnostic.DataCollectors
{
    public enum MetricEvent
    {
        /// <summary>
        /// Explicit values keep each name's number fixed even if members are reordered.
        /// </summary>
        CreateComponent = 0,
        AddActionFromMenu = 1,
        RecordAction = 2,
        OpenTool = 3,
        BrowserToolClick = 4,
        OpenBlock = 5,
        OpenProject = 6,
        DebugProject = 7,
        SelectActionOption = 8,
        OpenSettingsPage = 9,
        KeepAlive = 10,
        OpenTaskSettings = 11,
        StartDebugProject = 12,
        ExecuteAction = 13,
        HardwareInfo = 14,
        DeviceInfo = 15,
        HealthCheck = 16,
        ThreadInfo = 17
    }

}
