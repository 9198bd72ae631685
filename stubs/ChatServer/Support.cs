// Part of the stand-in chat server (see Program.cs): sign-in, support customers and the support
// console's calls. Not the real server.
using System;
using System.Collections;
using LorriVex.Chat.WinClient;

namespace LorriVex.Chat.ChatServer {
/// <summary>A signed-in operator's support console, with its own queue of sync items.</summary>
public class SupportConsole {
	public Account Account;
	public bool IsReady;
	public ArrayList Items = new ArrayList();
}

/// <summary>A support customer's chat: its customer and session rows, its room and connection.</summary>
public class Visit {
	public SupportCustomer Customer;
	public SupportSession Session;
	public Room Room;
	public Connection Connection;
}

public partial class ChatService {
	ArrayList _consoles = new ArrayList();
	ArrayList _visits = new ArrayList();
	ArrayList _notes = new ArrayList();
	ArrayList _logs = new ArrayList();
	int _noteid;

	#region Sign-in
	/// <summary>A fresh, signed-out session for the caller.</summary>
	public void SupportInit() {
		NewSession();
	}
	public bool SupportLogin(string username,string password) {
		foreach ( Account account in _seed.Accounts ) {
			if ( account.UserName == username && account.Password == password ) {
				_session.Account = account;
				Log("LOGIN",null,account.DisplayName + " signed in.");
				return true;
			}
		}
		return false;
	}
	public bool SupportIsLogon() {
		return _session.Account != null;
	}
	/// <summary>The signed-in account; a call that returns no SupportResponse throws without one.</summary>
	Account Me() {
		if ( _session.Account == null )
			throw new InvalidOperationException("NOTLOGON");
		return _session.Account;
	}
	/// <summary>NOTLOGON without sign-in, else READY, or ERROR with the operation's message.</summary>
	T LSAnswer<T>(T response,Func<Account,string> operation) where T : SupportResponse {
		if ( _session.Account == null )
			return Reply(response,"NOTLOGON");
		response.StatusMessage = operation(_session.Account);
		return Reply(response,response.StatusMessage == null ? "READY" : "ERROR");
	}
	#endregion

	#region Consoles
	void Post(SupportConsole to,string name,string type,object info) {
		Queue(to.Items,new SupportSyncItem(),name,type,info);
	}
	void PostConsoles(string name,string type,object info) {
		foreach ( SupportConsole console in _consoles )
			Post(console,name,type,info);
	}
	SupportConsole ConsoleOf(int userid) {
		foreach ( SupportConsole console in _consoles ) {
			if ( console.Account.UserId == userid )
				return console;
		}
		return null;
	}
	/// <summary>What the consoles see of an operator; with mine, a SupportMyInfo.</summary>
	static SupportOperator OperatorOf(SupportConsole console,bool mine) {
		SupportOperator info = mine ? new SupportMyInfo() : new SupportOperator();
		info.UserId = console.Account.UserId;
		info.DisplayName = console.Account.DisplayName;
		info.IsReady = console.IsReady;
		info.PublicProperties = console.Account.PublicProperties;
		if ( mine )
			((SupportMyInfo)info).PrivateProperties = console.Account.PrivateProperties;
		return info;
	}
	SupportConsole MyConsole() {
		SupportConsole console = ConsoleOf(Me().UserId);
		if ( console == null )
			throw new InvalidOperationException("No console: call LSConnect first.");
		return console;
	}
	public SupportConnectionResponse LSConnect() {
		SupportConnectionResponse response = new SupportConnectionResponse();
		return LSAnswer(response,me => {
			SupportConsole console = ConsoleOf(me.UserId);
			if ( console == null ) {
				console = new SupportConsole();
				console.Account = me;
				PostConsoles("OPERATOR","JOIN",OperatorOf(console,false));
				_consoles.Add(console);
			}
			response.ServerTime = DateTime.Now;
			response.MyInfo = (SupportMyInfo)OperatorOf(console,true);
			response.Operators = new SupportOperator[ _consoles.Count ];
			for ( int i = 0;i < _consoles.Count;i++ )
				response.Operators[ i ] = OperatorOf((SupportConsole)_consoles[ i ],false);
			ArrayList customers = new ArrayList();
			foreach ( Visit visit in _visits ) {
				if ( visit.Customer.Status != "LEFT" )
					customers.Add(visit.Customer);
			}
			response.Customers = (SupportCustomer[])customers.ToArray(typeof(SupportCustomer));
			response.Feedbacks = (SupportFeedback[])new ArrayList(_seed.Feedbacks).ToArray(typeof(SupportFeedback));
			response.Notes = (SupportNote[])_notes.ToArray(typeof(SupportNote));
			return null;
		});
	}
	public SupportSyncResponse LSSync() {
		SupportSyncResponse response = new SupportSyncResponse();
		return LSAnswer(response,me => {
			SupportConsole console = ConsoleOf(me.UserId);
			if ( console == null )
				return "No console: call LSConnect first.";
			response.Items = (SupportSyncItem[])console.Items.ToArray(typeof(SupportSyncItem));
			console.Items.Clear();
			return null;
		});
	}
	public void LSDisconnect() {
		SupportConsole console = MyConsole();
		_consoles.Remove(console);
		PostConsoles("OPERATOR","LEAVE",OperatorOf(console,false));
	}
	public void LSSetReady(bool ready) {
		SupportConsole console = MyConsole();
		console.IsReady = ready;
		PostConsoles("OPERATOR","UPDATE",OperatorOf(console,false));
	}
	public void LSSetPublicProperty(string name,string value) {
		SupportConsole console = MyConsole();
		console.Account.PublicProperties[ name ] = value;
		PostConsoles("OPERATOR","UPDATE",OperatorOf(console,false));
	}
	public void LSSetPrivateProperty(string name,string value) {
		SupportConsole console = MyConsole();
		console.Account.PrivateProperties[ name ] = value;
		Post(console,"MYINFO","UPDATE",OperatorOf(console,true));
	}
	#endregion

