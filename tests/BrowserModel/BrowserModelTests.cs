using System;
using System.Collections.Generic;
using CyneRex.Platform.Browser.API.Events;
using CyneRex.Platform.Browser.API.Events.Tab;
using CyneRex.Platform.Browser.API.Model;
using CyneRex.Platform.Browser.API.Model.PlugIn;
using CyneRex.Platform.Browser.API.Model.Proxy;
using CyneRex.Platform.Browser.API.Model.Tab;
using CyneRex.Platform.Browser.API.Model.TrafficMonitor;
using CyneRex.Platform.Browser.API.Model.WebRTC;
using Xunit;

namespace Program.Tests.BrowserModel
{
    public class ProxyHelperTests
    {
        [Theory]
        [InlineData("1.2.3.4:8080", ProxyProtocolV4.HTTP, "1.2.3.4", 8080, "", "", false)]
        [InlineData("socks5://user:p@ss@host.com:1080", ProxyProtocolV4.SOCKS5, "host.com", 1080, "user", "p@ss", true)]
        [InlineData("SOCKS4://h:1", ProxyProtocolV4.SOCKS4, "h", 1, "", "", false)]
        [InlineData("socks://a:b@h:2", ProxyProtocolV4.SOCKS4, "h", 2, "a", "b", true)]
        [InlineData(" http://h:3 ", ProxyProtocolV4.HTTP, "h", 3, "", "", false)]
        public void ParsesEveryAcceptedForm(string proxy, ProxyProtocolV4 type, string ip, int port, string login, string pass, bool auth)
        {
            Assert.True(ProxyHelper.ParseProxyString(proxy, out ProxyProtocolV4 t, out string i, out int p, out string l, out string pw, out bool a));
            Assert.Equal((type, ip, port, login, pass, auth), (t, i, p, l, pw, a));
        }

        [Fact]
        public void StringOverloadNamesTheProtocolInLowerCase()
        {
            Assert.True(ProxyHelper.ParseProxyString("socks5://h:9", out string type, out _, out _, out _, out _, out _));
            Assert.Equal("socks5", type);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("without")]
        [InlineData("host")]
        [InlineData("host:0")]
        [InlineData("a:b:c@h:1")]
        public void RejectsWhatIsNoProxy(string proxy)
        {
            Assert.False(ProxyHelper.ParseProxyString(proxy, out string _, out int _));
        }

        [Fact]
        public void BadPortThrowsOrFailsQuietlyAsAsked()
        {
            Assert.Throws<FormatException>(() => ProxyHelper.ParseProxyString("h:port", out string _, out int _));
            Assert.False(ProxyHelper.ParseProxyString("h:port", out ProxyProtocolV4 _, out string ip, out int port, out _, out _, out bool auth, throwError: false));
            Assert.Equal(("", 0, false), (ip, port, auth));
        }

        [Fact]
        public void ParsesIpv6WithAndWithoutPort()
        {
            Assert.True(ProxyHelper.ParseProxyV6String("[::1]:8080", out string ip, out int port));
            Assert.Equal(("::1", 8080), (ip, port));
            Assert.True(ProxyHelper.ParseProxyV6String("fe80::1", out ip, out port));
            Assert.Equal(0, port);
            Assert.False(ProxyHelper.ParseProxyV6String("1.2.3.4", out _, out _));
        }

        [Theory]
        [InlineData("socks5://u:p@h:1", "h:1")]
        [InlineData("http://h:1", "h:1")]
        [InlineData("", "")]
        public void StripsCredentialsAndProtocol(string proxy, string expected)
        {
            Assert.Equal(expected, ProxyHelper.GetProxyWithoutCredentials(proxy));
        }
    }

    public class DomainAndTrafficTests
    {
        [Fact]
        public void MatchesByRegexAndBySubDomain()
        {
            Assert.True(new DomainSettings { Domain = @"ex\w+\.com", IsRegex = true }.IsMatch("http://a.example.com/x"));
            Assert.True(new DomainSettings { Domain = "example.com" }.IsMatch("https://A.Example.com/path"));
            Assert.False(new DomainSettings { Domain = "example.com" }.IsMatch("https://badexample.com/"));
        }

        [Fact]
        public void InvalidPatternMatchesLiterallyAndNewDomainRebuildsRegex()
        {
            var settings = new DomainSettings { Domain = "a(b", IsRegex = true };
            Assert.True(settings.IsMatch("xa(by"));
            settings.Domain = "^q";
            Assert.False(settings.IsMatch("xa(by"));
            Assert.True(settings.IsMatch("qq"));
        }

        [Fact]
        public void SubDomainCheckFailsForLongerDomainOrNull()
        {
            Assert.False(DomainSettings.CheckSubDomain("example.com", "a.example.com"));
            Assert.False(DomainSettings.CheckSubDomain(null, "example.com"));
        }

        [Fact]
        public void ComparatorOrdersByTime()
        {
            var list = new List<TrafficElement> { new TrafficElement { Index = 1, Time = 3 }, new TrafficElement { Index = 2, Time = 1 } };
            list.Sort(new TrafficElementComparator());
            Assert.Equal(new long[] { 2, 1 }, list.ConvertAll(e => e.Index));
            Assert.Equal(new TrafficElement { Index = 5, Url = "a" }, new TrafficElement { Index = 5, Url = "b" });
        }
    }

