/*
 * Drives the support console web service end to end. Each test signs operators in through Harness,
 * opens a console with LSConnect and performs actions. It then checks the result through the sync
 * items that LSSync returns. Customers are real chat clients joined through Harness.Join, and
 * their traffic is observed with a Recorder's Wait. The assertions expect user ids 1 for admin and
 * 2 for bob, feedback ids 1 and 2, and fixed operator display names.
 */
using System;
using System.Web.Services.Protocols;
using Xunit;

namespace LorriVex.Chat.WinClient.Tests {
/// <summary>The support console: session, customers, feedback, notes, history and logs.</summary>
public class SupportTests {
	/// <summary>
	/// Signs in, wraps the session in a proxy and requires LSConnect to answer READY, so every test
	/// starts from an open console.
	/// </summary>
	static ChatWebService Console(string username,string password) {
		ChatWebService console = Harness.Proxy(Harness.SignIn(username,password));
		Assert.Equal("READY",console.LSConnect().Status);
		return console;
	}
	/// <summary>The first item of that name and type in the console's next sync.</summary>
	static SupportSyncItem Item(ChatWebService console,string name,string type) {
		// Each call consumes one LSSync. Array.Find returns null when nothing matches, so the
		// caller's member access then throws instead of an assertion reporting the missing event.
		SupportSyncResponse sync = console.LSSync();
		Assert.Equal("READY",sync.Status);
		return Array.Find(sync.Items,i => i.SyncName == name && i.SyncType == type);
	}

	[Fact]
	public void ConsoleSession() {
		ChatWebService admin = Console("admin","admin123");
		ChatWebService bob = Console("bob","bob123");
		// Admin connects first, so bob's connect arrives in admin's next sync as an OPERATOR JOIN
		// carrying bob's id 2.
		Assert.Equal(2,Item(admin,"OPERATOR","JOIN").Operator.UserId);
		SupportConnectionResponse connection = bob.LSConnect();
		Assert.Equal("Bob Operator",connection.MyInfo.DisplayName);
		Assert.Contains(connection.Operators,o => o.UserId == 1);
		Assert.NotNull(connection.Customers);
		Assert.NotEmpty(connection.Feedbacks);
		Assert.NotNull(connection.Notes);

		bob.LSSetReady(true);
		bob.LSSetPublicProperty("Title","Senior");
		bob.LSSetPrivateProperty("Memo","lunch at one");
		SupportSyncResponse seen = admin.LSSync();
		// FindLast reads the latest OPERATOR UPDATE in the batch, the one expected to reflect both
		// the ready flag and the Title.
		SupportOperator update = Array.FindLast(seen.Items,i => i.SyncName == "OPERATOR" && i.SyncType == "UPDATE").Operator;
		Assert.True(update.IsReady);
		Assert.Equal("Senior",update.PublicProperties[ "Title" ]);
		// Private properties stay out of other operators' syncs; the Memo only reaches bob through
		// his own MYINFO update.
		Assert.DoesNotContain(seen.Items,i => i.SyncName == "MYINFO");
		Assert.Equal("lunch at one",Item(bob,"MYINFO","UPDATE").MyInfo.PrivateProperties[ "Memo" ]);

		bob.LSDisconnect();
		Assert.Equal(2,Item(admin,"OPERATOR","LEAVE").Operator.UserId);
		admin.LSDisconnect();
		// A proxy built with no sign-in reports NOTLOGON as a status on both calls rather than
		// throwing.
		Assert.Equal("NOTLOGON",Harness.Proxy(null).LSConnect().Status);
		Assert.Equal("NOTLOGON",Harness.Proxy(null).LSSync().Status);
	}

