// Stand-in for the Unity engine's WWW and WWWForm: real HTTP GET/POST (through the standard http_proxy setting) and
// file:// reads. A request completes inside its constructor, so the engine's clock never moves while one is in flight.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler
		{
			Proxy = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("http_proxy")) ? null : new WebProxy(Environment.GetEnvironmentVariable("http_proxy")),
			UseProxy = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("http_proxy"))
		}) { Timeout = TimeSpan.FromSeconds(30) };

		byte[] m_Bytes = new byte[0];
		Texture2D m_Texture;
		AssetBundle m_AssetBundle;

		public string url { get; private set; }
		public string error { get; private set; }
		/// <summary>
		/// Always true, with both progress values at 1, because the request finished in the
		/// constructor. In Unity these change while a download runs.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public float uploadProgress { get { return 1f; } }

		public WWW(string p_url) : this(p_url, (byte[])null) { }

		public WWW(string p_url, WWWForm p_form) : this(p_url, p_form.data) { }

		public WWW(string p_url, byte[] p_postData)
		{
			url = p_url;
			try
			{
				if (p_url.StartsWith("file://"))
				{
					m_Bytes = File.ReadAllBytes(p_url.Substring(7));
					return;
				}
				HttpRequestMessage request = new HttpRequestMessage(p_postData == null ? HttpMethod.Get : HttpMethod.Post, p_url);
				if (p_postData != null)
				{
					request.Content = new ByteArrayContent(p_postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				using (HttpResponseMessage response = s_Client.Send(request))
				{
					m_Bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode)
					{
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public byte[] bytes { get { return m_Bytes; } }

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(m_Bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public Texture2D texture
		{
			get
			{
				if (m_Texture == null)
				{
					m_Texture = new Texture2D { name = Path.GetFileNameWithoutExtension(url) };
					m_Texture.LoadImage(m_Bytes);
				}
				return m_Texture;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (m_AssetBundle == null && error == null)
				{
					m_AssetBundle = AssetBundle.CreateFromMemoryImmediate(m_Bytes);
				}
				return m_AssetBundle;
			}
		}

		/// <summary>
		/// Does nothing here; Unity's Dispose aborts a running request and frees its resources.
		/// </summary>
		public void Dispose() { }

		public static string EscapeURL(string p_s) { return Uri.EscapeDataString(p_s); }

		public static string UnEscapeURL(string p_s) { return Uri.UnescapeDataString(p_s); }
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string p_name, string p_value) { m_Fields.Add(new KeyValuePair<string, string>(p_name, p_value ?? string.Empty)); }

		public void AddField(string p_name, int p_value) { AddField(p_name, p_value.ToString()); }

		/// <summary>The fields as the body of a form post (application/x-www-form-urlencoded).</summary>
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> kv in m_Fields)
				{
					sb.Append(sb.Length > 0 ? "&" : string.Empty).Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}
}
