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
	/// <summary>Set when this is a support customer's connection.</summary>
	public Visit Visit;
	/// <summary>The pending invitation, from Inviter.</summary>
	public ChatCommand Command;
	public Connection Inviter;
}

public partial class ChatService {
	Seed _seed;
	Hashtable _sessions = new Hashtable();
	Hashtable _connections = new Hashtable();
	ArrayList _rooms = new ArrayList();
	ArrayList _instants = new ArrayList();
	int _itemid;
	int _guests;
	int _locations;
	Session _session;
	string _address;

	public ChatService(string seedfile) {
		_seed = Seed.Load(seedfile);
	}

	#region Request
	internal string SessionId {
		get {
			return _session.Id;
		}
	}
	/// <summary>Called by the host before each operation, under the service's lock.</summary>
	internal void BeginRequest(string sessionid,string address) {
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
	/// <summary>
	/// A ChatResponse for a call on the cookie's connection: NOTLOGIN when it is unknown, else
	/// READY, or ERROR with the message that the operation returns.
	/// </summary>
	T Answer<T>(ChatCookie cookie,T response,Func<Connection,string> operation) where T : ChatResponse {
		Connection connection = Find(cookie);
		if ( connection == null )
			return Reply(response,"NOTLOGIN");
		response.Cookie = connection.Cookie;
		response.StatusMessage = operation(connection);
		return Reply(response,response.StatusMessage == null ? "READY" : "ERROR");
	}
	Connection Known(ChatCookie cookie) {
		Connection connection = Find(cookie);
		if ( connection == null )
			throw new InvalidOperationException("NOTLOGIN");
		return connection;
	}
	#endregion

	#region Sync items
	/// <summary>
	/// Queues a sync item with the next ItemId, carrying info in its field of info's own type
	/// (a ChatMyInfo goes to MyInfo, a ChatUser to User).
	/// </summary>
	void Queue(ArrayList items,object item,string name,string type,object info) {
		Type itemtype = item.GetType();
		itemtype.GetField("ItemId").SetValue(item,++_itemid);
		itemtype.GetField("SyncName").SetValue(item,name);
		itemtype.GetField("SyncType").SetValue(item,type);
		foreach ( FieldInfo field in itemtype.GetFields() ) {
			if ( info != null && field.FieldType == info.GetType() )
				field.SetValue(item,info);
		}
		items.Add(item);
	}
	void Post(Connection to,string name,string type,object info) {
		Queue(to.Items,new ChatSyncItem(),name,type,info);
	}
	void PostRoom(Room room,string name,string type,object info) {
		foreach ( Connection member in room.Members )
			Post(member,name,type,info);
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
	Connection Named(string displayname) {
		foreach ( Connection connection in _connections.Values ) {
			if ( connection.Info.DisplayName == displayname )
				return connection;
		}
		return null;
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
		bool customer = account == null && cookie.Location == "Support";
		if ( customer )
			cookie.LocationId = ++_locations;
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

		PostRoom(room,"USER","JOIN",UserOf(connection));
		room.Members.Add(connection);
		_connections[ cookie.ClientId ] = connection;
		PostWatchers(connection,"JOIN");
		if ( customer )
			Arrive(connection);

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
		PostRoom(connection.Room,"USER","LEAVE",UserOf(connection));
		PostWatchers(connection,"LEAVE");
		if ( connection.Visit != null )
			Depart(connection.Visit);
	}
	public void Disconnect(ChatCookie cookie) {
		Leave(Known(cookie));
	}
	public ChatSyncResponse Sync(ChatCookie cookie) {
		ChatSyncResponse response = new ChatSyncResponse();
		return Answer(cookie,response,me => {
			ArrayList typing = new ArrayList();
			foreach ( Connection member in me.Room.Members ) {
				if ( member != me && member.IsTyping )
					typing.Add(member.Info.DisplayName);
			}
			response.Items = Take(me);
			response.TypingUsers = (string[])typing.ToArray(typeof(string));
			return null;
		});
	}
	public ChatLoadUsersResponse LoadUsers(ChatCookie cookie) {
		ChatLoadUsersResponse response = new ChatLoadUsersResponse();
		return Answer(cookie,response,me => {
			response.Users = UsersOf(me.Room);
			return null;
		});
	}
	public ChatLoadContactsResponse LoadContacts(ChatCookie cookie) {
		ChatLoadContactsResponse response = new ChatLoadContactsResponse();
		return Answer(cookie,response,me => {
			response.Contacts = ContactsOf(me.Account);
			return null;
		});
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
		Stamp(from,message);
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
		Broadcast(from.Room,message);
		return "READY";
	}
	static ChatMessage Stamp(Connection from,ChatMessage message) {
		message.Sender = UserOf(from);
		message.MessageTime = DateTime.Now;
		return message;
	}
	/// <summary>A public message: to everyone in the room who does not block the sender.</summary>
	void Broadcast(Room room,ChatMessage message) {
		foreach ( Connection member in room.Members ) {
			if ( !Blocks(member,message.Sender) )
				Post(member,"MESSAGE","NEW",message);
		}
		room.Messages.Add(message);
	}
	/// <summary>Keeps a private message as {message, offline} for GetInstantMessgages.</summary>
	void KeepInstant(ChatMessage message,bool offline) {
		_instants.Add(new object[] {message,offline});
	}
	/// <summary>To imtouser alone when given, else to the room.</summary>
	public ChatResponse SendEmotion(ChatCookie cookie,string text,string imtouser) {
		return Answer(cookie,new ChatResponse(),me => {
			ChatMessage message = Stamp(me,new ChatMessage());
			message.MessageType = "EMOTION";
			message.MessageText = text;
			if ( string.IsNullOrEmpty(imtouser) ) {
				Broadcast(me.Room,message);
				return null;
			}
			Connection to = Named(imtouser);
			if ( to == null )
				return "No such user online: " + imtouser;
			message.ToUser = UserOf(to);
			if ( !Blocks(to,message.Sender) )
				Post(to,"MESSAGE","NEW",message);
			return null;
		});
	}
	/// <summary>
	/// The private messages between me and targetid, numbered from 1 as kept: only offline ones
	/// when offlineonly, only numbers below maxid when maxid &gt; 0, the last count, oldest first.
	/// </summary>
	public ChatMessage[] GetInstantMessgages(ChatCookie cookie,int targetid,bool offlineonly,int maxid,int count) {
		int me = Known(cookie).Info.UserId;
		ArrayList found = new ArrayList();
		int number = 0;
		foreach ( object[] kept in _instants ) {
			ChatMessage message = (ChatMessage)kept[ 0 ];
			int from = message.Sender.UserId;
			int to = message.ToUser.UserId;
			if ( !(from == me && to == targetid || from == targetid && to == me) )
				continue;
			number++;
			if ( (!offlineonly || (bool)kept[ 1 ]) && (maxid <= 0 || number < maxid) )
				found.Add(message);
		}
		int skip = Math.Max(0,found.Count - Math.Max(0,count));
		return (ChatMessage[])found.GetRange(skip,found.Count - skip).ToArray(typeof(ChatMessage));
	}
	/// <summary>Operators only: the file's name, without its folder, and size to the room.</summary>
	public ChatResponse OperatorSendFile(ChatCookie cookie,string filename,string filemime,byte[] filedata) {
		return Answer(cookie,new ChatResponse(),me => {
			if ( !me.Info.IsOperator )
				return "Only operators send files.";
			ChatMessage message = Stamp(me,new ChatMessage());
			message.MessageType = "FILE";
			message.MessageText = filename.Substring(filename.LastIndexOfAny(new char[] {'/','\\'}) + 1) + " (" + filedata.Length + " bytes)";
			Broadcast(me.Room,message);
			return null;
		});
	}
	#endregion

	#region Properties and presence
	public void SetPublicProperty(ChatCookie cookie,string name,string val) {
		Connection me = Known(cookie);
		me.Info.PublicProperties[ name ] = val;
		PostRoom(me.Room,"USER","UPDATE",UserOf(me));
	}
	public void SetPrivateProperty(ChatCookie cookie,string name,string val) {
		Connection me = Known(cookie);
		me.Info.PrivateProperties[ name ] = val;
		Post(me,"MYINFO","UPDATE",me.Info);
	}
	/// <summary>The signed-in account's private property "Skin".</summary>
	public void SaveSkin(string skin) {
		if ( _session.Account == null )
			throw new InvalidOperationException("NOTLOGON");
		_session.Account.PrivateProperties[ "Skin" ] = skin;
	}
	public ChatResponse SetOnlineStatus(ChatCookie cookie,string status) {
		return Answer(cookie,new ChatResponse(),me => {
			me.Info.OnlineStatus = status;
			PostRoom(me.Room,"USER","UPDATE",UserOf(me));
			PostWatchers(me,"UPDATE");
			return null;
		});
	}
	#endregion

	#region Contacts
	/// <summary>Sets my relation to an account, or with null removes it, and tells me as fits.</summary>
	string Relate(Connection me,int userid,string relation) {
		Account account = AccountOf(userid);
		if ( account == null || me.Account == null )
			return "No such account, or not signed in.";
		bool had = me.Account.Relations.ContainsKey(userid);
		if ( relation == null && !had )
			return null;
		if ( relation != null )
			me.Account.Relations[ userid ] = relation;
		ChatContact contact = ContactOf(me.Account,account);
		if ( relation == null )
			me.Account.Relations.Remove(userid);
		Post(me,"CONTACT",relation == null ? "REMOVE" : had ? "UPDATE" : "ADD",contact);
		return null;
	}
	public ChatResponse AddContact(ChatCookie cookie,int userid) {
		return Answer(cookie,new ChatResponse(),me => Relate(me,userid,"Contact"));
	}
	public ChatResponse RemoveContact(ChatCookie cookie,int userid) {
		return Answer(cookie,new ChatResponse(),me => me.Account != null && me.Account.Relations.ContainsKey(userid) ? Relate(me,userid,null) : "Not a contact.");
	}
	public ChatResponse BlockContact(ChatCookie cookie,int userid,bool block,bool keepcontact) {
		return Answer(cookie,new ChatResponse(),me => Relate(me,userid,block ? "Blocked" : keepcontact ? "Contact" : null));
	}
	#endregion

	#region Private chat
	/// <summary>COMMAND NEW to the online user of that name, whose current command it becomes.</summary>
	string Invite(Connection me,string username,int locationid) {
		Connection to = Named(username);
		if ( to == null )
			return "No such user online: " + username;
		to.Command = Command("INVITE",me.Info.DisplayName,"Private",locationid.ToString());
		to.Inviter = me;
		Post(to,"COMMAND","NEW",to.Command);
		return null;
	}
	static ChatCommand Command(string name,params string[] arguments) {
		ChatCommand command = new ChatCommand();
		command.Name = name;
		command.Arguments = arguments;
		return command;
	}
	public ChatResponse InvitePrivateChat(ChatCookie cookie,string username) {
		return Answer(cookie,new ChatResponse(),me => Invite(me,username,++_locations));
	}
	public ChatResponse InviteIntoPrivate(ChatCookie cookie,string username) {
		return Answer(cookie,new ChatResponse(),me => me.Room.Channel.Location != "Private" ? "Not in a private room." : Invite(me,username,me.Room.Channel.LocationId));
	}
	public ChatResponse AcceptPrivateChat(ChatCookie cookie) {
		return Answer(cookie,new ChatResponse(),me => {
			if ( me.Command == null )
				return "Nothing to accept.";
			ChatCommand accept = Command("ACCEPT",me.Info.DisplayName,"Private",me.Command.Arguments[ 2 ]);
			Post(me.Inviter,"COMMAND","NEW",accept);
			Post(me,"COMMAND","NEW",accept);
			me.Command = null;
			return null;
		});
	}
	public ChatResponse RejectCurrentCommand(ChatCookie cookie) {
		return Answer(cookie,new ChatResponse(),me => {
			if ( me.Command == null )
				return "Nothing to reject.";
			Post(me.Inviter,"COMMAND","NEW",Command("REJECT",me.Info.DisplayName));
			me.Command = null;
			return null;
		});
	}
	#endregion

	#region Room administration
	/// <summary>Admins only: ChannelName, Locked, AllowAnonymous or Silence; CHANNEL UPDATE to the room.</summary>
	public ChatResponse AdminChangeChannelOption(ChatCookie cookie,string name,string val) {
		return Answer(cookie,new ChatResponse(),me => {
			if ( !me.Info.IsAdmin )
				return "Only admins change the room.";
			switch ( name ) {
				case "ChannelName":
					me.Room.Channel.ChannelName = val;
					break;
				case "Locked":
					me.Room.Channel.Locked = bool.Parse(val);
					break;
				case "AllowAnonymous":
					me.Room.Channel.AllowAnonymous = bool.Parse(val);
					break;
				case "Silence":
					me.Room.Silence = bool.Parse(val);
					break;
				default:
					return "Unknown option: " + name;
			}
			PostRoom(me.Room,"CHANNEL","UPDATE",me.Room.Channel);
			return null;
		});
	}
	#endregion
}
}
