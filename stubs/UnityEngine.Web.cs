// Stand-in for the Unity engine's web classes (UnityEngine namespace): WWW does real HTTP with
// HttpClient (through the process's HttpClient.DefaultProxy) or reads file:// URLs; Ping sends a
// real echo request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
	}

	/// <summary>The request runs in the background; isDone waits for it, so frames stay repeatable.</summary>
	public class WWW
	{
		readonly Task task;
		byte[] body = new byte[0];
		string failure;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			if (url.StartsWith("file://"))
			{
				string path = url.Substring("file://".Length);
				if (File.Exists(path)) body = File.ReadAllBytes(path);
				else failure = "Couldn't open file " + path;
				task = Task.CompletedTask;
				return;
			}
			task = Fetch(url, form);
		}

		async Task Fetch(string url, WWWForm form)
		{
			try
			{
				using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) })
				using (HttpResponseMessage response = form == null ? await client.GetAsync(url)
					: await client.PostAsync(url, new FormUrlEncodedContent(form.fields)))
				{
					body = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
		}

		public bool isDone { get { task.Wait(TimeSpan.FromSeconds(30)); return task.IsCompleted; } }
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return isDone ? body : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { Texture2D t = new Texture2D(4, 4); t.LoadImage(bytes); return t; } }
		public Texture2D textureNonReadable { get { return texture; } }
		public void Dispose() { }

		/// <summary>Escapes as a URL query does: spaces become '+'.</summary>
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}

	/// <summary>Done once an echo from the address comes back.</summary>
	public class Ping
	{
		readonly Task<System.Net.NetworkInformation.PingReply> reply;
		public Ping(string address) { reply = new System.Net.NetworkInformation.Ping().SendPingAsync(address, 1000); }
		public bool isDone
		{
			get
			{
				try { reply.Wait(TimeSpan.FromSeconds(2)); }
				catch (AggregateException) { return false; }
				return reply.IsCompletedSuccessfully && reply.Result.Status == System.Net.NetworkInformation.IPStatus.Success;
			}
		}
	}
}
