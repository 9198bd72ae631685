/*
 * Runs account, chat and admin scenarios against the server Harness runs, one scenario per test.
 * Each test makes its own room with RoomTests.NewRoom and joins clients through Harness.Join,
 * wrapped in Recorders. It then drives them through ChatClient, or through raw proxy calls that
 * carry a ChatCookie from Harness.CookieOf, and waits on recorded events before asserting. Signing
 * in works on a cookie container, and a later Join with that container acts as the signed-in
 * account.
 */
using System;
using System.IO;
using System.Net;
using System.Web.Services.Protocols;
using Xunit;

namespace LorriVex.Chat.WinClient.Tests {
/// <summary>Sign-in, properties, private chat, files, contacts, presence and room administration.</summary>
public class AccountTests {
	/// <summary>
	/// Has no cookies and so no support session: calls that take a ChatCookie get their identity
	/// from that argument.
	/// </summary>
	static ChatWebService proxy = Harness.Proxy(null);

	[Fact]
	public void SignInJoinsAsTheAccount() {
		// The same container backs the support proxy and the later Join, so the session signed in
		// here decides who the joined client is.
		CookieContainer cookies = new CookieContainer();
		ChatWebService support = Harness.Proxy(cookies);
		support.SupportInit();
		// A wrong password gives false and leaves the session signed out.
		Assert.False(support.SupportLogin("admin","wrong"));
		Assert.False(support.SupportIsLogon());
		Assert.True(support.SupportLogin("admin","admin123"));
		Assert.True(support.SupportIsLogon());

		string room = RoomTests.NewRoom();
		Recorder admin = Harness.Join(room,cookies);
		// With the signed-in cookies the client joins as the admin account: its name, id 1, and
		// both the operator and admin flags.
		Assert.Equal("Alice Admin",admin.Client.MyInfo.DisplayName);
		Assert.Equal(1,admin.Client.MyInfo.UserId);
		Assert.True(admin.Client.MyInfo.IsOperator);
		Assert.True(admin.Client.MyInfo.IsAdmin);
		Recorder bob = Harness.Join(room,Harness.SignIn("bob","bob123"));
		Assert.True(bob.Client.MyInfo.IsOperator);
		Assert.False(bob.Client.MyInfo.IsAdmin);
		// A client joined without cookies is a guest with UserId 0 and no operator flag.
		Recorder guest = Harness.Join(room);
		Assert.False(guest.Client.MyInfo.IsOperator);
		Assert.Equal(0,guest.Client.MyInfo.UserId);

		// SupportInit on the same cookies starts a fresh, signed-out session.
		support.SupportInit();
		Assert.False(support.SupportIsLogon());
		Harness.Leave(admin,bob,guest);
	}

	[Fact]
	public void PropertiesReachTheOthersWithTheirNames() {
		string room = RoomTests.NewRoom();
		Recorder me = Harness.Join(room);
		Recorder other = Harness.Join(room);
		me.Wait("USER","JOIN");
		// A space, a leading digit and non-Latin letters check that property names arrive
		// unchanged.
		string[] names = {"two words","1st","名前"};
		foreach ( string name in names )
			me.Client.SetPublicProperty(name,"value of " + name);
		me.Client.SetAvatar("cat.png");
		// The wait is for the last change, the avatar, which SetAvatar sets as the public property
		// Avatar; the earlier properties are then expected to be there too.
		other.Wait("USER","UPDATE",u => ((ChatUser)u).PublicProperties[ "Avatar" ] == "cat.png");
		ChatUser seen = Array.Find(other.Client.Users,u => u.DisplayName == me.Client.MyInfo.DisplayName);
		foreach ( string name in names )
			Assert.Equal("value of " + name,seen.PublicProperties[ name ]);

		// A private property comes back only to its owner, as MYINFO UPDATE, and stays out of the
		// public properties others see.
		me.Client.SetPrivateProperty("my note","secret");
		me.Wait("MYINFO","UPDATE");
		Assert.Equal("secret",me.Client.MyInfo.PrivateProperties[ "my note" ]);
		Assert.Null(seen.PublicProperties[ "my note" ]);
		Harness.Leave(me,other);

		// This client never calls SetClient or Connect, so the server has no connection for it.
		Recorder unknown = new Recorder(new ChatClient(Harness.Proxy(null)));
		// MyInfo changes at once; the refusal then arrives as ERROR NEW, the value goes back to
		// null, and exactly one error is kept.
		unknown.Client.SetPublicProperty("Mood","happy");
		Assert.Equal("happy",unknown.Client.MyInfo.PublicProperties[ "Mood" ]);
		unknown.Wait("ERROR","NEW");
		Assert.Null(unknown.Client.MyInfo.PublicProperties[ "Mood" ]);
		Assert.Single(unknown.Client.Errors);
	}

