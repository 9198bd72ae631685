/*
 * Drives ChatClient through whole sessions against the server Harness runs, checking what each
 * client's events and lists show after the others act. Every room comes from NewRoom, so no test
 * sees another's users or messages. A few steps go around the client, with raw proxy calls or a
 * one-shot reply server, to reach states the client cannot produce itself.
 */
using System;
using Xunit;

namespace LorriVex.Chat.WinClient.Tests {
/// <summary>Joining a room, live updates, sending messages and relisting, through ChatClient.</summary>
public class RoomTests {
	/// <summary>
	/// "N" gives the Guid's 32 hex digits without dashes, so each call names a room no one has
	/// used.
	/// </summary>
	public static string NewRoom() {
		return "Room" + Guid.NewGuid().ToString("N");
	}

	[Fact]
	public void JoinAndLeave() {
		string room = NewRoom();
		Recorder first = Harness.Join(room);
		Assert.True(first.Client.SendMessage("earlier",null,null));
		// first's message is in the room before me joins, and me finds it among its initial
		// Messages.
		first.Wait("MESSAGE","NEW");

		Recorder me = Harness.Join(room);
		Assert.True(me.Client.IsConnected());
		Assert.Equal(room,me.Client.Channel.ChannelName);
		Assert.StartsWith("Guest ",me.Client.MyInfo.DisplayName);
		Assert.Equal(2,me.Client.Users.Length);
		Assert.Contains(me.Client.Users,u => ChatClient.UserEquals(u,me.Client.MyInfo));
		Assert.Empty(me.Client.Contacts);
		Assert.Equal("earlier",((ChatMessage)Assert.Single(me.Client.Messages)).MessageText);
		string firstname = first.Client.MyInfo.DisplayName;

		Recorder other = Harness.Join(room);
		Assert.Equal(other.Client.MyInfo.DisplayName,((ChatUser)me.Wait("USER","JOIN")[ 2 ]).DisplayName);
		other.Client.Disconnect(false);
		other.Wait("CONNECTION","DISCONNECT");
		Assert.Equal(other.Client.MyInfo.DisplayName,((ChatUser)me.Wait("USER","LEAVE")[ 2 ]).DisplayName);
		Assert.Equal(2,me.Client.Users.Length);
		Harness.Leave(first,me);

		// An empty location is refused with CONNECTION NOTENABLE and leaves the client
		// unconnected.
		Recorder refused = Harness.Join("",null,false);
		refused.Wait("CONNECTION","NOTENABLE");
		Assert.False(refused.Client.IsConnected());
	}

	[Fact]
	public void LiveUpdatesUntilTheServerForgetsTheConnection() {
		string room = NewRoom();
		Recorder me = Harness.Join(room);
		Recorder other = Harness.Join(room);
		me.Wait("USER","JOIN");
		other.Client.SetIsTyping();
		// The check reads the client's TypingUsers rather than the event, waiting until exactly
		// one typist shows.
		me.Wait("TYPINGUSERS","UPDATE",x => me.Client.TypingUsers.Length == 1);
		Assert.Equal(other.Client.MyInfo.DisplayName,me.Client.TypingUsers[ 0 ]);
		other.Client.SendMessage("hi",null,null);
		Assert.Equal("hi",((ChatMessage)me.Wait("MESSAGE","NEW")[ 2 ]).MessageText);
		other.Client.Disconnect(false);
		me.Wait("USER","LEAVE");

		// Disconnecting me's cookie from a separate proxy makes the server drop the connection;
		// me's next sync gets NOTLOGIN, the client stops, and no typing updates follow.
		Harness.Proxy(null).Disconnect(Harness.CookieOf(me.Client));
		me.Wait("CONNECTION","NOTLOGIN");
		Assert.False(me.Client.IsConnected());
		Assert.False(me.Comes("TYPINGUSERS","UPDATE",1500));

		// A sync answered with a status that Connect also ends on, as the stand-in never answers.
		ChatWebService proxy = Harness.Proxy(null);
		Recorder again = new Recorder(new ChatClient(proxy));
		again.Client.SetClient(Guid.NewGuid(),room,0);
		again.Client.Connect();
		again.Wait("CONNECTION","READY");
		// The cookie is taken before Url changes, so the real server can still be told to drop
		// this connection at the end.
		ChatCookie cookie = Harness.CookieOf(again.Client);
		proxy.Url = Harness.AnswerOnce("<SyncResponse xmlns=\"http://www.lorrivex.net/namespace/cutechat/\"><SyncResult>"
			+ "<Status xmlns=\"http://www.chatvendor.example/namespace/livechat/\">NOTLOGON</Status></SyncResult></SyncResponse>");
		again.Wait("CONNECTION","NOTLOGON");
		Assert.False(again.Client.IsConnected());
		Harness.Proxy(null).Disconnect(cookie);
	}

