// Part of the stand-in chat server (see Program.cs): its in-memory state and the chat operations,
// each computing its answer from what it was sent. Not the real server.
using System;
using System.Collections;
using System.Reflection;
using LorriVex.Chat.WinClient;

namespace LorriVex.Chat.ChatServer {
/// <summary>An HTTP session, signed in when Account is set.</summary>
public class Session {
	public string Id;
	public Account Account;
}

public class Room {
	public ChatChannel Channel;
	public bool Silence;
	public ArrayList Members = new ArrayList();
	/// <summary>The public messages, oldest first.</summary>
	public ArrayList Messages = new ArrayList();
}

/// <summary>A chat connection, known by its cookie's ClientId.</summary>
public class Connection {
	public ChatCookie Cookie;
	public Account Account;
	public ChatMyInfo Info;
	public Room Room;
	public ArrayList Items = new ArrayList();
	public bool IsTyping;
}

public partial class ChatService {
	Seed _seed;
	Hashtable _sessions = new Hashtable();
	Hashtable _connections = new Hashtable();
	ArrayList _rooms = new ArrayList();
	ArrayList _instants = new ArrayList();
	int _itemid;
	int _guests;
	Session _session;
	string _address;

	public ChatService(string seedfile) {
		_seed = Seed.Load(seedfile);
	}

	#region Request
	public string SessionId {
		get {
			return _session.Id;
		}
	}
	/// <summary>Called by the host before each operation, under the service's lock.</summary>
	public void BeginRequest(string sessionid,string address) {
		_session = sessionid == null ? null : (Session)_sessions[ sessionid ];
		if ( _session == null )
			NewSession();
		_address = address;
	}
	void NewSession() {
		_session = new Session();
		_session.Id = Guid.NewGuid().ToString("N");
		_sessions[ _session.Id ] = _session;
	}
	/// <summary>Sets the status, and makes every array that is still null empty.</summary>
	static T Reply<T>(T response,string status) {
		foreach ( FieldInfo field in response.GetType().GetFields() ) {
			if ( field.FieldType.IsArray && field.GetValue(response) == null )
				field.SetValue(response,Array.CreateInstance(field.FieldType.GetElementType(),0));
		}
		response.GetType().GetField("Status").SetValue(response,status);
		return response;
	}
	/// <summary>The connection of the cookie, recording its IsTyping; null when unknown.</summary>
	Connection Find(ChatCookie cookie) {
		Connection connection = (Connection)_connections[ cookie.ClientId ];
		if ( connection != null )
			connection.IsTyping = cookie.IsTyping;
		return connection;
	}
	Connection Known(ChatCookie cookie) {
		Connection connection = Find(cookie);
		if ( connection == null )
			throw new InvalidOperationException("NOTLOGIN");
		return connection;
	}
	#endregion

	#region Sync items
	void Post(Connection to,string name,string type,object info) {
		ChatSyncItem item = new ChatSyncItem();
		item.ItemId = ++_itemid;
		item.SyncName = name;
		item.SyncType = type;
		item.Message = info as ChatMessage;
		item.MyInfo = info as ChatMyInfo;
		item.User = item.MyInfo == null ? info as ChatUser : null;
		item.Contact = info as ChatContact;
		item.Channel = info as ChatChannel;
		item.Command = info as ChatCommand;
		to.Items.Add(item);
	}
	void PostRoom(Room room,Connection except,string name,string type,object info) {
		foreach ( Connection member in room.Members ) {
			if ( member != except )
				Post(member,name,type,info);
		}
	}
	/// <summary>CONTACT items about me to every connection whose account has me as a contact.</summary>
	void PostWatchers(Connection me,string type) {
		if ( me.Account == null )
			return;
		foreach ( Connection watcher in _connections.Values ) {
			if ( watcher.Account != null && watcher.Account.Relations.ContainsKey(me.Account.UserId) )
				Post(watcher,"CONTACT",type,ContactOf(watcher.Account,me.Account));
		}
	}
	static ChatSyncItem[] Take(Connection connection) {
		ChatSyncItem[] items = (ChatSyncItem[])connection.Items.ToArray(typeof(ChatSyncItem));
		connection.Items.Clear();
		return items;
	}
	#endregion