	[Fact]
	public void CustomersAreAcceptedInvitedAndHandedOn() {
		ChatWebService bob = Console("bob","bob123");
		ChatWebService admin = Console("admin","admin123");
		Recorder customer = Harness.Join("Support");
		Guid id = customer.Client.ClientId;
		int room = customer.Client.Channel.LocationId;
		Assert.NotEqual(0,room);
		SupportCustomer waiting = Item(bob,"CUSTOMER","JOIN").Customer;
		Assert.Equal(id,waiting.CustomerId);
		Assert.Equal("WAIT",waiting.Status);

		SupportWaitResponse accepted = bob.LSAcceptWait(id);
		Assert.Equal("READY",accepted.Status);
		Assert.Equal(1,accepted.Position);
		Assert.Equal(room,accepted.LocationId);
		SupportCustomer chatting = Item(bob,"CUSTOMER","UPDATE").Customer;
		Assert.Equal("CHAT",chatting.Status);
		Assert.Equal("Bob Operator",chatting.OperatorName);
		// The fourth argument puts the operator's chat client into the accepted room. Waiting for
		// the customer to see USER JOIN makes sure the operator is in the room before the message
		// is sent.
		Recorder op = Harness.Join("Support",Harness.SignIn("bob","bob123"),true,accepted.LocationId);
		customer.Wait("USER","JOIN");
		op.Client.SendMessage("How can I help?",null,null);
		Assert.Equal("How can I help?",((ChatMessage)customer.Wait("MESSAGE","NEW")[ 2 ]).MessageText);

		Assert.Equal("READY",bob.LSInviteCustomer(id).Status);
		ChatCommand invite = (ChatCommand)customer.Wait("COMMAND","NEW")[ 2 ];
		// An invite carries the inviting operator's name, the channel and the room id as a string.
		Assert.Equal(new string[] {"Bob Operator","Support",room.ToString()},invite.Arguments);
		Assert.Equal("INVITED",Item(bob,"CUSTOMER","UPDATE").Customer.Status);
		Assert.Equal("READY",bob.LSInviteOperator(1,id,room).Status);
		// Inviting operator 1 sends admin a command with bob's name, the customer id and the room.
		// The transfer below drops the name and reassigns OperatorId to 1.
		Assert.Equal(new string[] {"Bob Operator",id.ToString(),room.ToString()},Item(admin,"COMMAND","NEW").Command.Arguments);
		Assert.Equal("READY",bob.LSTransferOperator(1,id,room).Status);
		Assert.Equal(new string[] {id.ToString(),room.ToString()},Item(admin,"COMMAND","NEW").Command.Arguments);
		Assert.Equal(1,Item(bob,"CUSTOMER","UPDATE").Customer.OperatorId);
		// Moving the customer to location 77 sends the customer only the channel and the new room.
		Assert.Equal("READY",bob.LSTransferCustomer(id,1,77).Status);
		ChatCommand transfer = (ChatCommand)customer.Wait("COMMAND","NEW")[ 2 ];
		Assert.Equal(new string[] {"Support","77"},transfer.Arguments);
		Assert.Equal(77,Item(bob,"CUSTOMER","UPDATE").Customer.LocationId);

		// Unknown customers and operator id 3 come back as ERROR statuses, not exceptions.
		Assert.Equal("ERROR",bob.LSAcceptWait(Guid.NewGuid()).Status);
		Assert.Equal("ERROR",bob.LSInviteCustomer(Guid.NewGuid()).Status);
		Assert.Equal("ERROR",bob.LSTransferCustomer(id,3,room).Status);
		customer.Client.Disconnect(true);
		Assert.Equal(id,Item(bob,"CUSTOMER","LEAVE").Customer.CustomerId);
		Assert.Empty(bob.LSConnect().Customers);
		op.Client.Disconnect(true);
		bob.LSDisconnect();
		admin.LSDisconnect();
	}

