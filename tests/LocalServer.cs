/*
 * Serves HTTP on a free loopback port and logs each request's path and query. It points
 * WWW_REDIRECT at itself until it is disposed.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

// A web server on 127.0.0.1 that WWW_REDIRECT points the game's downloads at while a test runs.
// "/missing..." answers 404, ".../picture" a 200x200 PNG header, anything else "OK".
public sealed class LocalServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	public readonly List<string> Requests = new List<string>();

	public LocalServer()
	{
		// Port 0 lets the OS choose a free port. The probe is stopped so the HttpListener can bind
		// that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string address = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(address);
		listener.Start();
		Task.Run(Serve);
		Environment.SetEnvironmentVariable("WWW_REDIRECT", address);
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			// GetContextAsync throws once Dispose stops the listener, and that ends the loop.
			try { context = await listener.GetContextAsync(); } catch (Exception) { return; }
			string path = context.Request.Url.AbsolutePath;
			// The lock is needed because tests read Requests on another thread.
			lock (Requests) Requests.Add(context.Request.Url.PathAndQuery);
			byte[] body = Encoding.UTF8.GetBytes("OK");
			if (path.StartsWith("/missing")) context.Response.StatusCode = 404;
			else if (path.EndsWith("/picture")) { body = new byte[24]; body[1] = (byte)'P'; body[2] = (byte)'N'; body[3] = (byte)'G'; body[19] = 200; body[23] = 200; }
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("WWW_REDIRECT", null);
		listener.Stop();
	}
}
