/*
 * Fetches a DOM string from a WebView over a WebSocket. StartConnection sends one Runtime.evaluate
 * request and waits up to ten seconds. The message handler writes the extracted payload into the
 * shared _hierarchy field and signals that wait. GetDom then returns that field, which stays empty
 * on any failure.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using NLog;
using WebSocket4Net;

namespace Android.Sdk.Hierarchy
{
	class WebView
	{
		private readonly Logger _logger = LogManager.GetCurrentClassLogger();
		private readonly AutoResetEvent _responseReceived = new AutoResetEvent(false);
		private string _hierarchy;
		private readonly DeviceOther _device;

		internal string GetDom(string ws)
		{
			_hierarchy = string.Empty;
			StartConnection(_device.WebViewLocalPort, ws);
			return _hierarchy;
		}


		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void StartConnection(int port, string socket)
		{
			// An empty address sends nothing, so GetDom returns an empty string.
			if (socket == string.Empty)
			{
				return;
			}

			WebSocket webSocket = new WebSocket(socket);
			try
			{
				webSocket.Open();
				// Spins until the open attempt finishes. Any result other than Open ends the call
				// without sending.
				while (webSocket.State == WebSocketState.Connecting)
				{
				}

				if (webSocket.State != WebSocketState.Open)
				{
					return;
				}

				webSocket.MessageReceived += SocketMessageChanged;
				string getString = "DOM_EXPRESSION";
				string javaScript = JsonConvert.SerializeObject(new EvaluateRequest
				{
					Id = 1,
					Method = "Runtime.evaluate",
					Params = new EvaluateParams
					{
						Expression = getString
					}
				});
				webSocket.Send(javaScript);
				// On a timeout the socket still closes, and _hierarchy is normally still empty.
				_responseReceived.WaitOne(10000);
				webSocket.Close();
			}
			finally
			{
				if (webSocket != null)
				{
					webSocket.Dispose();
				}
			}
		}

		private void SocketMessageChanged(object sender, MessageReceivedEventArgs e)
		{
			string text = e.Message;
			int start = -1;
			int end = text.Length;
			_hierarchy = string.Empty;

			// Four passes move start to the fourth '{' from the front and end to the fourth '}'
			// from the back. This strips the outer wrapper objects of the reply.
			for (int i = 0; i < 4; i++)
			{
				if (start > text.Length - 1 || end < 1)
				{
					_logger.Trace("Bad json log:" + text);
					return;
				}
				start = text.IndexOf('{', start + 1);
				end = text.LastIndexOf('}', end - 1);
			}

			if (start == -1 || end == -1)
			{
				_logger.Trace("Bad json log:" + text);
				return;
			}

			// The DOM arrives inside a JSON string, so escapes such as \" are undone here.
			_hierarchy = Regex.Unescape(text.Substring(start, end - start + 1));
			_responseReceived.Set();
		}

		[Serializable]
		private class EvaluateParams
		{
			[JsonProperty("expression")]
			public string Expression;
		}

		[Serializable]
		private class EvaluateRequest
		{
			[JsonProperty("method")]
			public string Method;

			[JsonProperty("id")]
			public int Id;

			[JsonProperty("params")]
			public EvaluateParams Params;
		}
	}
}
