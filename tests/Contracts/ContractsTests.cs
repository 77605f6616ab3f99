using System;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml.Serialization;
using CyneRex.InterfacesLibrary.CodeCreator;
using CyneRex.InterfacesLibrary.Enums.Table;
using CyneRex.InterfacesLibrary.ProjectModel.Enums;
using CyneRex.InterfacesLibrary.ProxyTrafficInfo;
using CyneRex.Platform.GRPC;
using CyneRex.ProfileHelpers;
using CyneRex.ProfileHelpers.Browser;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.Contracts
{
    public class ProxyKeyNormalizerTests
    {
        [Theory]
        [InlineData("http://User:Pass@Host.COM:80", "http://host.com")]
        [InlineData("https://a@b@Host:443", "https://host")]
        [InlineData("u:p@Host:8080", "host:8080")]
        [InlineData("https://host:80", "https://host:80")]
        [InlineData(null, "")]
        public void NormalizesCredentialsCaseAndDefaultPorts(string proxy, string key)
        {
            Assert.Equal(key, ProxyKeyNormalizer.NormalizeKey(proxy));
        }
    }

    public class SnapshotTests
    {
        [Fact]
        public void ErrorsAddedPerFieldAreReadBackPerField()
        {
            var profile = new ProfileInfo();
            Assert.Null(profile.ErrorOf("Name"));
            Assert.Null(profile.FieldErrors);
            profile.AddError("Name", new CodeRunnerFault { Message = "first" });
            profile.AddError("Name", new CodeRunnerFault { Message = "second" });
            profile.AddError("Age", new CodeRunnerFault { Message = "age" });
            Assert.Equal("second", profile.ErrorOf("Name").Message);
            Assert.Equal("age", profile.ErrorOf("Age").Message);
            Assert.Null(profile.ErrorOf("Town"));
            Assert.Null(profile.ErrorOf(null));
            Assert.Throws<ArgumentNullException>(() => profile.AddError(null, new CodeRunnerFault()));
        }

        [Fact]
        public void CookieSnapshotCopiesEveryFieldAndNullStaysNull()
        {
            var source = new CookieInfo { Host = "h", Path = "/", Name = "n", Value = "v", Expiry = new DateTime(2030, 1, 2), IsDomain = true, IsSecure = true, IsHttpOnly = true, IsSession = true, NormalizedHost = "nh", SameSite = "Lax", Priority = "High" };
            var copy = CookieInfo.From(source);
            Assert.NotSame(source, copy);
            Assert.Equal(Newtonsoft.Json.JsonConvert.SerializeObject(source), Newtonsoft.Json.JsonConvert.SerializeObject(copy));
            Assert.Null(CookieInfo.From(null));
        }

        [Fact]
        public void OptionalIsSetByAnyValueOnlyDefaultIsUnset()
        {
            Optional<string> unset = default;
            Optional<string> setToNull = (string)null;
            Optional<int> set = 5;
            Assert.False(unset.IsSet);
            Assert.True(setToNull.IsSet);
            Assert.Null(setToNull.Value);
            Assert.True(set.IsSet);
            Assert.Equal(5, set.Value);
        }

        [Fact]
        public void ProfileAndTableContractsCrossTheWireWithTheirEnums()
        {
            var profile = DataContractRoundTrip(new ProfileInfo { Name = "n", Sex = ProfileSex.NotSpecified, Age = 30 });
            Assert.Equal(("n", ProfileSex.NotSpecified, 30), (profile.Name, profile.Sex, profile.Age));
            var changes = DataContractRoundTrip(new ProfileChanges { Sex = ProfileSex.NotSpecified, Age = 31 });
            Assert.True(changes.Sex.IsSet);
            Assert.Equal(ProfileSex.NotSpecified, changes.Sex.Value);
            Assert.Equal(31, changes.Age.Value);
            Assert.False(changes.Name.IsSet);
            var table = DataContractRoundTrip(new TableInfo { Name = "t", RowCount = 2, RowSeparatorType = SeparatorType.None, ColSeparatorType = SeparatorType.None, CsvSeparator = ";" });
            Assert.Equal(("t", 2, SeparatorType.None, SeparatorType.None, ";"), (table.Name, table.RowCount, table.RowSeparatorType, table.ColSeparatorType, table.CsvSeparator));
        }

        private static T DataContractRoundTrip<T>(T value)
        {
            var serializer = new DataContractSerializer(typeof(T));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, value);
            stream.Position = 0;
            return (T)serializer.ReadObject(stream);
        }
    }

    public class ProfileFilterTests
    {
        private const string Browsers = "{\"Chrome\":1,\"Firefox\":1}";

        [Fact]
        public void BrowserFilterGoesToJsonAndBack()
        {
            var filter = new BrowserProfileFilter { Browsers = Browsers, BrowsersVersions = "{}", OperationSystems = "os", Platforms = "p" };
            var back = new BrowserProfileFilter().FromString(filter.ToString());
            Assert.Equal(filter, back);
            Assert.Equal(filter.GetHashCode(), back.GetHashCode());
        }

        [Fact]
        public void FixVersionsAddsMissingBrowsersAndRestoreUndoesIt()
        {
            var filter = new BrowserProfileFilter { Browsers = Browsers, BrowsersVersions = "{\"Chrome\":{\"min\":\"90\"}}" };
            filter.FixVersions();
            var versions = JObject.Parse(filter.BrowsersVersions);
            Assert.Equal("90", (string)versions["Chrome"]["min"]);
            Assert.Equal("", (string)versions["Firefox"]["min"]);
            Assert.True((bool)versions["Firefox"]["isActual"]);
            filter.RestoreVersions();
            Assert.Equal("{\"Chrome\":{\"min\":\"90\"}}", filter.BrowsersVersions);
            filter.RestoreVersions();
            Assert.Equal("{\"Chrome\":{\"min\":\"90\"}}", filter.BrowsersVersions);
        }

        [Fact]
        public void ResolveEngineVersionsPinsOrFreesOnlyEngineEntries()
        {
            const string versions = "{\"Chrome\":{\"isEngine\":true,\"min\":\"1\"},\"Safari\":{\"min\":\"2\"}}";
            var pinned = new BrowserProfileFilter { BrowsersVersions = versions };
            pinned.ResolveEngineVersions("120");
            var chrome = JObject.Parse(pinned.BrowsersVersions)["Chrome"];
            Assert.Equal(("120", "120", false, null), ((string)chrome["min"], (string)chrome["max"], (bool)chrome["isActual"], chrome["isEngine"]));
            Assert.Equal("2", (string)JObject.Parse(pinned.BrowsersVersions)["Safari"]["min"]);

            var free = new BrowserProfileFilter { BrowsersVersions = versions };
            free.ResolveEngineVersions(null);
            chrome = JObject.Parse(free.BrowsersVersions)["Chrome"];
            Assert.Equal(("", true), ((string)chrome["min"], (bool)chrome["isActual"]));

            var untouched = new BrowserProfileFilter { BrowsersVersions = "{ \"Safari\": {} }" };
            untouched.ResolveEngineVersions("1");
            Assert.Equal("{ \"Safari\": {} }", untouched.BrowsersVersions);
        }

        [Fact]
        public void ProfileFilterGoesToJsonAndXmlAndBack()
        {
            var filter = new ProfileFilter { MaleProbability = 40, MinAge = 18, MaxAge = 60, Nationality = "ru", Regions = "r", Browsers = "b", OperationSystems = "o", Resolutions = "x" };
            Assert.Equal(filter, ProfileFilter.FromJson(filter.ToJson()));
            Assert.Equal(filter, XmlRoundTrip(filter));
            var clone = (ProfileFilter)filter.Clone();
            Assert.Equal(filter, clone);
            clone.MinAge = 19;
            Assert.NotEqual(filter, clone);
        }

        [Fact]
        public void UserSettingsFilterGoesToXmlAndBack()
        {
            var filter = new UserSettingsProfileFilter { MaleProbability = 50, MinAge = 20, MaxAge = 30, Nationality = "en", Regions = "r", LoginGenerationRule = "{name}" };
            var back = XmlRoundTrip(filter);
            Assert.Equal(filter, back);
            Assert.Equal(filter.GetHashCode(), back.GetHashCode());
            Assert.Equal(filter, filter.Clone());
            Assert.False(filter.Equals(null));
        }

        private static T XmlRoundTrip<T>(T value)
        {
            var serializer = new XmlSerializer(typeof(T));
            var writer = new StringWriter();
            serializer.Serialize(writer, value);
            return (T)serializer.Deserialize(new StringReader(writer.ToString()));
        }
    }

    public class MessageSenderTests
    {
        [Fact]
        public async Task SendsThroughTheGivenDelegate()
        {
            string seen = null;
            await new MessageSender<string>(m => { seen = m; return Task.CompletedTask; }).Send("a");
            Assert.Equal("a", seen);
            await new MessageSender<string>((Action<string>)(m => seen = m + "!")).Send("b");
            Assert.Equal("b!", seen);
            await Assert.ThrowsAsync<InvalidOperationException>(() => new MessageSender<int>((Action<int>)(m => throw new InvalidOperationException())).Send(1));
        }
    }
}
