// Stands in for the engine's WWW: a real HTTP GET (or POST) on a background task, usable as a coroutine yield.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient() { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		volatile bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;
		Texture2D m_texture;
		public readonly string url;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			task = Task.Run(() => Fetch(postData));
		}

		async Task Fetch(byte[] post)
		{
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
					m_bytes = File.ReadAllBytes(uri.LocalPath);
				else
				{
					HttpResponseMessage r = post == null ? await client.GetAsync(uri) : await client.PostAsync(uri, new ByteArrayContent(post));
					m_bytes = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode)
						m_error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			m_done = true;
		}

		public bool isDone { get { return m_done; } }
		/// <summary>
		/// Progress jumps straight from 0 to 1 at completion, while the engine reports partial
		/// progress during the download.
		/// </summary>
		public float progress { get { return m_done ? 1 : 0; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public int size { get { return bytes.Length; } }
		public string text { get { return m_done ? System.Text.Encoding.UTF8.GetString(m_bytes) : string.Empty; } }
		public Texture2D texture
		{
			get
			{
				if (m_texture == null && m_done)
				{
					m_texture = new Texture2D(2, 2);
					m_texture.name = url;
					m_texture.LoadImage(m_bytes);
				}
				return m_texture;
			}
		}
		public void LoadImageIntoTexture(Texture2D t) { if (m_done) t.LoadImage(m_bytes); }

		// Form encoding, as the engine's: space becomes '+'.
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

		// As a coroutine yield: the runner steps this until the download is done.
		public override bool keepWaiting { get { return !m_done; } }
		/// <summary>
		/// Nothing is aborted here; the engine's Dispose stops a download still running.
		/// </summary>
		public void Dispose() { }
	}
}
