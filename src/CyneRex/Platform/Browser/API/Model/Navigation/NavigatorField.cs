namespace CyneRex.Platform.Browser.API.Model.Navigation
{
    /// <summary>
    /// Список доступных полей в типе Navigator
    /// </summary>
    public enum NavigatorField
    {
        /// <summary>
        /// Numbering starts at 0 here. It is independent of AvaliableNavigatorFields, so the two
        /// enums cannot be cast into each other by value even where their names match.
        /// </summary>
        Accept,
        AcceptCharset,
        AcceptEncoding,
        AcceptLanguage,
        Referrer,

        /// <summary>
        /// Accept through Referrer name request headers rather than Navigator members, but they
        /// share this numbering. Inserting a value anywhere shifts everything after it.
        /// </summary>
        UserAgent,
        AppCodeName,
        AppName,
        AppVersion,
        Language,
        MimeTypes,
        Platform,
        OsCpu,
        Vendor,
        Product,
        Plugins,
        CookieEnabled,
        JavaEnabled,
        OnLine,
        Geolocation,
        VendorSub,
        ProductSub,
        BuildId,
        DoNotTrack,
        MozPower,
        TaintEnabled,
        Vibrate,
        AddIdleObserver,
        RemoveIdleObserver,
        RequestWakeLock,
        GetDeviceStorage,
        GetDeviceStorages,
        RegisterContentHandler,
        RegisterProtocolHandler,
        MozIsLocallyAvailable,
        Battery,
        MozSms,
        MozMobileMessage,
        MozGetUserMediaDevices,
        MozGetUserMedia,
        MozConnection,
        MozCameras,
        GetGamepads,
        AppMinorVersion,
        CpuClass,
        BrowserLanguage,
        UserLanguage,
        SystemLanguage,
        MaxTouchPoints,
        MsManipulationViewsEnabled,
        MsMaxTouchPoints,
        MsPointerEnabled,
        PointerEnabled,
        MsSaveBlob,
        MsSaveOrOpenBlob,

        ConfirmSiteSpecificTrackingException,
        ConfirmWebWideTrackingException,
        RemoveSiteSpecificTrackingException,
        RemoveWebWideTrackingException,
        StoreSiteSpecificTrackingException,
        StoreWebWideTrackingException,
        WebkitPersistentStorage,
        WebkitTemporaryStorage,

        GetStorageUpdates,
        WebkitGetGamepads,
        WebkitGetUserMedia,
        Webdriver,
        Languages,
        HardwareConcurrency,
        MozId,
        MozAlarms,
        MozContacts,
        MozPhoneNumberService,
        MozApps,
        MozTCPSocket,
        MozPay,
        GetBattery,
        SendBeacon,
        Permissions,
        ServiceWorker,
        RequestMediaKeySystemAccess,
        UnregisterProtocolHandler,
        UnregisterContentHandler,
        IsProtocolHandlerRegistered,
        IsContentHandlerRegistered,
        RequestMIDIAccess,
        MediaDevices,
        Credentials,
        Presentation,
        MsLaunchUri,
        Connection,
        GetUserMedia,

        /// <summary>
        /// Later additions sit in groups at the end, so the values declared before them keep their
        /// numbers.
        /// </summary>
        ActiveVRDisplays,
        ClipBoard,
        MediaCapabilities,
        Storage,


        DeviceMemory,
        Keyboard,
        Locks,
        MediaSession,
        Usb,
        UserActivation,
        Xr,

        /// <summary>
        /// New members go after GetVRDisplays to keep the stored or exchanged numeric values
        /// unchanged.
        /// </summary>
        Bluetooth,
        GetVRDisplays,
    }
}