	[Fact]
	public void PrivateChatInviteAcceptReject() {
		string room = RoomTests.NewRoom();
		Recorder a = Harness.Join(room);
		Recorder b = Harness.Join(room);
		Recorder c = Harness.Join(room);
		a.Client.InvitePrivateChat(b.Client.MyInfo.DisplayName);
		// Wait returns name, type, info1 and info2, so index 2 is the event's first info, here the
		// ChatCommand.
		ChatCommand invite = (ChatCommand)b.Wait("COMMAND","NEW")[ 2 ];
		Assert.Equal("INVITE",invite.Name);
		// The third argument, not compared here, is the private room's location id.
		Assert.Equal(new string[] {a.Client.MyInfo.DisplayName,"Private"},new string[] {invite.Arguments[ 0 ],invite.Arguments[ 1 ]});
		b.Client.AcceptPrivateChat();
		ChatCommand accept = (ChatCommand)a.Wait("COMMAND","NEW")[ 2 ];
		// The accept reaches a with b's name, "Private" and the same location id; b also gets an
		// ACCEPT command.
		Assert.Equal(new string[] {b.Client.MyInfo.DisplayName,"Private",invite.Arguments[ 2 ]},accept.Arguments);
		Assert.Equal("ACCEPT",((ChatCommand)b.Wait("COMMAND","NEW")[ 2 ]).Name);

		int locationid = int.Parse(accept.Arguments[ 2 ]);
		Recorder pa = Harness.Join("Private",null,true,locationid);
		Recorder pb = Harness.Join("Private",null,true,locationid);
		pa.Wait("USER","JOIN");
		Assert.Equal(2,pb.Client.Users.Length);

		// An invite from pa's private connection succeeds and gives c the same location id.
		Assert.Equal("READY",proxy.InviteIntoPrivate(Harness.CookieOf(pa.Client),c.Client.MyInfo.DisplayName).Status);
		Assert.Equal(invite.Arguments[ 2 ],((ChatCommand)c.Wait("COMMAND","NEW")[ 2 ]).Arguments[ 2 ]);
		c.Client.RejectCurrentCommand();
		// c's rejection goes back to pa, the connection that sent the invite, with c's name first.
		ChatCommand reject = (ChatCommand)pa.Wait("COMMAND","NEW")[ 2 ];
		Assert.Equal("REJECT",reject.Name);
		Assert.Equal(c.Client.MyInfo.DisplayName,reject.Arguments[ 0 ]);

		// The same invite from a's connection in the ordinary room gives ERROR, and c, having
		// rejected, gets ERROR on accepting or rejecting.
		Assert.Equal("ERROR",proxy.InviteIntoPrivate(Harness.CookieOf(a.Client),c.Client.MyInfo.DisplayName).Status);
		Assert.Equal("ERROR",proxy.AcceptPrivateChat(Harness.CookieOf(c.Client)).Status);
		Assert.Equal("ERROR",proxy.RejectCurrentCommand(Harness.CookieOf(c.Client)).Status);
		Harness.Leave(a,b,c,pa,pb);
	}

