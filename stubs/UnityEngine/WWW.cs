// Stand-in for the Unity engine: WWW, a real HTTP GET (or file:// read) run in the background.
// Yielding it waits until it is done; error is null on success, as in the engine.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly Task m_Task;
		byte[] m_Bytes;
		string m_Error;
		AssetBundle m_Bundle;

		public WWW(string url)
		{
			this.url = url;
			m_Task = Task.Run(() => _Fetch(url));
		}

		async Task _Fetch(string address)
		{
			try
			{
				if (address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					m_Bytes = File.ReadAllBytes(new Uri(address).LocalPath);
					return;
				}
				using (HttpResponseMessage response = await s_Client.GetAsync(address))
				{
					m_Bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
						m_Error = string.Format("{0} {1}", (int)response.StatusCode, response.ReasonPhrase);
				}
			}
			catch (Exception e)
			{
				m_Error = (e.InnerException ?? e).Message;
				m_Bytes = m_Bytes ?? new byte[0];
			}
		}

		public string url { get; private set; }

		public bool isDone
		{
			get { return m_Task.IsCompleted; }
		}

		public float progress
		{
			// Only 0 or 1 here; Unity reports progress while downloading.
			get { return isDone ? 1f : 0f; }
		}

		public override bool keepWaiting
		{
			get { return !isDone; }
		}

		public string error
		{
			get { return isDone ? m_Error : null; }
		}

		public byte[] bytes
		{
			get { return isDone && m_Bytes != null ? m_Bytes : new byte[0]; }
		}

		public string text
		{
			get { return isDone && m_Bytes != null ? Encoding.UTF8.GetString(m_Bytes) : ""; }
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && isDone && m_Error == null)
					m_Bundle = AssetBundle.LoadFromMemory(m_Bytes);
				return m_Bundle;
			}
		}

		public void Dispose()
		{
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s);
		}
	}
}
