/*
 * Event kinds numbered 0 to 14; HardwareInfo is 0 here, and the other names shared with
 * MetricEvent sit one higher.
 */
namespace OpenMetrics.Metrics
{
    public enum MetricEventOtlp
    {
        HardwareInfo = 0,
        /// <summary>
        /// Because the numbers differ from MetricEvent, casting a value between the two enums
        /// changes its meaning.
        /// </summary>
        CreateComponent = 1,
        AddActionFromMenu = 2,
        RecordAction = 3,
        OpenTool = 4,
        BrowserToolClick = 5,
        OpenBlock = 6,
        OpenProject = 7,
        DebugProject = 8,
        SelectActionOption = 9,
        OpenSettingsPage = 10,
        KeepAlive = 11,
        OpenTaskSettings = 12,
        StartDebugProject = 13,
        ExecuteAction = 14
    }
}
