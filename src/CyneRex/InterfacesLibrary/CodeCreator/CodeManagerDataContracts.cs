using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CyneRex.InterfacesLibrary.Enums.Table;
using CyneRex.InterfacesLibrary.ProjectModel;
using CyneRex.InterfacesLibrary.ProjectModel.Enums;

namespace CyneRex.InterfacesLibrary.CodeCreator
{
    /// <summary>
    /// Сериализуемая ошибка.
    /// </summary>
    [DataContract]
    public class CodeRunnerFault
    {
        /// <summary>Человекочитаемое сообщение.</summary>
        [DataMember]
        public string Message { get; set; }

        /// <summary>Имя типа исключения.</summary>
        [DataMember]
        public string ExceptionType { get; set; }

        /// <summary>Дополнительная диагностика.</summary>
        [DataMember]
        public string Details { get; set; }
    }

    /// <summary>
    /// DTO cookie.
    /// </summary>
    [DataContract]
    public class CookieInfo : ICookieItem
    {
        [DataMember]
        public string Host { get; set; }
        [DataMember]
        public string Path { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Value { get; set; }
        [DataMember]
        public DateTime Expiry { get; set; }
        [DataMember]
        public bool IsDomain { get; set; }
        [DataMember]
        public bool IsSecure { get; set; }
        [DataMember]
        public bool IsHttpOnly { get; set; }
        [DataMember]
        public bool IsSession { get; set; }
        [DataMember]
        public string NormalizedHost { get; set; }
        /// <summary>
        /// SameSite cookie.
        /// </summary>
        [DataMember]
        public string SameSite { get; set; }
        /// <summary>Приоритет cookie.</summary>
        [DataMember]
        public string Priority { get; set; }

        /// <summary>Снимок с ICookieItem.</summary>
        public static CookieInfo From(ICookieItem item)
        {
            // A null source gives a null snapshot, not an empty cookie.
            if (item == null)
            {
                return null;
            }

            // This copies field by field. A property later added to ICookieItem is not carried
            // over unless it is listed here too.
            return new CookieInfo
            {
                Host = item.Host, Path = item.Path, Name = item.Name, Value = item.Value,
                Expiry = item.Expiry, IsDomain = item.IsDomain, IsSecure = item.IsSecure,
                IsHttpOnly = item.IsHttpOnly, IsSession = item.IsSession, NormalizedHost = item.NormalizedHost,
                SameSite = item.SameSite, Priority = item.Priority
            };
        }
    }

    /// <summary>
    /// DTO глобальной переменной (Namespace + Name + Value + Comment).
    /// </summary>
    [DataContract]
    public class GlobalVariableInfo
    {
        [DataMember]
        public string Namespace { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Value { get; set; }
        [DataMember]
        public string Comment { get; set; }
    }

    /// <summary>DTO изменений глобальной переменной.</summary>
    [DataContract]
    public class GlobalVariableChanges
    {
        /// <summary>
        /// An Optional left unset means the field is not changed. One set to null means the field
        /// is set to null.
        /// </summary>
        [DataMember]
        public Optional<string> Name { get; set; }
        [DataMember]
        public Optional<string> Namespace { get; set; }
        [DataMember]
        public Optional<string> Comment { get; set; }
    }

    /// <summary>
    /// Ответ Jx-навигации: лист или контейнер.
    /// </summary>
    [DataContract]
    public class JxNode
    {
        [DataMember]
        public bool IsContainer { get; set; }
        /// <summary>
        /// This holds a leaf or a container, depending on IsContainer. Because it is typed as
        /// object, the serializer must know the actual runtime type for it to cross the process
        /// boundary.
        /// </summary>
        [DataMember]
        public object Value { get; set; }
    }

    /// <summary>
    /// Листовое значение Jx-навигации: примитив в Primitive, документ — в DocumentText/NodePath.
    /// </summary>
    [DataContract]
    public class JxValue
    {
        /// <summary>
        /// For a primitive leaf this is filled. A document leaf uses DocumentText and NodePath
        /// instead.
        /// </summary>
        [DataMember]
        public object Primitive { get; set; }
        [DataMember]
        public string DocumentText { get; set; }
        [DataMember]
        public string NodePath { get; set; }
    }

