// Part of the stand-in chat server (see Program.cs): sign-in and the support console's calls.
// Not the real server.
using LorriVex.Chat.WinClient;

namespace LorriVex.Chat.ChatServer {
public partial class ChatService {
	#region Sign-in
	/// <summary>A fresh, signed-out session for the caller.</summary>
	public void SupportInit() {
		NewSession();
	}
	public bool SupportLogin(string username,string password) {
		foreach ( Account account in _seed.Accounts ) {
			if ( account.UserName == username && account.Password == password ) {
				_session.Account = account;
				return true;
			}
		}
		return false;
	}
	public bool SupportIsLogon() {
		return _session.Account != null;
	}
	#endregion
}
}
