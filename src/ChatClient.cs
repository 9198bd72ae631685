using System;
using System.Xml.Serialization;
using System.Collections;
using System.ComponentModel;
using System.Web.Services.Protocols;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace LorriVex.Chat.WinClient {
/// <summary>Represent a chat client that communicate with <see cref="ChatWebService"/></summary>
public class ChatClient:ClientBase {
	/// <summary>
	/// Polling period in milliseconds; InvokeSyncTimer starts a new sync only after more than this
	/// much time has passed since the previous sync returned.
	/// </summary>
	int _syncinterval = 500;

	/// <summary>
	/// Starts with a fresh placeholder state, so the channel, info and list properties return
	/// "(Unknown)" objects and empty arrays before any Connect.
	/// </summary>
	public ChatClient(ChatWebService service):base(service) {
		ResetChatVars();
	}

	#region ActiveXLikeEvent
	/// <summary>
	/// Polling is driven from here rather than by a timer object: on each idle notification the
	/// client checks whether a sync is due.
	/// </summary>
	protected override void OnWinThreadIdle() {
		 base.OnWinThreadIdle();
		 InvokeSyncTimer();
	 }
	#endregion
	#region Chat properties and control
	public int SyncInterval {
		get {
			return _syncinterval;
		}
		set {
			_syncinterval = value;
		}
	}
	System.Guid _clientid;
	string      _location;
	int         _locationid;
	/// <summary>
	/// These values are copied into the cookie only inside Connect, so they must be set before
	/// calling it; changing them later has no effect until the next Connect.
	/// </summary>
	public void SetClient(System.Guid clientid,string location,int locationid) {
		_clientid = clientid;
		_location = location;
		_locationid = locationid;
	}
	public System.Guid ClientId {
		get {
			return _clientid;
		}
	}
	public string Location {
		get {
			return _location;
		}
	}
	public int  LocationId {
		get {
			return _locationid;
		}
	}
	ChatContact _selectedcontact;
	ChatUser    _selecteduser;
	/// <summary>
	/// The setter resolves the given identity against the current contact list with UserEquals and
	/// stores the list's own instance, or null when no entry matches. The update event is raised
	/// even when the selection is unchanged; only a null assigned over a null selection returns
	/// early.
	/// </summary>
	public ChatContact SelectedContact {
		set {
			if ( _selectedcontact == null && value == null )
				return;
			_selectedcontact = null;
			for ( int i = 0;i < chatvars.contacts.Length;i++ ) {
				if ( ChatClient.UserEquals(value,chatvars.contacts[ i ]) ) {
					_selectedcontact = chatvars.contacts[ i ];
					break;
				}
			}
			_InvokeChatEvent( "SELECTEDCONTACT","UPDATE",null,null );
		}
		get {
			return _selectedcontact;
		}
	}
	/// <summary>
	/// Same resolution as SelectedContact but against the user list; assigning a user that is not
	/// listed clears the selection.
	/// </summary>
	public ChatUser SelectedUser {
		set {
			if ( _selecteduser == null && value == null )
				return;
			_selecteduser = null;
			for ( int i = 0;i < chatvars.users.Length;i++ ) {
				if ( ChatClient.UserEquals(value,chatvars.users[ i ]) ) {
					_selecteduser = chatvars.users[ i ];
					break;
				}
			}
			_InvokeChatEvent( "SELECTEDUSER","UPDATE",null,null );
		}
		get {
			return _selecteduser;
		}
	}
	/// <summary>
	/// Identities match by reference, or by equal non-zero UserId, or, when both ids are 0, by
	/// equal DisplayName. For example, ids 5 and 5 match whatever the names, ids 5 and 6 never
	/// match, and two id-0 entries both named "Ann" match.
	/// </summary>
	public static bool UserEquals(ChatIdentity user1,ChatIdentity user2) {
		if ( user1 == user2 )
			return true;
		if ( user1 == null || user2 == null )
			return false;
		if ( user1.UserId != user2.UserId )
			return false;
		if ( user1.UserId != 0 )
			return true;
		return user1.DisplayName == user2.DisplayName;
	}
	#endregion

	#region ChatVars
	/// <summary>
	/// Holds all per-connection state in one object, so ResetChatVars can discard lists, flags,
	/// traces, errors, messages and lastsyncid in a single assignment.
	/// </summary>
	class ChatVars {
		/// <summary>
		/// Each read builds a new placeholder, so a fresh ChatVars never shares these objects with
		/// an earlier one.
		/// </summary>
		internal static ChatChannel UnknownChannel {
			get {
				var channel = new ChatChannel();
				channel.ChannelName = "(Unknown)";
				return channel;
			}
		}
		internal static ChatMyInfo UnknownMyInfo {
			get {
				var info = new ChatMyInfo();
				info.DisplayName = "(Unknown)";
				info.UserId = 0;
				info.PublicProperties = new ClientXmlNameValueCollection();
				info.PrivateProperties = new ClientXmlNameValueCollection();
				return info;
			}
		}
		internal ChatCookie cookie     = new ChatCookie();
		/// <summary>
		/// The serverTime/clientTime pair records the server clock and the local clock at the same
		/// moment; GetServerTime uses their difference.
		/// </summary>
		internal DateTime serverTime   = DateTime.Now;
		internal DateTime clientTime   = DateTime.Now;

		internal ChatChannel channel   = UnknownChannel;
		internal ChatMyInfo myinfo     = UnknownMyInfo;
		internal ChatUser[]           users = new ChatUser[0];
		internal ChatContact[]       contacts = new ChatContact[0];
		internal string[]     typingUsers = new string[0];

		internal bool connecting;
		internal bool connected;
		internal bool connect_cancelled;

		/// <summary>
		/// sync enables polling, syncing marks a sync request in flight, and synctime is when the
		/// last one returned; MinValue makes the first idle check fire at once.
		/// </summary>
		internal bool sync ;
		internal bool syncing;
		internal bool forcesync;
		internal DateTime synctime = DateTime.MinValue;
		/// <summary>
		/// Highest positive sync item id applied so far; items at or below it are skipped as
		/// repeats.
		/// </summary>
		internal int lastsyncid = 0;

		/// <summary>
		/// Non-null while a send is in flight, which blocks SendMessage from starting a second one.
		/// </summary>
		internal ChatMessage sendingMsg;

		internal bool refreshingUsers ;
		internal bool refreshingContacts ;

		internal ArrayList traces = new ArrayList();
		internal ArrayList errors = new ArrayList();
		internal ArrayList _messages = new ArrayList();

		/// <summary>
		/// Left at its default until SetIsTyping is called, so IsTyping starts false.
		/// </summary>
		internal DateTime typingTime;
	}

	ChatVars chatvars;
	void ResetChatVars() {
		chatvars = new ChatVars();
	}
	#endregion

	#region Typing Users
	/// <summary>
	/// A null list from the server is stored as an empty array, so TypingUsers never returns null.
	/// </summary>
	void UpdateTypingUsers(string[] users) {
		if ( users == null )
			users = new string[]{};
		chatvars.typingUsers = users;
		_InvokeChatEvent( "TYPINGUSERS","UPDATE",null,null );
	}
	public string[] TypingUsers {
		get {
			return chatvars.typingUsers;
		}
	}
	#endregion

	public bool IsConnecting() {
		return chatvars.connecting;
	}
	public bool IsConnected() {
		return chatvars.connected;
	}
	public DateTime GetServerTime() {
		// Adds the server-minus-client offset captured at connect to the local clock; if the
		// server said 10:00:05 when the client read 10:00:00, every result is 5 seconds ahead of
		// DateTime.Now.
		return DateTime.Now + (chatvars.serverTime - chatvars.clientTime);
	}
	#region Server Info
	public ChatMyInfo MyInfo {
		get {
			return chatvars.myinfo;
		}
	}
	public ChatChannel Channel {
		get {
			return chatvars.channel;
		}
	}
	public ChatUser[]  Users {
		get {
			return chatvars.users;
		}
	}
	public ChatContact[] Contacts {
		get {
			return chatvars.contacts;
		}
	}
	#endregion
	#region Errors and Traces
	/// <remarks>Internal trace message.</remarks>
	public ArrayList Traces {
		get {
			return chatvars.traces;
		}
	}
	/// <remarks>Error record, useful when no UI update such as <see cref="IsConnected"/></remarks>
	public ArrayList Errors {
		get {
			return chatvars.errors;
		}
	}
	/// <summary>
	/// Each trace is stored and also raised as a TRACE NEW event; a null message throws instead of
	/// being recorded.
	/// </summary>
	public void _Trace(string msg) {
		if ( msg == null )
			throw new ArgumentNullException("msg");
		chatvars.traces.Add(msg);
		_InvokeChatEvent( "TRACE","NEW",msg,null );
	}
	public void _Error(Exception err) {
		if ( err == null )
			throw new ArgumentNullException("err");
		chatvars.errors.Add(err);
		_InvokeChatEvent( "ERROR","NEW",err,null );
	}
	#endregion

	#region Messages
	public ArrayList Messages {
		get {
			return chatvars._messages;
		}
	}
	#endregion

	#region Connection
	/// <summary>
	/// Calls while connected or already connecting are ignored. Otherwise all previous state,
	/// including messages and errors, is reset before the asynchronous connect starts, and the
	/// outcome is handled in _Connect_Return.
	/// </summary>
	public void Connect() {
		if ( chatvars.connected )
			return;
		if ( chatvars.connecting )
			return;
		ResetChatVars();
		chatvars.connecting = true;

		chatvars.cookie.ClientId = _clientid;
		chatvars.cookie.Location = _location;
		chatvars.cookie.LocationId = _locationid;
		chatvars.cookie.GuestName = null;
		chatvars.cookie.Password = null;

		s.BeginConnect(chatvars.cookie,CreateAsyncCallback(_Connect_Return),null);
		_Trace("Connecting..");
	}
	/// <summary>
	/// Both the connecting and connected flags are cleared on every path; connected becomes true
	/// only in the READY branch.
	/// </summary>
	private void _Connect_Return(IAsyncResult result) {
		ChatConnectionResponse connection;
		try {
			connection = s.EndConnect(result);
		}
		catch (Exception e) {
			// If Disconnect ran while the request was pending, the failure is reported as
			// CANCELLED rather than ERROR, but the exception is still recorded.
			chatvars.connecting = false;
			chatvars.connected = false;
			if ( chatvars.connect_cancelled ) {
				_InvokeChatEvent( "CONNECTION","CANCELLED",null,null );
			} else {
				_InvokeChatEvent( "CONNECTION","ERROR",e.Message,null );
			}
			_Error(e);
			return;
		}
		chatvars.connecting = false;
		chatvars.connected = false;
		// A connect cancelled by Disconnect but granted by the server is closed again with the
		// returned cookie, so the server-side session is ended asynchronously.
		if ( chatvars.connect_cancelled ) {
			if ( connection.Status == "READY" ) {
				chatvars.cookie = connection.Cookie;
				_Disconnect( false );
			}
			_Trace("Connection.Cancelled..");
			_InvokeChatEvent( "CONNECTION","CANCELLED",null,null );
			return;
		}
		_Trace(string.Format("_Connect_Return:{0}:{1}",connection.Status,connection.StatusMessage));
		switch ( connection.Status ) {
			// Takes the server's cookie, clock, channel, lists and message history, raises the
			// update events in this order, and only then enables polling.
			case "READY":
				chatvars.cookie = connection.Cookie;
				_Trace("Connected Channel:"+chatvars.cookie.ChannelId);
				chatvars.connected = true;
				chatvars.clientTime = DateTime.Now;
				chatvars.serverTime = connection.ServerTime;
				chatvars.channel = connection.Channel;
				chatvars.myinfo = connection.MyInfo;
				chatvars.users = connection.Users;
				chatvars.contacts = connection.Contacts;
				chatvars._messages = new ArrayList(connection.Messages);
				_InvokeChatEvent( "CONNECTION","READY",null,null );
				_InvokeChatEvent( "CHANNEL","UPDATE",null,null );
				_InvokeChatEvent( "MYINFO","UPDATE",null,null );
				_InvokeChatEvent( "USER","RELIST",null,null );
				_InvokeChatEvent( "CONTACT","RELIST",null,null );
				_InvokeChatEvent( "MESSAGE","RELIST",null,null );
				_Start_Sync();
				break;
			// Refusal statuses are passed through as the event type with the server's message; the
			// client stays disconnected and does not poll.
			case "NOTLOGON":
			case "NEEDNAME":
			case "LOCKED":
			case "REACHMAX":
			case "NEEDPASSWORD":
			case "NOTENABLE":
			case "ERROR":
				_InvokeChatEvent( "CONNECTION",connection.Status,connection.StatusMessage,null );
				break;
			default:
				_Trace("Unknown connection response status : '"+connection.Status+"'");
				_InvokeChatEvent( "CONNECTION","ERROR","Unknown connection response status : '"+connection.Status+"'",null );
				break;
		}
	}
	/// <summary>
	/// During a connect this only marks the cancellation, and the pending _Connect_Return finishes
	/// the work. When connected, the flag is cleared first so that a sync returning later is
	/// ignored, then polling stops and the server is told.
	/// </summary>
	public void Disconnect(bool rightnow) {
		if ( chatvars.connecting ) {
			chatvars.connect_cancelled = true;
		}
		if ( chatvars.connected ) {
			chatvars.connected = false;
			_Stop_Sync();
			_Disconnect( rightnow );
			_InvokeChatEvent( "CONNECTION","DISCONNECT",null,null );
		}
	}
	private void _Disconnect(bool rightnow) {
		_Trace("_Disconnect("+rightnow+")");
		// rightnow makes a blocking server call whose failure is recorded rather than thrown;
		// otherwise the call is asynchronous and completes in _Disconnect_Return.
		if ( rightnow ) {
			try {
				s.Disconnect(chatvars.cookie);
			}
			catch (Exception e) {
				_Error(e);
			}
		} else {
			s.BeginDisconnect(chatvars.cookie,CreateAsyncCallback(_Disconnect_Return),null);
		}
	}
	void _Disconnect_Return(IAsyncResult result) {
		try {
			s.EndDisconnect(result);
		}
		catch (Exception e) {
			_Error(e);
		}
	}
	#endregion

	#region Message Sync
	/// <summary>
	/// Starting and stopping only toggle the flag that InvokeSyncTimer reads.
	/// </summary>
	private void _Start_Sync() {
		if ( chatvars.sync == true )
			return;
		chatvars.sync = true;
	}
	private void _Stop_Sync() {
		if ( chatvars.sync == true ) {
			chatvars.sync = false;
		}
	}
	void _Sync_Timeout() {
		// Only one sync request may be in flight; the flag is cleared in _Sync_Return.
		if ( chatvars.syncing )
			return;

		chatvars.syncing = true;
		// The cookie reports typing when SetIsTyping was called within the last 5 seconds, so each
		// SetIsTyping call keeps the flag on for that long.
		chatvars.cookie.IsTyping = (DateTime.Now.Subtract(chatvars.typingTime) < TimeSpan.FromSeconds(5));

		s.BeginSync(chatvars.cookie,CreateAsyncCallback(_Sync_Return),null);
		return;
	}
	void InvokeSyncTimer() {
		if ( chatvars.sync == false )
			return;

		// With SyncInterval 500 and the last sync returning at 10:00:00.000, an idle check at
		// 10:00:00.400 does nothing and one at 10:00:00.600 starts a sync.
		TimeSpan span = DateTime.Now - chatvars.synctime;
		if ( span > TimeSpan.FromMilliseconds(SyncInterval) )
			_Sync_Timeout();
	}

	void _Sync_Return(IAsyncResult result) {
		// The return time and the syncing flag are reset before anything can return early, so even
		// a failed or ignored sync lets the next poll happen.
		chatvars.synctime = DateTime.Now;
		chatvars.syncing = false;
		// After a disconnect the response is not read and its items are not applied.
		if ( chatvars.connected == false )
			return;

		if ( chatvars.forcesync ) {
			// Resetting synctime to MinValue makes the next idle check poll immediately instead of
			// waiting SyncInterval.
			chatvars.synctime = DateTime.MinValue;
			_Trace("force sync");
		}

		ChatSyncResponse sync;
		try {
			sync = s.EndSync(result);
		}
		catch (Exception e) {
			_Error(e);
			return;
		}
		switch ( sync.Status ) {
			case "READY":
				// The server's cookie replaces the local one before items are applied; items are
				// handled in array order.
				chatvars.cookie = sync.Cookie;
				UpdateTypingUsers(sync.TypingUsers);
				for ( int i = 0;i < sync.Items.Length;i++ ) {
					_Sync_HandleItem(sync.Items[ i ]);
				}
				break;
			case "NOTLOGIN":
			case "NOTLOGON":
			case "NEEDNAME":
			case "LOCKED":
			case "REACHMAX":
			case "NEEDPASSWORD":
			case "NOTENABLE":
			case "ERROR":
				_Trace(string.Format("_Sync_Return:{0}:{1}",sync.Status,sync.StatusMessage));
				// These statuses end the session locally and on the server before the CONNECTION
				// event reports the status.
				chatvars.connected = false;
				_Stop_Sync();
				_Disconnect(false);
				_InvokeChatEvent( "CONNECTION",sync.Status,sync.StatusMessage,null );
				break;
			default:
				// An unknown status is only traced, and polling continues.
				_Trace("Unknown sync response status : '"+sync.Status+"'");
				break;
		}
	}

	void _Sync_HandleItem(ChatSyncItem syncitem) {
		_Trace(string.Format("_Sync {0}:{1}:{2}",syncitem.ItemId,syncitem.SyncName,syncitem.SyncType));
		// Items with a positive id are applied once: with lastsyncid 7, items 5 and 7 are skipped
		// and item 8 is applied and raises lastsyncid to 8. Items with id 0 or below are always
		// applied and leave lastsyncid unchanged.
		if ( syncitem.ItemId > 0 ) {
			if ( syncitem.ItemId <= chatvars.lastsyncid ) {
				_Trace("Ignore SyncId?" + syncitem.ItemId + "<=" + chatvars.lastsyncid);
				return;
			}
			chatvars.lastsyncid = syncitem.ItemId;
		}
		switch ( syncitem.SyncName ) {
			case "CHANNEL":
				switch ( syncitem.SyncType ) {
					case "UPDATE" : {
							// The previous channel is passed as the event's second argument so
							// handlers can compare old and new values.
							ChatChannel oldinfo = chatvars.channel;
							chatvars.channel = syncitem.Channel;
							_InvokeChatEvent( "CHANNEL","UPDATE",syncitem.Channel,oldinfo );
						}
						break;
					default:
						_Trace("Unknown sync item type : '"+syncitem.SyncName+":"+syncitem.SyncType+"'");
						break;
				}
				break;
			case "MYINFO":
				switch ( syncitem.SyncType ) {
					case "UPDATE" : {
							ChatMyInfo oldinfo = chatvars.myinfo;
							chatvars.myinfo = syncitem.MyInfo;
							_InvokeChatEvent( "MYINFO","UPDATE",syncitem.MyInfo,oldinfo );
						}
						break;
					default:
						_Trace("Unknown sync item type : '"+syncitem.SyncName+":"+syncitem.SyncType+"'");
						break;
				}
				break;
			case "MESSAGE":
				switch ( syncitem.SyncType ) {
					case "NEW" :
						// The sender and recipient are checked before the message is stored, and a
						// relist is requested if either is missing from the user list.
						_Sync_CheckMessageUser(syncitem.Message);
						chatvars._messages.Add(syncitem.Message);
						_InvokeChatEvent( "MESSAGE","NEW",syncitem.Message,null );
						break;
					default:
						_Trace("Unknown sync item type : '"+syncitem.SyncName+":"+syncitem.SyncType+"'");
						break;
				}
				break;
			case "USER":
				switch ( syncitem.SyncType ) {
					case "JOIN" : {
							// Joining builds a new, longer array instead of changing the old one,
							// so any caller still holding the old array sees it unchanged.
							ChatUser[] newarr = new ChatUser[chatvars.users.Length + 1];
							chatvars.users.CopyTo(newarr,0);
							newarr[ newarr.Length - 1 ] = syncitem.User;
							chatvars.users = newarr;
							_InvokeChatEvent( "USER","JOIN",syncitem.User,null );
							break;
						}
					case "LEAVE":
					case "DROP":
					case "KICK":
					case "UPDATE":
					{
						// UPDATE replaces every matching entry in place, and uold keeps the last
						// entry replaced. The other types remove every match, and i-- re-examines
						// the element that moved into the freed slot. A removed user who was
						// selected clears the selection.
						int nremoved = 0;
						ChatUser uold = null;
						for ( int i = 0;i < chatvars.users.Length;i++ ) {
							ChatUser u = chatvars.users[ i ];
							if ( UserEquals(u , syncitem.User) ) {
								if ( syncitem.SyncType == "UPDATE" ) {
									uold = chatvars.users[ i ] ;
									chatvars.users[ i ] = syncitem.User;
								} else {
									ArrayList arr = new ArrayList(chatvars.users);
									arr.RemoveAt(i);
									chatvars.users = (ChatUser[])arr.ToArray(typeof(ChatUser));
									if ( UserEquals(_selecteduser ,u) ) {
										SelectedUser = null;
									}
									nremoved++;
									i--;
								}
							}
						}
						// The event is raised even when no entry matched; uold is null for
						// removals.
						_InvokeChatEvent( "USER",syncitem.SyncType,syncitem.User,uold );
						// More than one match means the list held duplicates, so a full reload
						// from the server is requested.
						if ( nremoved > 1 )
							RelistUsers();
						break;
					}
					default:
						_Trace("Unknown sync item type : '"+syncitem.SyncName+":"+syncitem.SyncType+"'");
						break;
				}
				break;
			case "CONTACT":
				switch ( syncitem.SyncType ) {
					case "ADD" : {
							ChatContact[] newarr = new ChatContact[chatvars.contacts.Length + 1];
							chatvars.contacts.CopyTo(newarr,0);
							newarr[ newarr.Length - 1 ] = syncitem.Contact;
							chatvars.contacts = newarr;
							_InvokeChatEvent( "CONTACT","ADD",syncitem.Contact,null );
						}
						break;
					case "REMOVE":
					case "UPDATE":
                    case "JOIN":
                    case "DROP":
                    case "LEAVE":
                        {
							// REMOVE deletes every matching contact and clears a matching
							// selection; the other types replace every match in place, and cold
							// keeps the last entry replaced.
							ChatContact cold = null;
							for ( int i = 0;i < chatvars.contacts.Length;i++ ) {
								ChatContact u = chatvars.contacts[ i ];
								if ( UserEquals(u , syncitem.Contact) ) {
									if ( syncitem.SyncType == "REMOVE" ) {
										ArrayList arr = new ArrayList(chatvars.contacts);
										arr.RemoveAt(i);
										chatvars.contacts = (ChatContact[])arr.ToArray(typeof(ChatContact));
										if ( UserEquals(_selectedcontact , u) ) {
											SelectedContact = null;
										}
										i--;
									} else {
										cold = chatvars.contacts[ i ] ;
										chatvars.contacts[ i ] = syncitem.Contact;
									}
								}
							}
							_InvokeChatEvent( "CONTACT",syncitem.SyncType,syncitem.Contact,cold );
							break;
						}
					default:
						_Trace("Unknown sync item type : '"+syncitem.SyncName+":"+syncitem.SyncType+"'");
						break;
				}
				// After any contact item, the first user entry matching that contact is
				// re-announced as a USER UPDATE.
				if ( syncitem.Contact != null ) {
					for ( int i = 0;i < chatvars.users.Length;i++ ) {
						if ( UserEquals(chatvars.users[ i ] , syncitem.Contact) ) {
							_InvokeChatEvent( "USER","UPDATE",chatvars.users[ i ],null );
							break;
						}
					}
				}
				break;
			case "COMMAND":
				switch ( syncitem.SyncType ) {
					case "NEW" :
						_InvokeChatEvent( "COMMAND","NEW",syncitem.Command,null );
						break;
					default:
						_Trace("Unknown sync item type : '"+syncitem.SyncName+":"+syncitem.SyncType+"'");
						break;
				}
				break;
			default:
				_Trace("Unknown sync item type : '"+syncitem.SyncName+":"+syncitem.SyncType+"'");
				break;
		}

	}
	void _Sync_CheckMessageUser(ChatMessage message) {
		if ( message.Sender != null )
			_PresumeUserExists(message.Sender);
		if ( message.ToUser != null )
			_PresumeUserExists(message.ToUser);
	}
	/// <summary>expect 'user' is exists in User list, otherwise make a relisting</summary>
	void _PresumeUserExists(ChatUser user) {
		for ( int i = 0;i < chatvars.users.Length;i++ ) {
			if ( UserEquals(user , chatvars.users[ i ]) ) {
				return;
			}
		}
		RelistUsers();
	}
	#endregion

	#region Send Message
	public void SetIsTyping() {
		chatvars.typingTime = DateTime.Now;
	}
	/// <summary>
	/// Returns false without sending when disconnected or while another send is pending. A null
	/// font becomes a default ChatFont, and a selected user makes the message addressed to that
	/// user. The third argument tells the server whether no sync request is in flight.
	/// </summary>
	public bool SendMessage(string text,string html,ChatFont font) {
		if ( chatvars.connected == false )
			return false;
		if ( chatvars.sendingMsg != null )
			return false;
		ChatMessage msg = new ChatMessage();
		msg.MessageText = text;
		msg.MessageHtml = html;
		if ( font == null )
			font = new ChatFont();
		msg.Font = font;
		if ( SelectedUser != null )
			msg.ToUser = SelectedUser;
		_InvokeChatEvent( "SENDMESSAGE","PRESEND",msg,null );
		chatvars.sendingMsg = msg;
		s.BeginSendMessage(chatvars.cookie,msg,!chatvars.syncing,CreateAsyncCallback(_SendMessage_Return),null);
		_InvokeChatEvent( "SENDMESSAGE","SENDING",msg,null );
		_InvokeChatEvent( "SENDMESSAGE","DISABLE",null,null );
		return true;
	}
	private void _SendMessage_Return(IAsyncResult result) {
		// The pending slot is cleared and sending re-enabled before the result is checked, so a
		// new send is allowed after any outcome, including failure.
		ChatMessage sendmsg = chatvars.sendingMsg;
		chatvars.sendingMsg = null;
		_InvokeChatEvent( "SENDMESSAGE","ENABLE",null,null );
		ChatSyncResponse sendresponse;
		try {
			sendresponse = s.EndSendMessage(result);
		}
		catch (Exception e) {
			_InvokeChatEvent( "SENDMESSAGE","FAILED",sendmsg,null );
			_InvokeChatEvent( "MESSAGE","ERROR",sendmsg,e.Message );
			_Error(e);
			return;
		}
		switch ( sendresponse.Status ) {
			case "READY":
				_InvokeChatEvent( "SENDMESSAGE","OK",sendmsg,null );
				// Items returned with the reply go through the same handler as sync items, so
				// lastsyncid keeps them from being applied twice; the cookie is replaced only when
				// items are present.
				if ( sendresponse.Items != null ) {
					chatvars.cookie = sendresponse.Cookie;
					for ( int i = 0;i < sendresponse.Items.Length;i++ ) {
						_Sync_HandleItem(sendresponse.Items[ i ]);
					}
				}
				break;
			case "SENDASOFFLINE":
				_InvokeChatEvent( "SENDMESSAGE","SENDASOFFLINE",sendmsg,null );
				break;
			case "SILENCE":
				_InvokeChatEvent( "SENDMESSAGE","SILENCE",sendmsg,null );
				_InvokeChatEvent( "MESSAGE","ERROR",sendmsg,"In Silence Mode" );
				break;
			case "ERROR":
				_InvokeChatEvent( "SENDMESSAGE","FAILED",sendmsg,null );
				_InvokeChatEvent( "MESSAGE","ERROR",sendmsg,sendresponse.StatusMessage );
				break;
			default:
				_InvokeChatEvent( "SENDMESSAGE","FAILED",sendmsg,null );
				_Trace("Unknown sendmessage response status : '"+sendresponse.Status+"'");
				break;
		}
	}
	#endregion

	#region Users and Contacts
	/// <summary>
	/// At most one user reload is in flight; requests made meanwhile are dropped rather than
	/// queued.
	/// </summary>
	public void RelistUsers() {
		if ( chatvars.connected == false )
			return;
		if ( chatvars.refreshingUsers )
			return;
		chatvars.refreshingUsers = true;
		s.BeginLoadUsers(chatvars.cookie,CreateAsyncCallback(_RelistUser_Return),null);
	}
	private void _RelistUser_Return(IAsyncResult result) {
		// The flag is cleared before EndLoadUsers, so a failed reload does not block later ones.
		chatvars.refreshingUsers = false;
		ChatLoadUsersResponse users;
		try {
			users = s.EndLoadUsers(result);
		}
		catch (Exception e) {
			_Error(e);
			return;
		}
		if ( users.Status == "READY" ) {
			chatvars.users = users.Users;
			_InvokeChatEvent( "USER","RELIST",null,null );
			// Assigning the selection to itself resolves it against the new list: it becomes the
			// new instance, or null if the user is gone, and SELECTEDUSER UPDATE is raised.
			SelectedUser = SelectedUser;
		} else {
			_Trace("_RelistUser_Return " + users.Status + ":" + users.StatusMessage);
		}
	}

	public void RelistContacts() {
		if ( chatvars.connected == false )
			return;
		if ( chatvars.refreshingContacts )
			return;
		chatvars.refreshingContacts = true;
		s.BeginLoadContacts(chatvars.cookie,CreateAsyncCallback(_RelistContact_Return),null);
	}
	private void _RelistContact_Return(IAsyncResult result) {
		chatvars.refreshingContacts = false;
		ChatLoadContactsResponse contacts;
		try {
			contacts = s.EndLoadContacts(result);
		}
		catch (Exception e) {
			_Error(e);
			return;
		}
		if ( contacts.Status == "READY" ) {
			chatvars.contacts = contacts.Contacts;
			_InvokeChatEvent( "CONTACT","RELIST",null,null );
			// Re-resolves the selected contact against the reloaded list in the same way as for
			// users.
			SelectedContact = SelectedContact;
		} else {
			_Trace("_RelistContact_Return " + contacts.Status + ":" + contacts.StatusMessage);
		}
	}
	#endregion

	#region Property and Avatar
	/// <summary>
	/// The local value changes at once, and the name and previous value travel in the async state.
	/// If the server call fails, they are restored: setting "Theme" from "light" to "dark" reverts
	/// to "light" on failure.
	/// </summary>
	public void SetPrivateProperty(string name,string strval) {
		if ( name == null )
			throw new ArgumentNullException("name");
		string oldval = chatvars.myinfo.PrivateProperties[ name ];
		chatvars.myinfo.PrivateProperties[ name ] = strval;
		s.BeginSetPrivateProperty(chatvars.cookie,name,strval,CreateAsyncCallback(_SetPrivateProperty_Return),new object[] {name,oldval});
	}
	private void _SetPrivateProperty_Return(IAsyncResult result) {
		try {
			s.EndSetPrivateProperty(result);
		}
		catch (Exception e) {
			object[] args = (object[])result.AsyncState;
			chatvars.myinfo.PrivateProperties[ (string)args[ 0 ] ] = (string)args[ 1 ];
			_Error(e);
		}
	}
	/// <summary>
	/// Same optimistic update and rollback as SetPrivateProperty, applied to the public properties.
	/// </summary>
	public void SetPublicProperty(string name,string strval) {
		if ( name == null )
			throw new ArgumentNullException("name");
		string oldval = chatvars.myinfo.PublicProperties[ name ];
		chatvars.myinfo.PublicProperties[ name ] = strval;
		s.BeginSetPublicProperty(chatvars.cookie,name,strval,CreateAsyncCallback(_SetPublicProperty_Return),new object[] {name,oldval});
	}
	private void _SetPublicProperty_Return(IAsyncResult result) {
		try {
			s.EndSetPublicProperty(result);
		}
		catch (Exception e) {
			object[] args = (object[])result.AsyncState;
			chatvars.myinfo.PublicProperties[ (string)args[ 0 ] ] = (string)args[ 1 ];
			_Error(e);
		}
	}
	/// <summary>
	/// The avatar is stored only as the public property named "Avatar", with the same rollback on
	/// failure.
	/// </summary>
	public void SetAvatar(string avatar) {
		SetPublicProperty("Avatar",avatar);
	}
	#endregion

	#region Command and File
	/// <summary>
	/// These requests report failures only through _Error; success raises no event.
	/// </summary>
	public void RejectCurrentCommand() {
		s.BeginRejectCurrentCommand(chatvars.cookie,CreateAsyncCallback(_RejectCurrentCommand_Return),null);
	}
	private void _RejectCurrentCommand_Return(IAsyncResult result) {
		try {
			s.EndRejectCurrentCommand(result);
		}
		catch (Exception e) {
			_Error(e);
		}
	}
	public void InvitePrivateChat(string username) {
		s.BeginInvitePrivateChat(chatvars.cookie,username,CreateAsyncCallback(_InvitePrivateChat_Return),null);
	}
	private void _InvitePrivateChat_Return(IAsyncResult result) {
		try {
			s.EndInvitePrivateChat(result);
		}
		catch (Exception e) {
			_Error(e);
		}
	}
	public void AcceptPrivateChat() {
		s.BeginAcceptPrivateChat(chatvars.cookie,CreateAsyncCallback(_AcceptPrivateChat_Return),null);
	}
	private void _AcceptPrivateChat_Return(IAsyncResult result) {
		try {
			s.EndAcceptPrivateChat(result);
		}
		catch (Exception e) {
			_Error(e);
		}
	}
	/// <summary>
	/// Files over 1048576 bytes are rejected with a synchronous exception before any read, and the
	/// whole file is loaded into memory. The display name is sent as an empty string.
	/// </summary>
	public void OperatorSendFile(string filename) {
		string displayname = "";
		System.IO.FileInfo fi = new System.IO.FileInfo(filename);
		if ( fi.Length > 1024 * 1024 )
			throw new Exception("File too large");

		byte[] content;
		using ( System.IO.FileStream stream = new System.IO.FileStream(filename,System.IO.FileMode.Open,System.IO.FileAccess.Read) ) {
			content = new byte[ stream.Length ];
			stream.Read(content,0,content.Length);
		}
		s.BeginOperatorSendFile(chatvars.cookie,filename,displayname,content,CreateAsyncCallback(_OperatorSendFile_Return),null);
	}
	public void _OperatorSendFile_Return(IAsyncResult result) {
		ChatResponse response;
		try {
			response = s.EndOperatorSendFile(result);
		}
		catch (Exception e) {
			_Error(e);
			_InvokeChatEvent( "SENDFILE","ERROR",e.Message,null );
			return;
		}
		// Success raises no event; only failures and non-READY statuses produce SENDFILE ERROR,
		// with the status and message joined by a colon.
		if ( response.Status != "READY" ) {
			_Trace(string.Format("_OperatorSendFile_Return {0}:{1}",response.Status,response.StatusMessage));
			_InvokeChatEvent( "SENDFILE","ERROR",response.Status+":"+response.StatusMessage,null );
		}
	}
	#endregion
}
}