    /// <summary>
    /// Индекс набора: число или имя.
    /// </summary>
    [DataContract]
    public class JxIndex
    {
        /// <summary>
        /// Only one of Number and Name is meant to identify the member. A null Number means the
        /// index is by Name.
        /// </summary>
        [DataMember]
        public int? Number { get; set; }
        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// Член набора.
    /// </summary>
    [DataContract]
    public class JxMember
    {
        /// <summary>Имя члена.</summary>
        [DataMember]
        public string Name { get; set; }
        /// <summary>Значение.</summary>
        [DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// Сведения о последней ошибке.
    /// </summary>
    [DataContract]
    public class LastErrorInfo
    {
        [DataMember]
        public string ActionId { get; set; }
        [DataMember]
        public string ActionGroupId { get; set; }
        [DataMember]
        public string ActionComment { get; set; }
        [DataMember]
        public string ProjectName { get; set; }
        /// <summary>
        /// The exception comes as JSON text rather than a CodeRunnerFault, so the receiver parses
        /// it itself.
        /// </summary>
        [DataMember]
        public string ExceptionJson { get; set; }
    }

    /// <summary>
    /// Маппинг переменных: пара Source → Target.
    /// </summary>
    [DataContract]
    public class VariableMapping
    {
        /// <summary>Имя переменной в текущем проекте.</summary>
        [DataMember]
        public string Source { get; set; }
        /// <summary>Имя переменной в запускаемом проекте.</summary>
        [DataMember]
        public string Target { get; set; }
    }

    /// <summary>
    /// DTO списка/очереди.
    /// </summary>
    [DataContract]
    public class ListInfo
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int Count { get; set; }
        [DataMember]
        public bool IsReadOnly { get; set; }
    }

    /// <summary>
    /// DTO настроек лога.
    /// </summary>
    [DataContract]
    public class LogOptionsInfo : ModelSnapshot
    {
        /// <summary>
        /// As a ModelSnapshot, a read of these options can report per-field failures through
        /// FieldErrors without failing the whole call.
        /// </summary>
        [DataMember]
        public string LogFile { get; set; }
        [DataMember]
        public bool SplitLogByThread { get; set; }
    }

    /// <summary>Изменения настроек лога.</summary>
    [DataContract]
    public class LogOptionsChanges
    {
        /// <summary>
        /// An unset Optional keeps the current log setting. Setting SplitLogByThread needs IsSet
        /// true, because default(Optional&lt;bool&gt;) is unset, not false.
        /// </summary>
        [DataMember]
        public Optional<string> LogFile { get; set; }
        [DataMember]
        public Optional<bool> SplitLogByThread { get; set; }
    }

    /// <summary>
    /// Базовый класс сериализуемых моделей с картой <see cref="CodeRunnerFault"/> по имени поля.
    /// </summary>
    [DataContract]
    public abstract class ModelSnapshot
    {
        /// <summary>
        /// Карта ошибок по имени поля: null = ошибок нет.
        /// </summary>
        [DataMember]
        public Dictionary<string, CodeRunnerFault> FieldErrors { get; set; }
        /// <summary>Ошибка для поля или null.</summary>
        public CodeRunnerFault ErrorOf(string field)
        {
            // A null field name returns null rather than throwing. Dictionary lookups reject null
            // keys.
            if (FieldErrors == null || field == null)
            {
                return null;
            }
            CodeRunnerFault fault;
            // Absent and null mean the same thing to callers. A field stored with a null fault
            // also reads back as null.
            return FieldErrors.TryGetValue(field, out fault) ? fault : null;
        }
        /// <summary>Лениво создаёт <see cref="FieldErrors"/> и записывает ошибку для поля.</summary>
        public void AddError(string field, CodeRunnerFault fault)
        {
            // The map is created only when the first error is added, so a snapshot without errors
            // serializes FieldErrors as null.
            if (FieldErrors == null)
            {
                FieldErrors = new Dictionary<string, CodeRunnerFault>();
            }
            // This is an indexer write, so a second error for the same field replaces the first. A
            // null field throws, because Dictionary keys cannot be null.
            FieldErrors[field] = fault;
        }
    }

