// Stand-in for the game's web servers (the level API, the world sheep counter and the share
// picture's host): one small HTTP server on 127.0.0.1, reached through the HTTP proxy setting
// whatever host a request names. Kestrel does the HTTP work.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

public class StandInServer : IDisposable
{
	/// <summary>Its levels (level files) and the files it serves by host and path.</summary>
	public static readonly string Folder = Path.Combine(AppContext.BaseDirectory, "server");
	readonly WebApplication app;
	int total;
	public int Port { get; private set; }

	public StandInServer()
	{
		WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
		builder.Logging.ClearProviders();
		builder.WebHost.UseKestrel(o => o.Listen(IPAddress.Loopback, 0));
		app = builder.Build();
		app.Run(Answer);
		app.StartAsync().Wait();
		string address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
		Port = new Uri(address).Port;
	}

	/// <summary>Sends every HttpClient request of this process to the server.</summary>
	public void UseAsProxy() { HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + Port); }

	/// <summary>Points the proxy at a closed port, so every request fails at once, as with no network.</summary>
	public static void Offline()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
	}

	async Task Answer(HttpContext context)
	{
		HttpRequest request = context.Request;
		string host = request.Host.Host;
		if (host == "levels.example" && request.Path == "/api.php")
		{
			await context.Response.WriteAsync(Levels(request.Query["list"], request.Query["id"]));
			return;
		}
		if (host == "counter.gamesite.example" && request.Path == "/api/")
		{
			if (request.Method == "POST")
			{
				IFormCollection form = await request.ReadFormAsync();
				int sheep;
				if (int.TryParse(form["sheep"], out sheep)) total += sheep;
			}
			await context.Response.WriteAsync(JsonSerializer.Serialize(new { total = total.ToString() }));
			return;
		}
		string file = Path.Combine(Folder, "www", host, request.Path.Value.TrimStart('/'));
		if (request.Method == "GET" && File.Exists(file))
		{
			await context.Response.SendFileAsync(file);
			return;
		}
		context.Response.StatusCode = 404;
	}

	static string Levels(string list, string id)
	{
		var levels = Directory.GetFiles(Path.Combine(Folder, "levels"), "*.json")
			.Select(f => File.ReadAllText(f))
			.Select(text => new { text, data = JsonDocument.Parse(text).RootElement.GetProperty("data") })
			.Select(l => new { l.text, id = l.data.GetProperty("id").GetInt32(), name = l.data.GetProperty("name").GetString() })
			.OrderBy(l => l.name).ToList();
		if (!string.IsNullOrEmpty(id))
			return levels.Where(l => l.id.ToString() == id).Select(l => l.text).FirstOrDefault() ?? "null";
		if (!string.IsNullOrEmpty(list))
			return JsonSerializer.Serialize(new { data = new { levels = levels.OrderBy(l => l.id).Select(l => l.id.ToString()) } });
		return JsonSerializer.Serialize(levels.Select(l => new { l.id, l.name }));
	}

	public void Dispose() { app.StopAsync().Wait(); }
}
