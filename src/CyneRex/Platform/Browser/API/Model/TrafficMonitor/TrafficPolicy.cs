namespace CyneRex.Platform.Browser.API.Model.TrafficMonitor
{
    /// <summary>
    /// Политика фильтрации трафика
    /// </summary>
    public enum TrafficPolicy
    {
        /// <summary>
        /// Прямая загрузка
        /// </summary>
        DirectLoad,

        /// <summary>
        /// Белые списки
        /// </summary>
        WhiteList,

        /// <summary>
        /// Черные списки
        /// </summary>
        BlockList
    }
}
