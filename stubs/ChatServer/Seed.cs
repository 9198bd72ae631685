// Part of the stand-in chat server (see Program.cs): the seed it reads at start, and its accounts.
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using LorriVex.Chat.WinClient;

namespace LorriVex.Chat.ChatServer {
[XmlRoot("Seed",Namespace = Seed.Ns)]
public class Seed {
	public const string Ns = "http://www.chatvendor.example/namespace/livechat/";
	[XmlElement("Account")]
	public Account[] Accounts = new Account[0];
	[XmlElement("Feedback")]
	public SupportFeedback[] Feedbacks = new SupportFeedback[0];

	/// <summary>Reads the seed; every account is an operator, numbered from UserId 1.</summary>
	public static Seed Load(string file) {
		Seed seed;
		using ( Stream stream = File.OpenRead(file) )
			seed = (Seed)new XmlSerializer(typeof(Seed),Ns).Deserialize(stream);
		for ( int i = 0;i < seed.Accounts.Length;i++ )
			seed.Accounts[ i ].UserId = i + 1;
		return seed;
	}
}

public class Account {
	public string UserName;
	public string Password;
	public string DisplayName;
	public bool IsAdmin;
	[XmlIgnore]
	public int UserId;
	/// <summary>Kept across connections.</summary>
	[XmlIgnore]
	public ClientXmlNameValueCollection PublicProperties = new ClientXmlNameValueCollection();
	[XmlIgnore]
	public ClientXmlNameValueCollection PrivateProperties = new ClientXmlNameValueCollection();
	/// <summary>UserId to RelationType, "Contact" or "Blocked".</summary>
	[XmlIgnore]
	public Hashtable Relations = new Hashtable();
}
}
