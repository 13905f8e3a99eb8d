// Stand-in for the application server that a data web service is deployed to (WebSphere Application
// Server Community Edition or Apache Tomcat), on this machine only. AppServer <server folder>
// listens on 127.0.0.1 (as localhost too) at the port that <server folder>/conf/port holds, and
// serves the web applications deployed to it: the archives (.war) in its deploy and webapps
// folders, each under the context root of its file name. Of an application it serves the WSDL of
// its web service, GET /<context root>/wsdl: the archive's WEB-INF/wsdl/*.wsdl, with the $server$,
// $port$ and $contextRoot$ of its addresses filled in. It runs no operations: a SOAP request is
// answered with a SOAP fault that says so. While it runs, <server folder>/var/server.pid holds its
// process id. The commands in bin/ start it (geronimo.bat, tomcat5.exe), deploy an archive to it
// (deploy.bat) and stop it (shutdown.bat).
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;

namespace AppServer
{
	public static class AppServer
	{
		public static int Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.Error.WriteLine("usage: AppServer <server folder>");
				return 2;
			}
			string home = Path.GetFullPath(args[0]);
			int port = int.Parse(File.ReadAllText(Path.Combine(home, "conf", "port")).Trim());
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Prefixes.Add("http://localhost:" + port + "/");
			listener.Start();
			Directory.CreateDirectory(Path.Combine(home, "var"));
			File.WriteAllText(Path.Combine(home, "var", "server.pid"), Process.GetCurrentProcess().Id.ToString());
			Console.WriteLine("Listening on 127.0.0.1:" + port);
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					Serve(home, context);
				}
				catch (Exception e)
				{
					Reply(context, 500, "text/plain", e.Message);
				}
			}
		}

		private static void Serve(string home, HttpListenerContext context)
		{
			Uri url = context.Request.Url;
			string[] path = url.AbsolutePath.Trim('/').Split('/');
			string archive = FindArchive(home, path[0]);
			if (archive == null)
			{
				Reply(context, 404, "text/plain", "No application is deployed at /" + path[0]);
				return;
			}
			if (path.Length == 2 && path[1] == "wsdl" && context.Request.HttpMethod == "GET")
			{
				string wsdl = ReadWsdl(archive);
				wsdl = wsdl.Replace("$server$", url.Host).Replace("$port$", url.Port.ToString()).Replace("$contextRoot$", path[0]);
				Reply(context, 200, "text/xml; charset=utf-8", wsdl);
			}
			else if (path.Length == 3 && path[1] == "services" && context.Request.HttpMethod == "POST")
			{
				Reply(context, 500, "text/xml; charset=utf-8", "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
					"<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Body><soapenv:Fault>" +
					"<faultcode>soapenv:Server</faultcode><faultstring>The application server stand-in runs no operations of " + path[2] +
					"</faultstring></soapenv:Fault></soapenv:Body></soapenv:Envelope>");
			}
			else
			{
				Reply(context, 404, "text/plain", "Not found: " + url.AbsolutePath);
			}
		}

		/// <summary>
		/// The archive deployed under that context root, or null.
		/// </summary>
		private static string FindArchive(string home, string contextRoot)
		{
			foreach (string folder in new string[] { "deploy", "webapps" })
			{
				string archive = Path.Combine(Path.Combine(home, folder), contextRoot + ".war");
				if (contextRoot.Length > 0 && File.Exists(archive))
					return archive;
			}
			return null;
		}

		private static string ReadWsdl(string archive)
		{
			using (ZipArchive zip = ZipFile.OpenRead(archive))
			{
				foreach (ZipArchiveEntry entry in zip.Entries)
				{
					string name = entry.FullName.Replace('\\', '/');
					if (name.StartsWith("WEB-INF/wsdl/") && name.EndsWith(".wsdl"))
					{
						using (StreamReader reader = new StreamReader(entry.Open()))
							return reader.ReadToEnd();
					}
				}
			}
			throw new FileNotFoundException("The application has no WSDL: " + archive);
		}

		private static void Reply(HttpListenerContext context, int status, string contentType, string text)
		{
			byte[] body = Encoding.UTF8.GetBytes(text);
			context.Response.StatusCode = status;
			context.Response.ContentType = contentType;
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}
}