    public class StringFormTests
    {
        [Fact]
        public void WebRtcDeviceRoundTrips()
        {
            var device = new WebRTCDeviceItem("Mic", "abc", WebRtcDeviceKind.AudioOutput);
            Assert.Equal(device, WebRTCDeviceItem.Parse(device.ToString()));
            Assert.Null(WebRTCDeviceItem.Parse("only¶two").Name);
        }

        [Fact]
        public void PluginRoundTripsWithAndWithoutMimeTypes()
        {
            var plain = new PluginItem("n", "f.dll", "d", "1");
            Assert.Equal(plain, PluginItem.Parse(plain.ToString()));
            var withTypes = new PluginItem("n", "f.dll", "d", "1", new[] { new PluginMimeType("a/b", "ab", "ab"), new PluginMimeType("c/d", "cd", "cd") });
            var parsed = PluginItem.Parse(withTypes.ToString() + "¶x/y");
            Assert.Equal(withTypes, parsed);
            Assert.NotEqual(plain, parsed);
            Assert.Null(PluginItem.Parse("a¶b").Name);
            Assert.Equal(2, new HashSet<PluginItem> { PluginItem.Parse("a¶b"), new PluginItem(), plain }.Count);
            Assert.Single(new HashSet<PluginMimeType> { new PluginMimeType(), new PluginMimeType() });
        }

        [Fact]
        public void PluginsWithSameMimeTypesInOtherOrderAreEqual()
        {
            var a = new PluginMimeType("a/b", "ab", "ab");
            var c = new PluginMimeType("c/d", "cd", "cd");
            Assert.Equal(new PluginItem("n", "f", "d", "1", new[] { a, c }), new PluginItem("n", "f", "d", "1", new[] { c, a }));
            Assert.NotEqual(new PluginItem("n", "f", "d", "1", new[] { a, a }), new PluginItem("n", "f", "d", "1", new[] { a, c }));
        }
    }

    public class IdAndEventTests
    {
        [Fact]
        public void IdsAndPathsAreEqualWhenTheirPartsAre()
        {
            Assert.True(new HostID { Id = 1 } == new HostID { Id = 1 });
            Assert.Equal(new HtmlDocumentID { Id = 2 }, new HtmlDocumentID { Id = 2 });
            Assert.True(new HtmlElementID { Id = 3 } != new HtmlElementID { Id = 4 });
            Assert.False(new TabID { Id = 1 }.Equals(null));
            HtmlElementPath Path(int element) => new HtmlElementPath { tab = new TabID { Id = 1 }, document = new HtmlDocumentID { Id = 2 }, element = new HtmlElementID { Id = element } };
            Assert.Equal(Path(3), Path(3));
            Assert.Equal(Path(3).GetHashCode(), Path(3).GetHashCode());
            Assert.NotEqual(Path(3), Path(4));
            Assert.True((HtmlElementPath)null == null);
        }

        [Theory]
        [InlineData(PageEventType.None, PageLoadingStatus.Error, false)]
        [InlineData(PageEventType.Complete, PageLoadingStatus.Ready, false)]
        [InlineData(PageEventType.PreComplete, PageLoadingStatus.Wait, true)]
        [InlineData(PageEventType.Interactive, PageLoadingStatus.Interactive, true)]
        [InlineData(PageEventType.Navigating, PageLoadingStatus.Busy, true)]
        [InlineData(PageEventType.AjaxNavigating, PageLoadingStatus.Busy, true)]
        [InlineData(PageEventType.AjaxComplete, PageLoadingStatus.Wait, true)]
        [InlineData(PageEventType.AdditionalNavigating, PageLoadingStatus.Busy, true)]
        [InlineData(PageEventType.AdditionalComplete, PageLoadingStatus.Wait, true)]
        [InlineData(PageEventType.FlashNavigating, PageLoadingStatus.Busy, true)]
        [InlineData(PageEventType.FlashComplete, PageLoadingStatus.Wait, true)]
        [InlineData(PageEventType.PseudoNavigating, PageLoadingStatus.Busy, true)]
        [InlineData(PageEventType.FrameNavigating, PageLoadingStatus.Busy, true)]
        public void EachPageEventGivesItsLoadingStatus(PageEventType type, PageLoadingStatus status, bool loading)
        {
            var args = new PageEventArgs(7, type);
            Assert.Equal((7, status, type, loading), (args.Id, args.Status, args.EventType, args.PageLoading));
        }

        [Fact]
        public void TabClickArgsPassThroughTheDataContractSerializer()
        {
            var serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(TabBeforeClickEventArgs));
            var buffer = new System.IO.MemoryStream();
            serializer.WriteObject(buffer, new TabBeforeClickEventArgs(3, new System.Drawing.Point(5, 6), true, false) { ShowTime = 10 });
            buffer.Position = 0;
            var args = (TabBeforeClickEventArgs)serializer.ReadObject(buffer);
            Assert.Equal((3, new System.Drawing.Point(5, 6), true, false, 10), (args.Id, args.ClickPoint, args.IsClick, args.IsTouch, args.ShowTime));
        }

        [Fact]
        public void UnknownPageEventThrows()
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => new PageEventArgs(1, (PageEventType)99));
        }

        [Fact]
        public void MessagesCarryWhatTheyAreBuiltWithAndNullBusTakesThem()
        {
            var message = new PageEvent { TabId = new TabID { Id = 4 }, Event = PageEventType.Complete, Url = "u" };
            IEventBus bus = new NullEventBus();
            bus.Raise(message);
            Assert.Equal((4, PageEventType.Complete, "u"), (message.TabId.Id, message.Event, message.Url));
        }
    }
}
