// A stand-in for the chat web service that ChatWebService calls, which can't be had here: an
// in-memory SOAP host on HttpListener, not the real server. ../../../shared/stub-server.md says
// what each operation does.
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using LorriVex.Chat.WinClient;

namespace LorriVex.Chat.ChatServer {
public class Program {
	public static void Main(string[] args) {
		int port = args.Length > 0 ? int.Parse(args[ 0 ]) : 8080;
		string seed = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"seed.xml");
		new SoapHost(port,seed).Start();
		Console.WriteLine("Stand-in chat server on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}
}

/// <summary>
/// Stand-in SOAP host: the operation is the last segment of SOAPAction, and the body is read and
/// written by XmlSerializer over the parameters of the <see cref="ChatService"/> method of that
/// name. An exception goes back as a SOAP fault with HTTP 500.
/// </summary>
public class SoapHost {
	const string Ns = "http://www.lorrivex.net/namespace/cutechat/";
	const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
	const string SessionCookie = "ChatSessionId";
	HttpListener _listener = new HttpListener();
	Hashtable _serializers = new Hashtable();
	readonly ChatService _service;

	public SoapHost(int port,string seedfile) {
		_service = new ChatService(seedfile);
		_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
	}
	public void Start() {
		_listener.Start();
		_listener.BeginGetContext(OnContext,null);
	}
	void OnContext(IAsyncResult result) {
		HttpListenerContext context;
		try {
			context = _listener.EndGetContext(result);
			_listener.BeginGetContext(OnContext,null);
		}
		catch (Exception) {
			return;
		}
		Handle(context);
	}

	/// <summary>[0] reads the request's parameters, [1] writes the reply.</summary>
	XmlSerializer[] Serializers(MethodInfo method) {
		lock ( _serializers ) {
			XmlSerializer[] pair = (XmlSerializer[])_serializers[ method.Name ];
			if ( pair != null )
				return pair;
			XmlReflectionImporter importer = new XmlReflectionImporter(Ns);
			importer.IncludeType(typeof(ChatIdentity));
			importer.IncludeType(typeof(SupportCustomerBase));
			ParameterInfo[] parameters = method.GetParameters();
			XmlReflectionMember[] request = new XmlReflectionMember[ parameters.Length ];
			for ( int i = 0;i < parameters.Length;i++ ) {
				request[ i ] = new XmlReflectionMember();
				request[ i ].MemberName = parameters[ i ].Name;
				request[ i ].MemberType = parameters[ i ].ParameterType;
			}
			XmlReflectionMember[] reply = new XmlReflectionMember[ method.ReturnType == typeof(void) ? 0 : 1 ];
			if ( reply.Length == 1 ) {
				reply[ 0 ] = new XmlReflectionMember();
				reply[ 0 ].MemberName = method.Name + "Result";
				reply[ 0 ].MemberType = method.ReturnType;
			}
			// One mapping a call: Mono refuses two empty ones (no parameters, void) in one call.
			pair = new XmlSerializer[] {
				XmlSerializer.FromMappings(new XmlMapping[] {importer.ImportMembersMapping(method.Name,Ns,request,true)})[ 0 ],
				XmlSerializer.FromMappings(new XmlMapping[] {importer.ImportMembersMapping(method.Name + "Response",Ns,reply,true)})[ 0 ]
			};
			_serializers[ method.Name ] = pair;
			return pair;
		}
	}

	void Handle(HttpListenerContext context) {
		HttpListenerResponse response = context.Response;
		MemoryStream body = new MemoryStream();
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Encoding = new UTF8Encoding(false);
		XmlWriter writer = XmlWriter.Create(body,settings);
		writer.WriteStartElement("soap","Envelope",SoapNs);
		writer.WriteAttributeString("xmlns","xsi",null,"http://www.w3.org/2001/XMLSchema-instance");
		writer.WriteAttributeString("xmlns","xsd",null,"http://www.w3.org/2001/XMLSchema");
		writer.WriteStartElement("soap","Body",SoapNs);
		try {
			string action = (context.Request.Headers[ "SOAPAction" ] ?? "").Trim('"');
			MethodInfo method = typeof(ChatService).GetMethod(action.Substring(action.LastIndexOf('/') + 1),BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if ( method == null )
				throw new InvalidOperationException("Unknown operation: " + action);
			XmlSerializer[] serializers = Serializers(method);
			XmlReader reader = XmlReader.Create(context.Request.InputStream);
			reader.ReadToFollowing("Body",SoapNs);
			reader.ReadStartElement();
			reader.MoveToContent();
			object[] args = (object[])serializers[ 0 ].Deserialize(reader);
			Cookie cookie = context.Request.Cookies[ SessionCookie ];
			string sessionid = cookie == null ? null : cookie.Value;
			object result;
			lock ( _service ) {
				_service.BeginRequest(sessionid,context.Request.RemoteEndPoint.Address.ToString());
				try {
					result = method.Invoke(_service,args);
				}
				catch (TargetInvocationException e) {
					throw e.InnerException;
				}
				if ( _service.SessionId != sessionid )
					response.Headers.Add("Set-Cookie",SessionCookie + "=" + _service.SessionId + "; path=/");
				// Written under the lock, so no other call changes what the reply holds meanwhile.
				serializers[ 1 ].Serialize(writer,method.ReturnType == typeof(void) ? new object[0] : new object[] {result});
			}
		}
		catch (Exception e) {
			writer.WriteStartElement("soap","Fault",SoapNs);
			writer.WriteElementString("faultcode","soap:Server");
			writer.WriteElementString("faultstring",e.Message);
			writer.WriteElementString("detail","");
			writer.WriteEndElement();
			response.StatusCode = 500;
		}
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.Flush();
		response.ContentType = "text/xml; charset=utf-8";
		response.ContentLength64 = body.Length;
		response.OutputStream.Write(body.GetBuffer(),0,(int)body.Length);
		response.Close();
	}
}
}