	#region Customers
	/// <summary>A guest in "Support": a waiting customer with a session that keeps its room's messages.</summary>
	void Arrive(Connection connection) {
		Visit visit = new Visit();
		visit.Room = connection.Room;
		visit.Connection = connection;
		visit.Customer = new SupportCustomer();
		visit.Session = new SupportSession();
		DateTime now = DateTime.Now;
		foreach ( SupportCustomerBase row in new SupportCustomerBase[] {visit.Customer,visit.Session} ) {
			row.CustomerId = connection.Cookie.ClientId;
			row.DisplayName = connection.Info.DisplayName;
			row.BeginTime = now;
			row.ActiveTime = now;
			row.IPAddress = _address;
			row.LocationId = connection.Room.Channel.LocationId;
		}
		visit.Customer.Status = "WAIT";
		connection.Visit = visit;
		_visits.Add(visit);
		PostConsoles("CUSTOMER","JOIN",visit.Customer);
	}
	void Depart(Visit visit) {
		visit.Customer.Status = "LEFT";
		PostConsoles("CUSTOMER","LEAVE",visit.Customer);
	}
	Visit CustomerOf(Guid customerid) {
		foreach ( Visit visit in _visits ) {
			if ( visit.Customer.CustomerId == customerid && visit.Customer.Status != "LEFT" )
				return visit;
		}
		return null;
	}
	static void SetOperator(Visit visit,Account account) {
		visit.Customer.OperatorId = visit.Session.OperatorId = account.UserId;
		visit.Customer.OperatorName = visit.Session.OperatorName = account.DisplayName;
	}
	/// <summary>A waiting customer's place among the waiting, by BeginTime, and its room; then it chats with me.</summary>
	public SupportWaitResponse LSAcceptWait(Guid customerid) {
		SupportWaitResponse response = new SupportWaitResponse();
		return LSAnswer(response,me => {
			Visit visit = CustomerOf(customerid);
			if ( visit == null || visit.Customer.Status != "WAIT" )
				return "No such waiting customer.";
			foreach ( Visit other in _visits ) {
				if ( other.Customer.Status == "WAIT" && other.Customer.BeginTime <= visit.Customer.BeginTime )
					response.Position++;
			}
			response.LocationId = visit.Customer.LocationId;
			visit.Customer.Status = "CHAT";
			SetOperator(visit,me);
			PostConsoles("CUSTOMER","UPDATE",visit.Customer);
			Log("ACCEPT",visit,me.DisplayName + " accepted " + visit.Customer.DisplayName + ".");
			return null;
		});
	}
	public SupportResponse LSInviteCustomer(Guid customerid) {
		return LSAnswer(new SupportResponse(),me => {
			Visit visit = CustomerOf(customerid);
			if ( visit == null )
				return "No such customer.";
			Post(visit.Connection,"COMMAND","NEW",Command("INVITE",me.DisplayName,"Support",visit.Customer.LocationId.ToString()));
			visit.Customer.Status = "INVITED";
			PostConsoles("CUSTOMER","UPDATE",visit.Customer);
			Log("INVITECUSTOMER",visit,me.DisplayName + " invited " + visit.Customer.DisplayName + ".");
			return null;
		});
	}
	/// <summary>
	/// A call that hands a customer on to the operator of operatorid: ERROR when the customer is
	/// unknown or that operator has no console.
	/// </summary>
	SupportResponse Handover(Guid customerid,int operatorid,Action<Account,Visit,SupportConsole> operation) {
		return LSAnswer(new SupportResponse(),me => {
			Visit visit = CustomerOf(customerid);
			SupportConsole console = ConsoleOf(operatorid);
			if ( visit == null )
				return "No such customer.";
			if ( console == null )
				return "That operator has no console.";
			operation(me,visit,console);
			return null;
		});
	}
	public SupportResponse LSInviteOperator(int operatorid,Guid customerid,int locationid) {
		return Handover(customerid,operatorid,(me,visit,console) => {
			Post(console,"COMMAND","NEW",Command("INVITE",me.DisplayName,customerid.ToString(),locationid.ToString()));
			Log("INVITEOPERATOR",visit,me.DisplayName + " invited " + console.Account.DisplayName + ".");
		});
	}
	public SupportResponse LSTransferOperator(int operatorid,Guid customerid,int locationid) {
		return Handover(customerid,operatorid,(me,visit,console) => {
			SetOperator(visit,console.Account);
			PostConsoles("CUSTOMER","UPDATE",visit.Customer);
			Post(console,"COMMAND","NEW",Command("TRANSFER",customerid.ToString(),locationid.ToString()));
			Log("TRANSFEROPERATOR",visit,me.DisplayName + " handed " + visit.Customer.DisplayName + " to " + console.Account.DisplayName + ".");
		});
	}
	public SupportResponse LSTransferCustomer(Guid customerid,int operatorid,int locationid) {
		return Handover(customerid,operatorid,(me,visit,console) => {
			visit.Customer.LocationId = locationid;
			SetOperator(visit,console.Account);
			Post(visit.Connection,"COMMAND","NEW",Command("TRANSFER","Support",locationid.ToString()));
			PostConsoles("CUSTOMER","UPDATE",visit.Customer);
			Log("TRANSFERCUSTOMER",visit,me.DisplayName + " moved " + visit.Customer.DisplayName + " to room " + locationid + ".");
		});
	}
	#endregion