    /// <summary>
    /// DTO полей профиля.
    /// </summary>
    [DataContract]
    public class ProfileInfo : ModelSnapshot
    {
        // --- базовая идентификация ---
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Surname { get; set; }
        /// <summary>
        /// ProfileSex is an enum in the data contract. A value unknown to the other side's enum
        /// fails deserialization.
        /// </summary>
        [DataMember]
        public ProfileSex Sex { get; set; }
        [DataMember]
        public int Age { get; set; }
        [DataMember]
        public int BornDay { get; set; }
        [DataMember]
        public int BornMonth { get; set; }
        [DataMember]
        public int BornYear { get; set; }

        // --- география/контакты ---
        [DataMember]
        public string Country { get; set; }
        [DataMember]
        public string CurrentRegion { get; set; }
        [DataMember]
        public string Town { get; set; }
        [DataMember]
        public string Phone { get; set; }
        [DataMember]
        public string ZipCode { get; set; }
        [DataMember]
        public string Language { get; set; }

        // --- аккаунт ---
        [DataMember]
        public string Login { get; set; }
        [DataMember]
        public string NickName { get; set; }
        [DataMember]
        public string Password { get; set; }
        [DataMember]
        public string Email { get; set; }
        [DataMember]
        public string EmailPassword { get; set; }
        [DataMember]
        public string SecretQuestionAnswer1 { get; set; }
        [DataMember]
        public string SecretQuestionAnswer2 { get; set; }
        [DataMember]
        public string Interest { get; set; }

        // --- HTTP-заголовки/AcceptX ---
        [DataMember]
        public string AcceptCharset { get; set; }
        [DataMember]
        public string AcceptEncoding { get; set; }
        [DataMember]
        public string AcceptLanguage { get; set; }
        [DataMember]
        public string UserAgent { get; set; }
        [DataMember]
        public string HTTPAccept { get; set; }

        // --- navigator.* (UserAgent) ---
        [DataMember]
        public string UserAgentAppCodeName { get; set; }
        [DataMember]
        public string UserAgentAppName { get; set; }
        [DataMember]
        public string UserAgentAppVersion { get; set; }
        [DataMember]
        public string UserAgentBrowserLanguage { get; set; }
        [DataMember]
        public string UserAgentCpuClass { get; set; }
        [DataMember]
        public string UserAgentLanguage { get; set; }
        [DataMember]
        public string UserAgentOsCpu { get; set; }
        [DataMember]
        public string UserAgentPlatform { get; set; }
        [DataMember]
        public string UserAgentProduct { get; set; }
        [DataMember]
        public string UserAgentProductSub { get; set; }

        // --- размеры окна/экрана ---
        [DataMember]
        public int AvailScreenHeight { get; set; }
        [DataMember]
        public int AvailScreenWidth { get; set; }
        [DataMember]
        public int OuterHeightShift { get; set; }
        [DataMember]
        public int OuterWidthShift { get; set; }
        [DataMember]
        public int OuterHeight { get; set; }
        [DataMember]
        public int OuterWidth { get; set; }
        [DataMember]
        public int ScreenLeft { get; set; }
        [DataMember]
        public int ScreenTop { get; set; }
        [DataMember]
        public int ScreenSizeHeight { get; set; }
        [DataMember]
        public int ScreenSizeWidth { get; set; }

