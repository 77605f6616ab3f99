namespace CyneRex.Platform.Browser.API.Model.WebRTC
{
    /// <summary>
    /// Режим работы WebRTC
    /// </summary>
    public enum WebRTCMode
    {
        /// <summary>
        /// Отключен
        /// </summary>
        Disable,

        /// <summary>
        /// Подменяет публичные и локальные IP-адреса на IP-Адреса прокси-сервера
        /// </summary>
        Enable,

        /// <summary>
        /// Эмулирует WebRTC в контексте текущего устройства
        /// </summary>
        Emulate,
    }

    /// <summary>
    /// Тип устройства
    /// </summary>
    public enum WebRtcDeviceKind
    {
        /// <summary>
        /// Video is 0 and is the default value. AudioOutput is kept apart from Audio, so outputs
        /// are counted separately from inputs.
        /// </summary>
        Video,
        Audio,
        AudioOutput
    }
}
