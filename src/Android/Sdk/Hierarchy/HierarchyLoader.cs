/*
 * Reads a view hierarchy over a local TCP port taken from the device's HierarchyViewerLocalPort
 * and turns it into a flat list of ElementHierarchy elements linked by Parent, ParentId and
 * Children. LoadWindow sends LIST and builds a Window from each reply line until "DONE.".
 * LoadLayers sends VIEW INFO for one window, rebuilds the tree from each line's leading-space
 * indentation and numbers elements from 1 in reading order. When asked, it also fetches a
 * uiPath-to-URL map over HTTP from the device's WebViewLocalPort. For each element whose uiPath is
 * in that map, it loads the page DOM and appends it under the element through the recursive
 * AddWebView, which shares the same id counter.
 */
using Android.Sdk.Extensions;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Android.Sdk.Hierarchy
{
    internal class HierarchyLoader
    {
        private readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Null when the device passed in is not a DeviceOther; LoadLayers then ends in its catch
        /// and returns an empty list.
        /// </summary>
        private readonly DeviceOther dev;

        public HierarchyLoader(NortaRia.Interface.IDevice device)
        {
            dev = device as DeviceOther;
        }

        /// <summary>
        /// A null window sends (-1).ToString("X8"), which is "FFFFFFFF". Every exception is caught
        /// and logged at debug level, and the elements built up to that point are returned, so a
        /// failure yields a partial or empty list rather than an error.
        /// </summary>
        public List<NortaRia.Interface.IElement> LoadLayers(Window win, bool readWebSocket)
        {
            var layers = new List<NortaRia.Interface.IElement>();
            try
            {
                StringBuilder sb = new StringBuilder();
                string text;
                using (TcpClient tcpClient = new TcpClient("127.0.0.1", dev.HierarchyViewerLocalPort))
                {
                    // The read loop below ends only when the server closes the connection and
                    // Receive returns 0; a 5 second silence throws instead, which the outer catch
                    // turns into an empty result.
                    tcpClient.ReceiveBufferSize = 1048576;
                    tcpClient.ReceiveTimeout = 5000;
                    var networkStream = tcpClient.GetStream();
                    StreamWriter streamWriter = new StreamWriter(networkStream);
                    streamWriter.Write("VIEW INFO " + ((win == null) ? (-1).ToString("X8") : win.Id));
                    streamWriter.WriteLine();
                    streamWriter.Flush();
                    byte[] buffer = new byte[tcpClient.ReceiveBufferSize];
                    int received;
                    while ((received = tcpClient.Client.Receive(buffer)) > 0)
                    {
                        sb.Append(Encoding.UTF8.GetString(buffer, 0, received));
                    }
                }
                text = sb.ToString().Trim();
                // A reply that does not end with the DONE. marker is rejected; only its last 50
                // characters are logged, so a long binary reply does not flood the log.
                if (!text.EndsWith("DONE.") && !text.EndsWith("DONE.\r\n"))
                {
                    int tailStart = ((text.Length > 50) ? (text.Length - 50) : 0);
                    logger.Debug("Bad layers:\n{0}", text.Substring(tailStart));
                    throw new Exception("Invalid or binary layers data!");
                }
                // Holds the ancestors of the current line, with the direct parent on top; an empty
                // stack means the line is a root.
                Stack<ElementHierarchy> splitViewParentsStack = new Stack<ElementHierarchy>();
                ElementHierarchy element = null;
                // previousDepth holds the previous line's indentation; int.MaxValue keeps the first
                // line from pushing a parent.
                int previousDepth = int.MaxValue;
                Dictionary<string, string> webViewPaths = readWebSocket ? GetUiPath(dev.WebViewLocalPort) : null;
                int id = 1;
                // Because the reply ends with "DONE." and empty entries are removed, the last line
                // is that marker, which is why the loop stops one line early; the check below
                // covers an earlier marker.
                string[] lines = text.Split(AdbExtensions.NewLineSeparator, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < lines.Length - 1; i++)
                {
                    string line = lines[i];
                    if ("DONE.".Equals(line, StringComparison.OrdinalIgnoreCase))
                    {
                        break;
                    }
                    int numberOfLeadingSpaces = GetNumberOfLeadingSpaces(line);
                    // One leading space is one level. A deeper line makes the previous element its
                    // parent. A shallower line pops one ancestor per space of difference: depth 3
                    // after depth 5 pops 2. An equal depth pops nothing, so siblings share the
                    // parent on top.
                    if (previousDepth < numberOfLeadingSpaces)
                    {
                        splitViewParentsStack.Push(element);
                    }
                    else if (splitViewParentsStack.Count != 0)
                    {
                        int levelsUp = previousDepth - numberOfLeadingSpaces;
                        for (int j = 0; j < levelsUp; j++)
                        {
                            splitViewParentsStack.Pop();
                        }
                    }
                    previousDepth = numberOfLeadingSpaces;
                    line = line.Trim();
                    // The node name is the text before the first space and the rest is passed as
                    // the element's property data; a line with no space makes Substring throw,
                    // ending the load.
                    int nameEnd = line.IndexOf(' ');
                    element = new ElementHierarchy(line.Substring(0, nameEnd), line.Substring(nameEnd + 1))
                    {
                        ElementId = id++,
                    };
                    layers.Add(element);
                    if (splitViewParentsStack.Count != 0)
                    {
                        ElementHierarchy elementHierarchy = splitViewParentsStack.Peek();
                        element.Parent = elementHierarchy;
                        element.ParentId = elementHierarchy.ElementId;
                        elementHierarchy.Children.Add(element);
                    }
                    string property = element.GetProperty("uiPath");
                    if (webViewPaths != null && webViewPaths.TryGetValue(property, out var value))
                    {
                        // Removing the matched path means each web page is attached to only the
                        // first element carrying that uiPath.
                        webViewPaths.Remove(property);
                        string dom = new WebView(dev).GetDom(value);
                        // An empty DOM skips only this element's web content; continue moves on to
                        // the next line.
                        if (dom == string.Empty)
                        {
                            logger.Trace(new Exception(), "WV1 available but not loaded " + element.Name + " - " + value);
                            continue;
                        }

                        JObject curNode = JObject.Parse(dom);
                        float result;
                        // Parsed with en-US culture so "2.5" reads the same on any machine; a
                        // missing or unreadable factor falls back to 1, which leaves DOM
                        // coordinates unscaled.
                        if (!(float.TryParse(element.GetProperty("screenScaleFactor"),
                            NumberStyles.Any, new CultureInfo("en-US"), out result)))
                        {
                            result = 1;
                        }
                        AddWebView(layers, curNode, element, ref id, element.X, element.Y, result);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Debug(ex);
            }
            return layers;
        }

        /// <summary>
        /// Unlike LoadLayers, errors are not caught here. Reading stops at "DONE." or the end of
        /// the stream. The second space-separated field is passed to Window first and the first
        /// field second, and a line with fewer than two fields throws.
        /// </summary>
        public List<Window> LoadWindow(DeviceOther dev)
        {
            using var client = new TcpClient("127.0.0.1", dev.HierarchyViewerLocalPort);
            var networkStream = client.GetStream();
            StreamWriter streamWriter = new StreamWriter(networkStream);
            streamWriter.Write("LIST");
            streamWriter.WriteLine();
            streamWriter.Flush();
            StreamReader streamReader = new StreamReader(networkStream);
            List<Window> result = new List<Window>();
            string text;
            while ((text = streamReader.ReadLine()) != null)
            {
                if ("DONE.".Equals(text, StringComparison.OrdinalIgnoreCase))
                {
                    break;
                }
                string[] fields = text.Split(' ');
                result.Add(new Window(fields[1], fields[0]));
            }
            return result;
        }

        /// <summary>
        /// Builds one element per JSON node, depth-first with the parent before its children, so
        /// ids follow document order and continue the counter shared with LoadLayers. Every key
        /// except tagName and children becomes a "mGetChildCount:key:length:value:" segment: "id"
        /// with "main" gives "mGetChildCount:id:4:main:".
        /// </summary>
        public void AddWebView(List<NortaRia.Interface.IElement> l, JObject curNode, ElementHierarchy parent, ref int id, int offsetX, int offsetY, float scale)
        {
            if (curNode == null)
            {
                return;
            }
            // Stays empty when the node has no tagName, giving an element with an empty name.
            string value = "";
            StringBuilder stringBuilder = new StringBuilder();
            foreach (KeyValuePair<string, JToken> item in curNode)
            {
                if (item.Key.Equals("tagName"))
                {
                    value = item.Value.ToString();
                    continue;
                }
                if (item.Key.Equals("children"))
                {
                    continue;
                }
                // int.Parse throws on a non-integer position or size, which ends the whole load in
                // LoadLayers' catch.
                string text = item.Value.ToString();
                if (item.Key.Equals("top"))
                {
                    // Positions are scaled and then shifted, while sizes are only scaled: top 10,
                    // scale 1.5 and offsetY 100 give floor(115), "115".
                    text = Math.Floor(scale * int.Parse(text) + offsetY).ToString();
                }
                if (item.Key.Equals("left"))
                {
                    text = Math.Floor(scale * int.Parse(text) + offsetX).ToString();
                }
                if (item.Key.Equals("height"))
                {
                    // Sizes are only scaled: width 200 at scale 1.5 gives "300".
                    text = Math.Floor(scale * int.Parse(text)).ToString();
                }
                if (item.Key.Equals("width"))
                {
                    text = Math.Floor(scale * int.Parse(text)).ToString();
                }
                stringBuilder.Append($"mGetChildCount:{item.Key}:{text.Length}:{text}:");
            }
            ElementHierarchy elementHierarchy = new ElementHierarchy(value, stringBuilder.ToString());
            elementHierarchy.ParentId = parent.ElementId;
            elementHierarchy.Parent = parent;
            elementHierarchy.ElementId = id++;
            parent.Children.Add(elementHierarchy);
            l.Add(elementHierarchy);
            // A node without children is a leaf; entries in children that are not JSON objects are
            // skipped.
            if (curNode.GetValue("children") == null)
            {
                return;
            }
            foreach (JToken item2 in (curNode.GetValue("children")))
            {
                if (item2 is JObject child)
                {
                    AddWebView(l, child, elementHierarchy, ref id, offsetX, offsetY, scale);
                }
            }
        }

        private static int GetNumberOfLeadingSpaces(string line)
        {
            int i = 0;
            // Counts spaces only, so a tab-indented line reads as depth 0.
            while (i < line.Length && line[i] == ' ')
            {
                i++;
            }
            return i;
        }

        /// <summary>
        /// Expects a JSON array of objects with "path" and "url". Any request or parse failure, or
        /// an empty array, returns null, which turns off web view lookup in LoadLayers. Entries
        /// missing either value are skipped, and for a repeated path the first url is kept.
        /// </summary>
        private Dictionary<string, string> GetUiPath(int port)
        {
            JArray paths;
            try
            {
                var httpWebRequest = WebRequest.Create($"http://127.0.0.1:{port}/uiPaths") as HttpWebRequest;
                httpWebRequest.Method = "GET";
                var streamReader = new StreamReader(httpWebRequest.GetResponse().GetResponseStream());
                var text = streamReader.ReadToEnd();
                paths = Newtonsoft.Json.JsonConvert.DeserializeObject(text) as JArray;
            }
            catch (Exception exception)
            {
                logger.Trace(exception, $"WV1 check failed at port {port}");
                return null;
            }
            if (paths == null || paths.Count == 0)
            {
                return null;
            }
            var dictionary = new Dictionary<string, string>();
            foreach (var item in paths)
            {
                var path = item.Value<string>("path");
                var url = item.Value<string>("url");
                if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(url) && !dictionary.ContainsKey(path))
                {
                    dictionary.Add(path, url);
                }
            }
            return dictionary;
        }
    }
}