        // --- мобильные/железо ---
        [DataMember]
        public string AndroidID { get; set; }
        [DataMember]
        public string IMEI { get; set; }
        [DataMember]
        public string IMSI { get; set; }
        [DataMember]
        public string SimSerial { get; set; }
        [DataMember]
        public string PhoneNumber { get; set; }
        [DataMember]
        public string OperatorCountry { get; set; }
        [DataMember]
        public string OperatorCode { get; set; }
        [DataMember]
        public string OperatorName { get; set; }
        [DataMember]
        public string PhoneManufacturer { get; set; }
        [DataMember]
        public string PhoneModel { get; set; }
        [DataMember]
        public string PhoneBoard { get; set; }
        [DataMember]
        public string PhoneBrand { get; set; }
        [DataMember]
        public string PhoneHardware { get; set; }
        [DataMember]
        public string PhoneFingerprint { get; set; }
        [DataMember]
        public string PhoneSerial { get; set; }
        [DataMember]
        public string BluetoothName { get; set; }
        [DataMember]
        public string BluetoothMAC { get; set; }
        [DataMember]
        public string DrmID { get; set; }
        [DataMember]
        public string GsfID { get; set; }
        [DataMember]
        public string WiFiName { get; set; }
        [DataMember]
        public string WiFiBSSID { get; set; }
        [DataMember]
        public string WiFiMAC { get; set; }
        [DataMember]
        public int DisplayWidth { get; set; }
        [DataMember]
        public int DisplayHeight { get; set; }
        [DataMember]
        public int DisplayDensity { get; set; }
        [DataMember]
        public int CpuCount { get; set; }
        [DataMember]
        public int RAM { get; set; }

        // --- геопозиция/WebGL ---
        [DataMember]
        public float GeoLatitude { get; set; }
        [DataMember]
        public float GeoLongitude { get; set; }
        [DataMember]
        public string GpuVendor { get; set; }
        [DataMember]
        public string GpuRenderer { get; set; }
    }

    /// <summary>
    /// DTO изменений профиля: Optional без значения = поле не менять.
    /// </summary>
    [DataContract]
    public class ProfileChanges
    {
        // --- базовая идентификация ---
        [DataMember]
        public Optional<string> Name { get; set; }
        [DataMember]
        public Optional<string> Surname { get; set; }
        /// <summary>
        /// For value types, only IsSet tells "not changed" apart from the default value. An unset
        /// Optional&lt;int&gt; carries Value 0 but must not write 0.
        /// </summary>
        [DataMember]
        public Optional<ProfileSex> Sex { get; set; }
        [DataMember]
        public Optional<int> Age { get; set; }
        [DataMember]
        public Optional<int> BornDay { get; set; }
        [DataMember]
        public Optional<int> BornMonth { get; set; }
        [DataMember]
        public Optional<int> BornYear { get; set; }

        // --- география/контакты ---
        [DataMember]
        public Optional<string> Country { get; set; }
        [DataMember]
        public Optional<string> CurrentRegion { get; set; }
        [DataMember]
        public Optional<string> Town { get; set; }
        [DataMember]
        public Optional<string> Phone { get; set; }
        [DataMember]
        public Optional<string> ZipCode { get; set; }
        [DataMember]
        public Optional<string> Language { get; set; }

        // --- аккаунт ---
        [DataMember]
        public Optional<string> Login { get; set; }
        [DataMember]
        public Optional<string> NickName { get; set; }
        [DataMember]
        public Optional<string> Password { get; set; }
        [DataMember]
        public Optional<string> Email { get; set; }
        [DataMember]
        public Optional<string> EmailPassword { get; set; }
        [DataMember]
        public Optional<string> SecretQuestionAnswer1 { get; set; }
        [DataMember]
        public Optional<string> SecretQuestionAnswer2 { get; set; }
        [DataMember]
        public Optional<string> Interest { get; set; }

        // --- HTTP-заголовки/AcceptX ---
        [DataMember]
        public Optional<string> AcceptCharset { get; set; }
        [DataMember]
        public Optional<string> AcceptEncoding { get; set; }
        [DataMember]
        public Optional<string> AcceptLanguage { get; set; }
        [DataMember]
        public Optional<string> UserAgent { get; set; }
        [DataMember]
        public Optional<string> HTTPAccept { get; set; }