	[Fact]
	public void OperatorSendsAFile() {
		string room = RoomTests.NewRoom();
		Recorder op = Harness.Join(room,Harness.SignIn("bob","bob123"));
		Recorder guest = Harness.Join(room);
		string file = Path.GetTempFileName();
		File.WriteAllBytes(file,new byte[ 10 ]);
		op.Client.OperatorSendFile(file);
		ChatMessage message = (ChatMessage)guest.Wait("MESSAGE","NEW")[ 2 ];
		Assert.Equal("FILE",message.MessageType);
		Assert.Equal(Path.GetFileName(file) + " (10 bytes)",message.MessageText);

		// A guest's attempt does not throw; the refusal arrives as a SENDFILE ERROR event.
		guest.Client.OperatorSendFile(file);
		guest.Wait("SENDFILE","ERROR");
		// At 1024 * 1024 + 1 = 1048577 bytes the operator's send throws and no message arrives;
		// Assert.Throws wants exactly Exception, not a subclass.
		File.WriteAllBytes(file,new byte[ 1024 * 1024 + 1 ]);
		Assert.Throws<Exception>(() => op.Client.OperatorSendFile(file));
		Assert.False(guest.Comes("MESSAGE","NEW",1000));
		File.Delete(file);
		Harness.Leave(op,guest);
	}

	[Fact]
	public void ContactsPresenceAndBlocking() {
		string room = RoomTests.NewRoom();
		Recorder carol = Harness.Join(room,Harness.SignIn("carol","carol123"));
		Recorder bob = Harness.Join(room,Harness.SignIn("bob","bob123"));
		ChatCookie cookie = Harness.CookieOf(carol.Client);
		// User 2 is expected to be Bob Operator, shown ONLINE because bob is connected.
		Assert.Equal("READY",proxy.AddContact(cookie,2).Status);
		ChatContact contact = (ChatContact)carol.Wait("CONTACT","ADD")[ 2 ];
		Assert.Equal("Bob Operator",contact.DisplayName);
		Assert.Equal("Contact",contact.RelationType);
		Assert.Equal("ONLINE",contact.OnlineStatus);

		// bob going AWAY reaches carol both as a user update and as a contact update.
		proxy.SetOnlineStatus(Harness.CookieOf(bob.Client),"AWAY");
		carol.Wait("USER","UPDATE",u => ((ChatIdentity)u).OnlineStatus == "AWAY");
		carol.Wait("CONTACT","UPDATE");
		Assert.Equal("AWAY",Assert.Single(carol.Client.Contacts).OnlineStatus);

		// bob seeing his own message shows it was sent, yet carol, who blocked him, gets nothing
		// within a second.
		proxy.BlockContact(cookie,2,true,false);
		carol.Wait("CONTACT","UPDATE");
		Assert.Equal("Blocked",carol.Client.Contacts[ 0 ].RelationType);
		bob.Client.SendMessage("can you hear me",null,null);
		bob.Wait("MESSAGE","NEW");
		Assert.False(carol.Comes("MESSAGE","NEW",1000));

		// Clearing the block removes the contact outright, so RemoveContact then fails.
		proxy.BlockContact(cookie,2,false,false);
		carol.Wait("CONTACT","REMOVE");
		Assert.Empty(carol.Client.Contacts);
		Assert.Equal("ERROR",proxy.RemoveContact(cookie,2).Status);
		Assert.Equal("ERROR",proxy.AddContact(cookie,99).Status);
		Recorder guest = Harness.Join(room);
		Assert.Equal("ERROR",proxy.AddContact(Harness.CookieOf(guest.Client),2).Status);
		Harness.Leave(carol,bob,guest);
	}

