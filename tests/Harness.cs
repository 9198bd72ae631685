using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using LorriVex.Chat.ChatServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorriVex.Chat.WinClient.Tests {
/// <summary>
/// Starts the stand-in server in-process on a free loopback port, makes proxies and clients for
/// it, and runs the Windows Forms message loop until what a test waits for has happened.
/// </summary>
public static class Harness {
	static readonly SoapHost host;
	static readonly string url;

	static Harness() {
		int port = FreePort();
		host = new SoapHost(port,Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"seed.xml"));
		host.Start();
		url = "http://127.0.0.1:" + port + "/";
	}

	static int FreePort() {
		TcpListener probe = new TcpListener(IPAddress.Loopback,0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	/// <summary>
	/// A server that answers the next request on a free loopback port with a SOAP envelope around
	/// body, then stops; returns its URL. For replies that the stand-in never gives.
	/// </summary>
	public static string AnswerOnce(string body) {
		string at = "http://127.0.0.1:" + FreePort() + "/";
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(at);
		listener.Start();
		listener.BeginGetContext(delegate(IAsyncResult result) {
			HttpListenerContext context = listener.EndGetContext(result);
			byte[] reply = Encoding.UTF8.GetBytes("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" + body + "</soap:Body></soap:Envelope>");
			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.ContentLength64 = reply.Length;
			context.Response.OutputStream.Write(reply,0,reply.Length);
			context.Response.Close();
			listener.Close();
		},null);
		return at;
	}

	public static ChatWebService Proxy(CookieContainer cookies) {
		ChatWebService proxy = new ChatWebService();
		proxy.Url = url;
		proxy.CookieContainer = cookies;
		return proxy;
	}

	/// <summary>Cookies of a session signed in as that account.</summary>
	public static CookieContainer SignIn(string username,string password) {
		CookieContainer cookies = new CookieContainer();
		ChatWebService proxy = Proxy(cookies);
		proxy.SupportInit();
		Assert.True(proxy.SupportLogin(username,password));
		return cookies;
	}

	/// <summary>The cookie a caller of the proxy's chat calls builds for a client.</summary>
	public static ChatCookie CookieOf(ChatClient client) {
		ChatCookie cookie = new ChatCookie();
		cookie.ClientId = client.ClientId;
		cookie.Location = client.Location;
		cookie.LocationId = client.LocationId;
		return cookie;
	}

	/// <summary>A client that joins location, connected (CONNECTION READY) unless told not to wait.</summary>
	public static Recorder Join(string location,CookieContainer cookies = null,bool wait = true,int locationid = 0) {
		Recorder recorder = new Recorder(new ChatClient(Proxy(cookies)));
		recorder.Client.SetClient(Guid.NewGuid(),location,locationid);
		recorder.Client.Connect();
		if ( wait )
			recorder.Wait("CONNECTION","READY");
		return recorder;
	}

	public static void Leave(params Recorder[] recorders) {
		foreach ( Recorder r in recorders )
			r.Client.Disconnect(true);
	}

	/// <summary>Runs the message loop until done() or the timeout; returns done().</summary>
	public static bool Pump(Func<bool> done,int timeout = 10000) {
		DateTime end = DateTime.Now.AddMilliseconds(timeout);
		using ( Timer timer = new Timer() ) {
			timer.Interval = 20;
			timer.Tick += delegate {
				if ( done() || DateTime.Now > end ) {
					timer.Stop();
					Application.ExitThread();
				}
			};
			timer.Start();
			Application.Run();
		}
		return done();
	}
}

/// <summary>Records a client's chat events; Wait finds them in order.</summary>
public class Recorder {
	public readonly ChatClient Client;
	public readonly ArrayList Events = new ArrayList();
	int _seen;

	public Recorder(ChatClient client) {
		Client = client;
		client.ChatEvent += delegate(string name,string type,object info1,object info2,object info3) {
			Events.Add(new object[] {name,type,info1,info2});
		};
	}

	object[] Next(string name,string type,Predicate<object> match) {
		for ( int i = _seen;i < Events.Count;i++ ) {
			object[] e = (object[])Events[ i ];
			if ( (string)e[ 0 ] == name && (string)e[ 1 ] == type && (match == null || match(e[ 2 ])) ) {
				_seen = i + 1;
				return e;
			}
		}
		return null;
	}
	/// <summary>The next event of that name and type after the last one waited for, info1 first.</summary>
	public object[] Wait(string name,string type,Predicate<object> match = null) {
		object[] found = null;
		Harness.Pump(() => found != null || (found = Next(name,type,match)) != null);
		Assert.True(found != null,"no " + name + " " + type + " event");
		return found;
	}
	/// <summary>Pumps for ms and says whether such an event came.</summary>
	public bool Comes(string name,string type,int ms) {
		bool came = false;
		return Harness.Pump(() => came || (came = Next(name,type,null) != null),ms);
	}
}
}