        // --- navigator.* (UserAgent) ---
        [DataMember]
        public Optional<string> UserAgentAppCodeName { get; set; }
        [DataMember]
        public Optional<string> UserAgentAppName { get; set; }
        [DataMember]
        public Optional<string> UserAgentAppVersion { get; set; }
        [DataMember]
        public Optional<string> UserAgentBrowserLanguage { get; set; }
        [DataMember]
        public Optional<string> UserAgentCpuClass { get; set; }
        [DataMember]
        public Optional<string> UserAgentLanguage { get; set; }
        [DataMember]
        public Optional<string> UserAgentOsCpu { get; set; }
        [DataMember]
        public Optional<string> UserAgentPlatform { get; set; }
        [DataMember]
        public Optional<string> UserAgentProduct { get; set; }
        [DataMember]
        public Optional<string> UserAgentProductSub { get; set; }

        // --- размеры окна/экрана ---
        [DataMember]
        public Optional<int> AvailScreenHeight { get; set; }
        [DataMember]
        public Optional<int> AvailScreenWidth { get; set; }
        [DataMember]
        public Optional<int> OuterHeightShift { get; set; }
        [DataMember]
        public Optional<int> OuterWidthShift { get; set; }
        [DataMember]
        public Optional<int> ScreenLeft { get; set; }
        [DataMember]
        public Optional<int> ScreenTop { get; set; }
        [DataMember]
        public Optional<int> ScreenSizeHeight { get; set; }
        [DataMember]
        public Optional<int> ScreenSizeWidth { get; set; }

        // --- мобильные/железо/WebGL ---
        [DataMember]
        public Optional<string> AndroidID { get; set; }
        [DataMember]
        public Optional<string> IMEI { get; set; }
        [DataMember]
        public Optional<string> IMSI { get; set; }
        [DataMember]
        public Optional<string> SimSerial { get; set; }
        [DataMember]
        public Optional<string> PhoneNumber { get; set; }
        [DataMember]
        public Optional<string> OperatorCountry { get; set; }
        [DataMember]
        public Optional<string> OperatorCode { get; set; }
        [DataMember]
        public Optional<string> OperatorName { get; set; }
        [DataMember]
        public Optional<string> PhoneManufacturer { get; set; }
        [DataMember]
        public Optional<string> PhoneModel { get; set; }
        [DataMember]
        public Optional<string> PhoneBoard { get; set; }
        [DataMember]
        public Optional<string> PhoneBrand { get; set; }
        [DataMember]
        public Optional<string> PhoneHardware { get; set; }
        [DataMember]
        public Optional<string> PhoneFingerprint { get; set; }
        [DataMember]
        public Optional<string> PhoneSerial { get; set; }
        [DataMember]
        public Optional<string> BluetoothName { get; set; }
        [DataMember]
        public Optional<string> BluetoothMAC { get; set; }
        [DataMember]
        public Optional<string> DrmID { get; set; }
        [DataMember]
        public Optional<string> GsfID { get; set; }
        [DataMember]
        public Optional<string> WiFiName { get; set; }
        [DataMember]
        public Optional<string> WiFiBSSID { get; set; }
        [DataMember]
        public Optional<string> WiFiMAC { get; set; }
        [DataMember]
        public Optional<int> DisplayWidth { get; set; }
        [DataMember]
        public Optional<int> DisplayHeight { get; set; }
        [DataMember]
        public Optional<int> DisplayDensity { get; set; }
        [DataMember]
        public Optional<int> CpuCount { get; set; }
        [DataMember]
        public Optional<int> RAM { get; set; }
        /// <summary>
        /// As in ProfileInfo, the changes use float, so the precision is the same as in the
        /// snapshot.
        /// </summary>
        [DataMember]
        public Optional<float> GeoLatitude { get; set; }
        [DataMember]
        public Optional<float> GeoLongitude { get; set; }
        [DataMember]
        public Optional<string> GpuVendor { get; set; }
        [DataMember]
        public Optional<string> GpuRenderer { get; set; }
    }

    /// <summary>
    /// Необязательное значение: IsSet показывает, задано ли поле, Value — его значение.
    /// </summary>
    [DataContract]
    public struct Optional<T>
    {
        /// <param name="value">Значение.</param>
        public Optional(T value)
        {
            // Any value passed here counts as set, null included. The only way to get an unset
            // Optional is default(Optional<T>).
            IsSet = true;
            Value = value;
        }