	#region Users
	/// <summary>What the others see of a connection; never its private properties.</summary>
	static ChatUser UserOf(Connection connection) {
		ChatUser user = new ChatUser();
		user.DisplayName = connection.Info.DisplayName;
		user.UserId = connection.Info.UserId;
		user.OnlineStatus = connection.Info.OnlineStatus;
		user.IsOperator = connection.Info.IsOperator;
		user.IsAdmin = connection.Info.IsAdmin;
		user.PublicProperties = connection.Info.PublicProperties;
		return user;
	}
	static ChatUser[] UsersOf(Room room) {
		ChatUser[] users = new ChatUser[ room.Members.Count ];
		for ( int i = 0;i < users.Length;i++ )
			users[ i ] = UserOf((Connection)room.Members[ i ]);
		return users;
	}
	Connection Online(int userid) {
		foreach ( Connection connection in _connections.Values ) {
			if ( connection.Account != null && connection.Account.UserId == userid )
				return connection;
		}
		return null;
	}
	Account AccountOf(int userid) {
		return userid > 0 && userid <= _seed.Accounts.Length ? _seed.Accounts[ userid - 1 ] : null;
	}
	ChatContact ContactOf(Account owner,Account account) {
		Connection online = Online(account.UserId);
		ChatContact contact = new ChatContact();
		contact.DisplayName = account.DisplayName;
		contact.UserId = account.UserId;
		contact.IsOperator = true;
		contact.OnlineStatus = online == null ? "OFFLINE" : online.Info.OnlineStatus;
		contact.PublicProperties = account.PublicProperties;
		contact.RelationType = (string)owner.Relations[ account.UserId ];
		return contact;
	}
	ChatContact[] ContactsOf(Account owner) {
		ArrayList contacts = new ArrayList();
		if ( owner != null ) {
			foreach ( int userid in owner.Relations.Keys )
				contacts.Add(ContactOf(owner,AccountOf(userid)));
		}
		return (ChatContact[])contacts.ToArray(typeof(ChatContact));
	}
	static bool Blocks(Connection connection,ChatUser sender) {
		return connection.Account != null && sender.UserId > 0 && "Blocked".Equals(connection.Account.Relations[ sender.UserId ]);
	}
	#endregion

	#region Connection
	Room RoomOf(string location,int locationid) {
		foreach ( Room room in _rooms ) {
			if ( room.Channel.Location == location && room.Channel.LocationId == locationid )
				return room;
		}
		Room created = new Room();
		created.Channel = new ChatChannel();
		created.Channel.Location = location;
		created.Channel.LocationId = locationid;
		created.Channel.ChannelId = _rooms.Count + 1;
		created.Channel.ChannelName = location;
		created.Channel.AllowAnonymous = true;
		_rooms.Add(created);
		return created;
	}
	public ChatConnectionResponse Connect(ChatCookie cookie) {
		ChatConnectionResponse response = new ChatConnectionResponse();
		if ( string.IsNullOrEmpty(cookie.Location) )
			return Reply(response,"NOTENABLE");
		Account account = _session.Account;
		Room room = RoomOf(cookie.Location,cookie.LocationId);
		if ( room.Channel.Locked && (account == null || !account.IsAdmin) )
			return Reply(response,"LOCKED");
		if ( !room.Channel.AllowAnonymous && account == null )
			return Reply(response,"NOTLOGON");
		Connection old = (Connection)_connections[ cookie.ClientId ];
		if ( old != null )
			Leave(old);

		Connection connection = new Connection();
		connection.Account = account;
		connection.Room = room;
		connection.Info = new ChatMyInfo();
		if ( account != null ) {
			connection.Info.DisplayName = account.DisplayName;
			connection.Info.UserId = account.UserId;
			connection.Info.IsOperator = true;
			connection.Info.IsAdmin = account.IsAdmin;
			connection.Info.PublicProperties = account.PublicProperties;
			connection.Info.PrivateProperties = account.PrivateProperties;
		} else {
			connection.Info.DisplayName = "Guest " + (++_guests);
			connection.Info.PublicProperties = new ClientXmlNameValueCollection();
			connection.Info.PrivateProperties = new ClientXmlNameValueCollection();
		}
		connection.Info.OnlineStatus = "ONLINE";
		cookie.ChannelId = room.Channel.ChannelId;
		cookie.LocationId = room.Channel.LocationId;
		connection.Cookie = cookie;

		PostRoom(room,null,"USER","JOIN",UserOf(connection));
		room.Members.Add(connection);
		_connections[ cookie.ClientId ] = connection;
		PostWatchers(connection,"JOIN");

		response.Cookie = cookie;
		response.ServerTime = DateTime.Now;
		response.Channel = room.Channel;
		response.MyInfo = connection.Info;
		response.Users = UsersOf(room);
		response.Contacts = ContactsOf(account);
		int skip = Math.Max(0,room.Messages.Count - 20);
		response.Messages = (ChatMessage[])room.Messages.GetRange(skip,room.Messages.Count - skip).ToArray(typeof(ChatMessage));
		return Reply(response,"READY");
	}
	void Leave(Connection connection) {
		_connections.Remove(connection.Cookie.ClientId);
		connection.Room.Members.Remove(connection);
		PostRoom(connection.Room,null,"USER","LEAVE",UserOf(connection));
		PostWatchers(connection,"LEAVE");
	}
	public void Disconnect(ChatCookie cookie) {
		Leave(Known(cookie));
	}
	public ChatSyncResponse Sync(ChatCookie cookie) {
		ChatSyncResponse response = new ChatSyncResponse();
		Connection connection = Find(cookie);
		if ( connection == null )
			return Reply(response,"NOTLOGIN");
		ArrayList typing = new ArrayList();
		foreach ( Connection member in connection.Room.Members ) {
			if ( member != connection && member.IsTyping )
				typing.Add(member.Info.DisplayName);
		}
		response.Cookie = connection.Cookie;
		response.Items = Take(connection);
		response.TypingUsers = (string[])typing.ToArray(typeof(string));
		return Reply(response,"READY");
	}
	public ChatLoadUsersResponse LoadUsers(ChatCookie cookie) {
		ChatLoadUsersResponse response = new ChatLoadUsersResponse();
		Connection connection = Find(cookie);
		if ( connection == null )
			return Reply(response,"NOTLOGIN");
		response.Cookie = connection.Cookie;
		response.Users = UsersOf(connection.Room);
		return Reply(response,"READY");
	}
	public ChatLoadContactsResponse LoadContacts(ChatCookie cookie) {
		ChatLoadContactsResponse response = new ChatLoadContactsResponse();
		Connection connection = Find(cookie);
		if ( connection == null )
			return Reply(response,"NOTLOGIN");
		response.Cookie = connection.Cookie;
		response.Contacts = ContactsOf(connection.Account);
		return Reply(response,"READY");
	}
	#endregion