	[Fact]
	public void FeedbackIsReadAndDeleted() {
		ChatWebService admin = Console("admin","admin123");
		Assert.Equal("READY",admin.LSReadFeedback(1).Status);
		Assert.Equal("Alice Admin",Item(admin,"FEEDBACK","UPDATE").Feedback.LastReadOperatorName);
		// Deleting feedback 2 twice returns ERROR the second time, while a repeated note delete
		// below throws a SoapException.
		Assert.Equal("READY",admin.LSDeleteFeedback(2).Status);
		Assert.Equal(2,Item(admin,"FEEDBACK","REMOVE").Feedback.FeedbackId);
		Assert.DoesNotContain(admin.LSConnect().Feedbacks,f => f.FeedbackId == 2);
		Assert.Equal("ERROR",admin.LSDeleteFeedback(2).Status);
		Assert.Equal("ERROR",admin.LSReadFeedback(99).Status);
		admin.LSDisconnect();
	}

	[Fact]
	public void NotesAreCreatedUpdatedAndDeleted() {
		ChatWebService carol = Console("carol","carol123");
		carol.LSCreateNote("Todo","Call back","Yellow");
		SupportNote note = Item(carol,"NOTE","ADD").Note;
		Assert.Equal("Carol Operator",note.OperatorName);
		// Only the local copy is edited; LSUpdateNote sends the whole note back.
		note.Content = "Called";
		carol.LSUpdateNote(note);
		Assert.Equal("Called",Item(carol,"NOTE","UPDATE").Note.Content);
		Assert.Contains(carol.LSConnect().Notes,n => n.NoteId == note.NoteId && n.Content == "Called");
		carol.LSDeleteNote(note.NoteId);
		Assert.Equal(note.NoteId,Item(carol,"NOTE","REMOVE").Note.NoteId);
		Assert.ThrowsAny<SoapException>(() => carol.LSDeleteNote(note.NoteId));
		carol.LSDisconnect();
	}

	[Fact]
	public void HistoryAndLogs() {
		// The search window runs from a minute before the session to a minute after it.
		DateTime before = DateTime.Now.AddMinutes(-1);
		ChatWebService carol = Console("carol","carol123");
		Recorder customer = Harness.Join("Support");
		Guid id = customer.Client.ClientId;
		int room = carol.LSAcceptWait(id).LocationId;
		Assert.Equal("ACCEPT",Item(carol,"LOG","NEW").Log.LogType);
		customer.Client.SendMessage("My order is late",null,null);
		customer.Wait("MESSAGE","NEW");

		SupportSession session = Assert.Single(carol.LSGetCustomerSessions(id));
		Assert.Equal(room,session.LocationId);
		Assert.Contains(carol.LSGetMySessions(),s => s.CustomerId == id);
		Assert.Equal("My order is late",Assert.Single(carol.LSGetSessionMessages(session)).MessageText);
		DateTime after = DateTime.Now.AddMinutes(1);
		// Matches on operator name, customer display name, the false flag, the loopback address
		// and the window. Setting the flag to true, naming Bob, or using a one-second window that
		// ends before the session each finds nothing.
		Assert.Contains(carol.LSSearchSessions("Carol",customer.Client.MyInfo.DisplayName,false,"127.0.0.1",before,after),s => s.CustomerId == id);
		Assert.Empty(carol.LSSearchSessions("Carol","",true,"",before,after));
		Assert.Empty(carol.LSSearchSessions("Bob","",false,"",before,after));
		Assert.Empty(carol.LSSearchSessions("","",false,"",before,before.AddSeconds(1)));

		SupportLog[] logs = carol.LSGetRecentLogs();
		// Logs come newest first: the ACCEPT precedes carol's own LOGIN and has the higher LogId.
		Assert.Equal("ACCEPT",logs[ 0 ].LogType);
		Assert.Equal(customer.Client.MyInfo.DisplayName,logs[ 0 ].CustomerName);
		Assert.Equal("LOGIN",logs[ 1 ].LogType);
		Assert.True(logs[ 1 ].LogId < logs[ 0 ].LogId);
		customer.Client.Disconnect(true);
		// The session record survives the customer's disconnect.
		Assert.Single(carol.LSGetCustomerSessions(id));
		carol.LSDisconnect();
	}
}
}