        /// <summary>
        /// Both members are serialized, so an unset Optional still crosses the wire, with IsSet
        /// false and Value at its default.
        /// </summary>
        [DataMember]
        public bool IsSet { get; set; }
        [DataMember]
        public T Value { get; set; }

        /// <summary>Неявное приведение T → Optional&lt;T&gt; (IsSet = true).</summary>
        public static implicit operator Optional<T>(T value)
        {
            // Because of this conversion, "changes.Name = null" marks Name as set to null. To
            // leave a field unchanged, leave the property at its default.
            return new Optional<T>(value);
        }
    }

    /// <summary>
    /// Опции сохранения профиля.
    /// </summary>
    [DataContract]
    public class ProfileSaveOptions
    {
        /// <summary>
        /// Путь для сохранения профиля.
        /// </summary>
        [DataMember]
        public string Path { get; set; }

        /// <summary>
        /// Сохранять прокси.
        /// </summary>
        [DataMember]
        public bool SaveProxy { get; set; }

        /// <summary>
        /// Сохранять плагины браузера.
        /// </summary>
        [DataMember]
        public bool SavePlugins { get; set; }

        /// <summary>
        /// Сохранять LocalStorage.
        /// </summary>
        [DataMember]
        public bool SaveLocalStorage { get; set; }

        /// <summary>
        /// Сохранять часовой пояс.
        /// </summary>
        [DataMember]
        public bool SaveTimezone { get; set; }

        /// <summary>
        /// Сохранять геопозицию.
        /// </summary>
        [DataMember]
        public bool SaveGeoposition { get; set; }

        /// <summary>
        /// Сохранять SuperCookie.
        /// </summary>
        [DataMember]
        public bool SaveSuperCookie { get; set; }

        /// <summary>
        /// Сохранять шрифты.
        /// </summary>
        [DataMember]
        public bool SaveFonts { get; set; }

        /// <summary>
        /// Сохранять WebRTC-настройки.
        /// </summary>
        [DataMember]
        public bool SaveWebRtc { get; set; }

        /// <summary>
        /// Сохранять IndexedDB.
        /// </summary>
        [DataMember]
        public bool SaveIndexedDb { get; set; }

        /// <summary>
        /// Имена переменных для сохранения в профиль.
        /// </summary>
        [DataMember]
        public string[] SaveVariables { get; set; }
    }

    /// <summary>
    /// DTO таблицы.
    /// </summary>
    [DataContract]
    public class TableInfo : ModelSnapshot
    {
        /// <summary>
        /// Имя таблицы.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Количество строк.
        /// </summary>
        [DataMember]
        public int RowCount { get; set; }

        /// <summary>
        /// Имеет заголовок или нет.
        /// </summary>
        [DataMember]
        public bool ContainsHeaderLine { get; set; }

        /// <summary>
        /// Разделитель строк.
        /// </summary>
        [DataMember]
        public string RowSeparator { get; set; }

        /// <summary>
        /// Разделитель колонок.
        /// </summary>
        [DataMember]
        public string ColSeparator { get; set; }

        /// <summary>
        /// CSV-разделитель.
        /// </summary>
        [DataMember]
        public string CsvSeparator { get; set; }

        /// <summary>
        /// Пытаться преобразовать значения в типы данных.
        /// </summary>
        [DataMember]
        public bool TryParseType { get; set; }

        /// <summary>
        /// Разделитель строк — регулярное выражение.
        /// </summary>
        [DataMember]
        public bool IsRowSeparatorRegEx { get; set; }

        /// <summary>
        /// Разделитель колонок — регулярное выражение.
        /// </summary>
        [DataMember]
        public bool IsColSeparatorRegEx { get; set; }

        /// <summary>
        /// Корректное отображение в Excel.
        /// </summary>
        [DataMember]
        public bool IsCorrectDisplayInExcel { get; set; }

        /// <summary>
        /// Тип разделителя строк.
        /// </summary>
        [DataMember]
        public SeparatorType RowSeparatorType { get; set; }

        /// <summary>
        /// Тип разделителя колонок.
        /// </summary>
        [DataMember]
        public SeparatorType ColSeparatorType { get; set; }
    }
}