	#region Messages
	public ChatSyncResponse SendMessage(ChatCookie cookie,ChatMessage message,bool outsyncitem) {
		ChatSyncResponse response = new ChatSyncResponse();
		Connection connection = Find(cookie);
		if ( connection == null )
			return Reply(response,"NOTLOGIN");
		response.Cookie = connection.Cookie;
		if ( string.IsNullOrEmpty(message.MessageText) && string.IsNullOrEmpty(message.MessageHtml) ) {
			response.StatusMessage = "The message is empty.";
			return Reply(response,"ERROR");
		}
		if ( connection.Room.Silence && !connection.Info.IsAdmin )
			return Reply(response,"SILENCE");
		string status = Deliver(connection,message);
		if ( status == "READY" && outsyncitem )
			response.Items = Take(connection);
		Reply(response,status);
		if ( !outsyncitem )
			response.Items = null;
		return response;
	}
	/// <summary>
	/// To a user in the room: to both only, as a whisper. To an account that is not online: kept
	/// as an offline instant message. Else to the whole room. Never to one who blocks the sender.
	/// </summary>
	string Deliver(Connection from,ChatMessage message) {
		message.Sender = UserOf(from);
		message.MessageTime = DateTime.Now;
		Connection to = null;
		foreach ( Connection member in from.Room.Members ) {
			if ( message.ToUser != null && ChatClient.UserEquals(UserOf(member),message.ToUser) )
				to = member;
		}
		if ( to != null ) {
			message.Whisper = true;
			KeepInstant(message,false);
			Post(from,"MESSAGE","NEW",message);
			if ( to != from && !Blocks(to,message.Sender) )
				Post(to,"MESSAGE","NEW",message);
			return "READY";
		}
		if ( message.ToUser != null && AccountOf(message.ToUser.UserId) != null && Online(message.ToUser.UserId) == null ) {
			KeepInstant(message,true);
			return "SENDASOFFLINE";
		}
		foreach ( Connection member in from.Room.Members ) {
			if ( !Blocks(member,message.Sender) )
				Post(member,"MESSAGE","NEW",message);
		}
		from.Room.Messages.Add(message);
		return "READY";
	}
	/// <summary>Keeps a private message as {message, offline} for GetInstantMessgages.</summary>
	void KeepInstant(ChatMessage message,bool offline) {
		_instants.Add(new object[] {message,offline});
	}
	#endregion
}
}