	[Fact]
	public void EmotionsAndInstantMessages() {
		string room = RoomTests.NewRoom();
		Recorder admin = Harness.Join(room,Harness.SignIn("admin","admin123"));
		Recorder guest = Harness.Join(room);
		Recorder third = Harness.Join(room);
		ChatCookie cookie = Harness.CookieOf(admin.Client);
		// A null target sends the emotion to the whole room as an EMOTION message.
		proxy.SendEmotion(cookie,"waves",null);
		Assert.Equal("EMOTION",((ChatMessage)third.Wait("MESSAGE","NEW")[ 2 ]).MessageType);
		proxy.SendEmotion(cookie,"winks",guest.Client.MyInfo.DisplayName);
		// The first MESSAGE NEW guest sees is the room-wide "waves", consumed here before the
		// aimed "winks"; third gets no second one.
		guest.Wait("MESSAGE","NEW");
		Assert.Equal("winks",((ChatMessage)guest.Wait("MESSAGE","NEW")[ 2 ]).MessageText);
		Assert.False(third.Comes("MESSAGE","NEW",1000));

		// carol (user 3) has not joined yet, so each message to her is answered SENDASOFFLINE.
		ChatUser carol = new ChatUser();
		carol.UserId = 3;
		foreach ( string text in new string[] {"m1","m2","m3"} ) {
			ChatMessage message = new ChatMessage();
			message.MessageText = text;
			message.ToUser = carol;
			Assert.Equal("SENDASOFFLINE",proxy.SendMessage(cookie,message,false).Status);
		}
		Recorder online = Harness.Join(room,Harness.SignIn("carol","carol123"));
		admin.Wait("USER","JOIN",u => ((ChatUser)u).UserId == 3);
		admin.Client.SelectedUser = carol;
		admin.Client.SendMessage("m4",null,null);
		online.Wait("MESSAGE","NEW",m => ((ChatMessage)m).Whisper);

		// Traced by the asserts: no limits give all four texts; offlineonly gives the three sent
		// offline; maxid 3 with offlineonly leaves m1,m2; count 2 keeps the newest two, m3,m4.
		Func<bool,int,int,string> texts = (offlineonly,maxid,count) => string.Join(",",Array.ConvertAll(proxy.GetInstantMessgages(cookie,3,offlineonly,maxid,count),m => m.MessageText));
		Assert.Equal("m1,m2,m3,m4",texts(false,0,10));
		Assert.Equal("m1,m2,m3",texts(true,0,10));
		Assert.Equal("m1,m2",texts(true,3,10));
		Assert.Equal("m3,m4",texts(false,0,2));
		Harness.Leave(admin,guest,third,online);
	}

	[Fact]
	public void AdminChangesTheRoomAndSavesASkin() {
		string room = RoomTests.NewRoom();
		CookieContainer cookies = Harness.SignIn("admin","admin123");
		Recorder admin = Harness.Join(room,cookies);
		Recorder guest = Harness.Join(room);
		ChatCookie cookie = Harness.CookieOf(admin.Client);
		// A guest may not change options, and an admin may not set an unknown option name.
		Assert.Equal("ERROR",proxy.AdminChangeChannelOption(Harness.CookieOf(guest.Client),"Locked","true").Status);
		Assert.Equal("ERROR",proxy.AdminChangeChannelOption(cookie,"Colour","red").Status);

		proxy.AdminChangeChannelOption(cookie,"ChannelName","Renamed");
		guest.Wait("CHANNEL","UPDATE",channel => channel != null);
		Assert.Equal("Renamed",guest.Client.Channel.ChannelName);
		proxy.AdminChangeChannelOption(cookie,"Silence","true");
		guest.Client.SendMessage("hello?",null,null);
		guest.Wait("SENDMESSAGE","SILENCE");
		// While the room is locked a new client's connect ends in CONNECTION LOCKED; with
		// anonymous joins off, a client without cookies gets NOTLOGON.
		proxy.AdminChangeChannelOption(cookie,"Locked","true");
		Harness.Join(room,null,false).Wait("CONNECTION","LOCKED");
		proxy.AdminChangeChannelOption(cookie,"Locked","false");
		proxy.AdminChangeChannelOption(cookie,"AllowAnonymous","false");
		Harness.Join(room,null,false).Wait("CONNECTION","NOTLOGON");
		Harness.Leave(admin,guest);

		// The skin is kept on the account and comes back as the private property Skin in another
		// room; the shared cookieless proxy gets a SOAP fault instead.
		Harness.Proxy(cookies).SaveSkin("Dark");
		Recorder again = Harness.Join(RoomTests.NewRoom(),cookies);
		Assert.Equal("Dark",again.Client.MyInfo.PrivateProperties[ "Skin" ]);
		Assert.Throws<SoapException>(() => proxy.SaveSkin("Light"));
		Harness.Leave(again);
	}
}
}
