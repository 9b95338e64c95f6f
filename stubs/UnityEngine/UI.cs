// Stand-in for the Unity engine: UI components, events and web requests (real HTTP through System.Net.Http).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		private readonly List<Action> listeners = new List<Action>();
		public void AddListener(Action call) => listeners.Add(call);

		public void Invoke()
		{
			foreach (Action call in listeners)
				call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
		public Color color;
	}

	public class InputField : Behaviour
	{
		public string text = string.Empty;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent();
	}
}

namespace UnityEngine.EventSystems
{
	// A held control: pointer down, then pointer up.
	public class EventTrigger : Behaviour
	{
		public UnityEvent onPointerDown = new UnityEvent();
		public UnityEvent onPointerUp = new UnityEvent();
	}
}

namespace UnityEngine.Networking
{
	// Send finishes the exchange at once; isError means that no answer came.
	public class UnityWebRequest
	{
		private static readonly HttpClient client = new HttpClient();
		private readonly HttpRequestMessage request;
		private readonly Dictionary<string, string> headers = new Dictionary<string, string>();
		public UploadHandler uploadHandler;
		public DownloadHandler downloadHandler;
		public bool isError { get; private set; }
		public string error { get; private set; }

		public UnityWebRequest(string url, string method) => request = new HttpRequestMessage(new HttpMethod(method), url);

		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

		public void SetRequestHeader(string name, string value) => headers[name] = value;

		public AsyncOperation Send()
		{
			if (uploadHandler != null)
				request.Content = new ByteArrayContent(uploadHandler.data);
			foreach (var h in headers)
				if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value))
					request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
			try
			{
				// The calling thread blocks until the whole answer arrives, unlike Unity, whose
				// Send returns at once and finishes later; a timeout throws from HttpClient rather
				// than setting isError.
				HttpResponseMessage response = client.Send(request);
				string text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
				if (downloadHandler != null)
					downloadHandler.text = text;
			}
			catch (HttpRequestException e)
			{
				isError = true;
				error = e.Message;
			}
			return new AsyncOperation { isDone = true };
		}
	}

	public class UploadHandler
	{
		internal byte[] data;
	}

	public class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data) => this.data = data;
	}

	public class DownloadHandler
	{
		public string text { get; internal set; }
	}

	public class DownloadHandlerBuffer : DownloadHandler
	{
	}
}