	#region Feedback and notes
	SupportFeedback FeedbackOf(int feedbackid) {
		foreach ( SupportFeedback feedback in _seed.Feedbacks ) {
			if ( feedback.FeedbackId == feedbackid )
				return feedback;
		}
		return null;
	}
	public SupportResponse LSReadFeedback(int feedbackid) {
		return LSAnswer(new SupportResponse(),me => {
			SupportFeedback feedback = FeedbackOf(feedbackid);
			if ( feedback == null )
				return "No such feedback.";
			feedback.LastReadOperatorId = me.UserId;
			feedback.LastReadOperatorName = me.DisplayName;
			PostConsoles("FEEDBACK","UPDATE",feedback);
			Log("READFEEDBACK",null,me.DisplayName + " read feedback " + feedbackid + ".");
			return null;
		});
	}
	public SupportResponse LSDeleteFeedback(int feedbackid) {
		return LSAnswer(new SupportResponse(),me => {
			SupportFeedback feedback = FeedbackOf(feedbackid);
			if ( feedback == null )
				return "No such feedback.";
			ArrayList feedbacks = new ArrayList(_seed.Feedbacks);
			feedbacks.Remove(feedback);
			_seed.Feedbacks = (SupportFeedback[])feedbacks.ToArray(typeof(SupportFeedback));
			PostConsoles("FEEDBACK","REMOVE",feedback);
			Log("DELETEFEEDBACK",null,me.DisplayName + " deleted feedback " + feedbackid + ".");
			return null;
		});
	}
	SupportNote NoteOf(int noteid) {
		foreach ( SupportNote note in _notes ) {
			if ( note.NoteId == noteid )
				return note;
		}
		throw new InvalidOperationException("No such note: " + noteid);
	}
	public void LSCreateNote(string title,string content,string color) {
		SupportNote note = new SupportNote();
		note.NoteId = ++_noteid;
		note.OperatorId = Me().UserId;
		note.OperatorName = Me().DisplayName;
		note.CreateTime = note.UpdateTime = DateTime.Now;
		note.Title = title;
		note.Content = content;
		note.Color = color;
		_notes.Add(note);
		PostConsoles("NOTE","ADD",note);
	}
	public void LSUpdateNote(SupportNote note) {
		Me();
		SupportNote kept = NoteOf(note.NoteId);
		kept.Title = note.Title;
		kept.Content = note.Content;
		kept.Color = note.Color;
		kept.UpdateTime = DateTime.Now;
		PostConsoles("NOTE","UPDATE",kept);
	}
	public void LSDeleteNote(int noteid) {
		Me();
		SupportNote note = NoteOf(noteid);
		_notes.Remove(note);
		PostConsoles("NOTE","REMOVE",note);
	}
	#endregion