	[Fact]
	public void SendToTheRoomPrivatelyAndEmpty() {
		string room = NewRoom();
		Recorder me = Harness.Join(room);
		Recorder friend = Harness.Join(room);
		Recorder third = Harness.Join(room);
		me.Wait("USER","JOIN");
		me.Wait("USER","JOIN");

		Assert.True(me.Client.SendMessage("to all",null,null));
		// Only one send is in flight at a time: a second call before SENDMESSAGE OK returns false.
		Assert.False(me.Client.SendMessage("while in flight",null,null));
		Assert.Equal("to all",((ChatMessage)friend.Wait("MESSAGE","NEW")[ 2 ]).MessageText);
		third.Wait("MESSAGE","NEW");
		me.Wait("SENDMESSAGE","OK");

		me.Client.SelectedUser = Array.Find(me.Client.Users,u => u.DisplayName == friend.Client.MyInfo.DisplayName);
		Assert.True(me.Client.SendMessage("just you",null,null));
		ChatMessage whisper = (ChatMessage)friend.Wait("MESSAGE","NEW")[ 2 ];
		Assert.Equal("just you",whisper.MessageText);
		Assert.True(whisper.Whisper);
		Assert.Equal(me.Client.MyInfo.DisplayName,whisper.Sender.DisplayName);
		me.Wait("SENDMESSAGE","OK");

		// SendMessage accepts an empty message, but it ends in MESSAGE ERROR and reaches no one.
		Assert.True(me.Client.SendMessage("",null,null));
		me.Wait("MESSAGE","ERROR");
		Assert.False(third.Comes("MESSAGE","NEW",1000));
		Harness.Leave(me,friend,third);
	}

	[Fact]
	public void RelistKeepsTheSelection() {
		string room = NewRoom();
		Recorder me = Harness.Join(room);
		Recorder other = Harness.Join(room);
		me.Wait("USER","JOIN");
		me.Client.SelectedUser = Array.Find(me.Client.Users,u => u.DisplayName == other.Client.MyInfo.DisplayName);

		me.Client.RelistUsers();
		me.Wait("USER","RELIST");
		Assert.Equal(other.Client.MyInfo.DisplayName,me.Client.SelectedUser.DisplayName);
		// After RELIST the selection still names other and is one of the new list's entries.
		Assert.Contains(me.Client.SelectedUser,me.Client.Users);

		me.Client.RelistContacts();
		me.Wait("CONTACT","RELIST");
		Assert.Empty(me.Client.Contacts);
		Harness.Leave(me,other);
	}

	[Fact]
	public void UserEqualsMatchesByIdThenByGuestName() {
		ChatUser guest = new ChatUser();
		guest.DisplayName = "Guest 1";
		ChatContact sameguest = new ChatContact();
		sameguest.DisplayName = "Guest 1";
		ChatUser account = new ChatUser();
		account.UserId = 2;
		account.DisplayName = "Guest 1";
		ChatMyInfo renamed = new ChatMyInfo();
		renamed.UserId = 2;
		renamed.DisplayName = "Bob";

		// Traced: two nulls match and one null does not; guests with UserId 0 match by name even
		// across types; a guest and an account of the same name differ; equal UserIds match
		// despite different names.
		Assert.True(ChatClient.UserEquals(null,null));
		Assert.False(ChatClient.UserEquals(guest,null));
		Assert.True(ChatClient.UserEquals(guest,sameguest));
		Assert.False(ChatClient.UserEquals(guest,account));
		Assert.True(ChatClient.UserEquals(account,renamed));
	}
}
}
