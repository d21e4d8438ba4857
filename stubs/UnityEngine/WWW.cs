// Stand-in for the Unity engine's WWW and WWWForm: real HTTP requests (started at once, polled
// through isDone, yieldable in coroutines) and file:// reads. When the environment variable
// UNITY_WWW_SERVER (e.g. "http://127.0.0.1:5080") is set, every http(s) request goes to that
// server instead, path and query kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly List<(string name, byte[] data, string fileName, string mimeType)> files =
			new List<(string, byte[], string, string)>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			files.Add((fieldName, contents, fileName ?? "file.dat", mimeType ?? "application/octet-stream"));
		}

		// multipart/form-data when binary parts were added, else application/x-www-form-urlencoded.
		internal HttpContent ToContent()
		{
			if (files.Count == 0) return new FormUrlEncodedContent(fields);
			var multipart = new MultipartFormDataContent();
			foreach (var field in fields) multipart.Add(new StringContent(field.Value), field.Key);
			foreach (var file in files) {
				var part = new ByteArrayContent(file.data);
				part.Headers.ContentType = new MediaTypeHeaderValue(file.mimeType);
				multipart.Add(part, file.name, file.fileName);
			}
			return multipart;
		}
	}

	/// <summary>
	/// A content header such as Content-Type is refused by the request's header list, so it is
	/// never sent, unlike Unity, which sends every header given in the dictionary.
	/// </summary>
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });

		readonly Task task;
		byte[] body = new byte[0];
		string failure;

		public WWW(string url) : this(url, (HttpContent)null, null) { }

		public WWW(string url, WWWForm form) : this(url, form.ToContent(), null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
			: this(url, postData == null ? null : new ByteArrayContent(postData), headers) { }

		WWW(string url, HttpContent content, Dictionary<string, string> headers)
		{
			this.url = url;
			task = url.StartsWith("file://") ? Task.Run(() => ReadFile(url.Substring("file://".Length)))
				: Send(content, headers);
			EngineHost.requests.Add(task);
		}

		public string url { get; }

		public bool isDone { get { return task.IsCompleted; } }

		// null on success; "404 Not Found"-style text for an HTTP error, else what went wrong.
		public string error { get { task.Wait(); return failure; } }

		public byte[] bytes { get { task.Wait(); return body; } }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture {
			get {
				var t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		/// <summary>
		/// This does nothing here: a running request goes on to its end, unlike Unity, where
		/// Dispose aborts a download still in progress.
		/// </summary>
		public void Dispose()
		{
		}

		void ReadFile(string path)
		{
			if (File.Exists(path)) body = File.ReadAllBytes(path);
			else failure = "Couldn't open file " + path;
		}

		async Task Send(HttpContent content, Dictionary<string, string> headers)
		{
			try {
				using var request = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, Target(url));
				request.Content = content;
				if (headers != null) {
					foreach (var header in headers)
						request.Headers.TryAddWithoutValidation(header.Key, header.Value);
				}
				using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false)) {
					body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				failure = e.Message;
			}
		}

		static string Target(string url)
		{
			string server = Environment.GetEnvironmentVariable("UNITY_WWW_SERVER");
			if (string.IsNullOrEmpty(server) || !(url.StartsWith("http://") || url.StartsWith("https://")))
				return url;
			return server.TrimEnd('/') + new Uri(url).PathAndQuery;
		}
	}
}