	#region History and logs
	SupportSession[] Sessions(Predicate<SupportSession> match) {
		Me();
		ArrayList found = new ArrayList();
		foreach ( Visit visit in _visits ) {
			if ( match(visit.Session) )
				found.Add(visit.Session);
		}
		return (SupportSession[])found.ToArray(typeof(SupportSession));
	}
	public SupportSession[] LSGetMySessions() {
		int me = Me().UserId;
		return Sessions(session => session.OperatorId == me);
	}
	public SupportSession[] LSGetCustomerSessions(Guid customerId) {
		return Sessions(session => session.CustomerId == customerId);
	}
	/// <summary>The messages of the room of the session with that CustomerId and BeginTime.</summary>
	public ChatMessage[] LSGetSessionMessages(SupportSession session) {
		Me();
		foreach ( Visit visit in _visits ) {
			if ( visit.Session.CustomerId == session.CustomerId && visit.Session.BeginTime == session.BeginTime )
				return (ChatMessage[])visit.Room.Messages.ToArray(typeof(ChatMessage));
		}
		return new ChatMessage[0];
	}
	static bool Holds(string text,string part) {
		return string.IsNullOrEmpty(part) || text != null && text.Contains(part);
	}
	public SupportSession[] LSSearchSessions(string operatorname,string customername,bool registered,string ipaddress,DateTime from,DateTime to) {
		return Sessions(session => session.BeginTime >= from && session.BeginTime <= to
			&& Holds(session.OperatorName,operatorname) && Holds(session.DisplayName,customername)
			&& Holds(session.IPAddress,ipaddress) && (!registered || session.UserId > 0));
	}
	/// <summary>A log row, with LOG NEW to every console.</summary>
	void Log(string logtype,Visit visit,string message) {
		SupportLog log = new SupportLog();
		log.LogId = _logs.Count + 1;
		log.Time = DateTime.Now;
		log.LogType = logtype;
		log.OperatorId = _session.Account.UserId;
		log.OperatorName = _session.Account.DisplayName;
		if ( visit != null )
			log.CustomerName = visit.Customer.DisplayName;
		log.Message = message;
		_logs.Add(log);
		PostConsoles("LOG","NEW",log);
	}
	/// <summary>The last 50 log rows, newest first.</summary>
	public SupportLog[] LSGetRecentLogs() {
		Me();
		int count = Math.Min(50,_logs.Count);
		SupportLog[] logs = (SupportLog[])_logs.GetRange(_logs.Count - count,count).ToArray(typeof(SupportLog));
		Array.Reverse(logs);
		return logs;
	}
	#endregion
}
}
