// Stand-in for the game's servers: the web server (HTTP on 127.0.0.1) that answers the requests of
// LoginManager, AndroidHelper and CouponInputPopup, and serves Assets/AssetBundles as bundles.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServerStandIn
{
	public class WebServer
	{
		private const string BUNDLE_PATH = "/bundles/live/";

		private HttpListener _Listener;
		private Thread _Thread;
		private int _NextOrder = 1;

		public void Start()
		{
			_Listener = new HttpListener();
			_Listener.Prefixes.Add(string.Format("http://{0}:{1}/", Settings.Host, Settings.HttpPort));
			_Listener.Start();
			HttpListener listener = _Listener;
			_Thread = new Thread(() =>
			{
				try
				{
					while (true)
					{
						HttpListenerContext context = listener.GetContext();
						ThreadPool.QueueUserWorkItem(_ => _Serve(context));
					}
				}
				catch (HttpListenerException)
				{
				}
				catch (ObjectDisposedException)
				{
				}
				catch (InvalidOperationException)
				{
				}
			});
			_Thread.IsBackground = true;
			_Thread.Name = "WebServer";
			_Thread.Start();
		}

		public void Stop()
		{
			if (_Listener != null)
				_Listener.Close();
			_Listener = null;
		}

		private void _Serve(HttpListenerContext context)
		{
			HttpListenerResponse response = context.Response;
			try
			{
				string path = context.Request.Url.AbsolutePath;
				NameValueCollection query = context.Request.QueryString;
				byte[] body;
				string type = "text/plain; charset=utf-8";
				if (path.StartsWith(BUNDLE_PATH))
				{
					string name = Uri.UnescapeDataString(path.Substring(BUNDLE_PATH.Length));
					if (name == "bundles.txt")
						body = Encoding.UTF8.GetBytes(string.Join("\n", _BundleNames()) + "\n");
					else
					{
						body = _Bundle(name);
						type = "application/zip";
					}
				}
				else
				{
					string text = _Answer(path, query);
					body = text == null ? null : Encoding.UTF8.GetBytes(text);
				}

				if (body == null)
				{
					response.StatusCode = 404;
					body = new byte[0];
				}
				response.ContentType = type;
				response.ContentLength64 = body.Length;
				response.OutputStream.Write(body, 0, body.Length);
			}
			catch (Exception e)
			{
				Console.WriteLine("web: " + e);
				response.StatusCode = 500;
			}
			finally
			{
				try { response.Close(); } catch (Exception) { }
			}
		}

		/// <summary>The text answer of a web request; null for an unknown path.</summary>
		private string _Answer(string path, NameValueCollection query)
		{
			switch (path)
			{
				case "/serverlist":
					// One server per configured game server.
					return JsonSerializer.Serialize(new object[] { new Dictionary<string, object> {
						{ "Code", 1 }, { "Master", Settings.Host }, { "Port", Settings.GamePort } } });
				case "/validate":
					return _Validate(query["server"], query["id"]);
				case "/serverinfo":
				{
					server.ServerInfoJson info = new server.ServerInfoJson();
					info.GameIP = Settings.Host;
					info.GamePort = Settings.GamePort;
					info.TownIP = Settings.Host;
					info.TownPort = Settings.TownPort;
					info.ChatIP = Settings.Host;
					info.ChatPort = Settings.ChatPort;
					info.RaidIP = Settings.Host;
					info.RaidPort = Settings.RaidPort;
					return JsonSerializer.Serialize(info, new JsonSerializerOptions { IncludeFields = true });
				}
				case "/coupon":
				{
					long account;
					long.TryParse(query["account"], out account);
					return Accounts.UseCoupon(account, query["code"]);
				}
				case "/pushtoken":
					return "ok";
				case "/order":
					return "ORDER-" + Interlocked.Increment(ref _NextOrder);
				case "/verify":
					// Billing stays unpaid: no purchase is ever verified.
					return "fail";
			}
			return null;
		}

		/// <summary>A positive checksum of server and id, or "fail" for an empty id.</summary>
		private static string _Validate(string serverCode, string id)
		{
			if (string.IsNullOrEmpty(id))
				return "fail";
			uint hash = 2166136261;
			foreach (char c in serverCode + "|" + id)
				hash = (hash ^ c) * 16777619;
			return ((hash % 999999999) + 1).ToString();
		}

		private static string _BundleRoot()
		{
			string assets = Settings.Assets;
			return assets == null ? null : Path.Combine(assets, "AssetBundles");
		}

		private static List<string> _BundleNames()
		{
			List<string> names = new List<string>();
			string root = _BundleRoot();
			if (root == null || !Directory.Exists(root))
				return names;
			foreach (string dir in Directory.GetDirectories(root))
				names.Add(Path.GetFileName(dir));
			names.Sort(string.CompareOrdinal);
			return names;
		}

		/// <summary>A zip of the bundle folder's files, entries named by file name; null if there is no such bundle.</summary>
		private static byte[] _Bundle(string name)
		{
			if (!_BundleNames().Contains(name))
				return null;
			string dir = Path.Combine(_BundleRoot(), name);
			using (MemoryStream stream = new MemoryStream())
			{
				using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
				{
					string[] files = Directory.GetFiles(dir);
					Array.Sort(files, string.CompareOrdinal);
					foreach (string file in files)
						zip.CreateEntryFromFile(file, Path.GetFileName(file));
				}
				return stream.ToArray();
			}
		}
	}
}
