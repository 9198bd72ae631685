using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using LorriVex.Chat.WinClient;

namespace LorriVex.Chat.Example {
/// <summary>
/// Joins the room named by the second argument on the service at the first, prints each chat
/// event, and sends each line of standard input as a message. Usage: Example.exe URL LOCATION
/// </summary>
public class Program {
	static Queue lines = Queue.Synchronized(new Queue());
	static bool ended;
	static bool sending;

	[STAThread]
	public static void Main(string[] args) {
		ChatWebService service = new ChatWebService();
		service.Url = args[ 0 ];
		ChatClient client = new ChatClient(service);
		client.ChatEvent += new ChatEventHandler(Print);
		client.ChatEvent += delegate(string name,string type,object info1,object info2,object info3) {
			if ( name == "SENDMESSAGE" && (type == "DISABLE" || type == "ENABLE") )
				sending = type == "DISABLE";
		};
		client.SetClient(Guid.NewGuid(),args[ 1 ],0);

		// Standard input is read on its own thread; the lines are handed to the UI thread.
		Thread reader = new Thread(delegate() {
			string line;
			while ( (line = Console.ReadLine()) != null )
				lines.Enqueue(line);
			ended = true;
		});
		reader.IsBackground = true;
		reader.Start();

		Application.Idle += delegate {
			if ( client.IsConnected() && lines.Count > 0 && client.SendMessage((string)lines.Peek(),null,null) )
				lines.Dequeue();
			if ( ended && lines.Count == 0 && !sending && !client.IsConnecting() ) {
				client.Disconnect(true);
				Application.ExitThread();
			}
		};
		client.Connect();
		Application.Run();
	}

	/// <summary>One line an event but TRACE; a message as its sender's name and text.</summary>
	static void Print(string name,string type,object info1,object info2,object info3) {
		if ( name == "TRACE" )
			return;
		string text = Convert.ToString(info1);
		if ( info1 is ChatMessage ) {
			ChatMessage message = (ChatMessage)info1;
			text = (message.Sender == null ? "" : message.Sender.DisplayName) + ": " + message.MessageText;
		} else if ( info1 is ChatIdentity ) {
			text = ((ChatIdentity)info1).DisplayName;
		}
		Console.WriteLine(name + " " + type + (text == "" ? "" : " " + text));
	}
}
}
