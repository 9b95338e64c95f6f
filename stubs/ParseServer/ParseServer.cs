// Stand-in for the Parse REST server that EmailSubscriber talks to: the class "newsletter" only, kept in memory, on 127.0.0.1.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;

public class ParseServer
{
	private readonly HttpListener listener = new HttpListener();
	private readonly List<JsonElement> rows = new List<JsonElement>();

	public string Url { get; }

	public ParseServer(int port)
	{
		Url = "http://127.0.0.1:" + port;
		listener.Prefixes.Add(Url + "/");
		listener.Start();
		Serve();
	}

	private async void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context = await listener.GetContextAsync();
			lock (rows)
				Answer(context.Request, context.Response);
		}
	}

	// GET ?where={"email":"…"} answers the rows that match, as {"results":[…]}; POST stores the row of its JSON body.
	private void Answer(HttpListenerRequest request, HttpListenerResponse response)
	{
		string body;
		if (request.Url.AbsolutePath != "/classes/newsletter")
		{
			response.StatusCode = 404;
			body = "{\"error\":\"unknown class\"}";
		}
		else if (request.HttpMethod == "POST")
		{
			rows.Add(JsonDocument.Parse(new StreamReader(request.InputStream).ReadToEnd()).RootElement.Clone());
			response.StatusCode = 201;
			body = "{\"objectId\":\"" + rows.Count + "\"}";
		}
		else
		{
			JsonElement where = JsonDocument.Parse(request.QueryString["where"] ?? "{}").RootElement;
			IEnumerable<JsonElement> found = rows.Where(row => where.EnumerateObject().All(p => row.TryGetProperty(p.Name, out JsonElement v) && v.ToString() == p.Value.ToString()));
			body = "{\"results\":[" + string.Join(",", found.Select(row => row.GetRawText())) + "]}";
		}
		byte[] bytes = Encoding.UTF8.GetBytes(body);
		response.ContentType = "application/json";
		response.OutputStream.Write(bytes, 0, bytes.Length);
		response.Close();
	}
}
