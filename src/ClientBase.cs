using System;
using System.Collections;
using System.Windows.Forms;

namespace LorriVex.Chat.WinClient {
/// <summary>
/// Holds the proxy for <see cref="ChatClient"/>, raises its chat events, and runs the callbacks of
/// its asynchronous calls on the UI thread, from the Windows Forms idle handler.
/// </summary>
public class ClientBase {
	protected ChatWebService s;
	Queue _callbacks = Queue.Synchronized(new Queue());
	Timer _wakeup = new Timer();

	public ClientBase(ChatWebService service) {
		s = service;
		Application.Idle += new EventHandler(Application_Idle);
		// Idle is raised when the message queue runs empty; the timer's messages keep it coming
		// while the user does nothing, so polling goes on.
		_wakeup.Interval = 100;
		_wakeup.Start();
	}

	public event ChatEventHandler ChatEvent;
	protected void _InvokeChatEvent(string name,string type,object info1,object info2) {
		ChatEventHandler handler = ChatEvent;
		if ( handler != null )
			handler(name,type,info1,info2,null);
	}

	/// <summary>
	/// The returned callback runs on a thread-pool thread when the reply arrives; it only queues
	/// the wrapped callback with its IAsyncResult for <see cref="OnWinThreadIdle"/>.
	/// </summary>
	protected AsyncCallback CreateAsyncCallback(AsyncCallback callback) {
		return delegate(IAsyncResult result) {
			_callbacks.Enqueue(new object[] {callback,result});
		};
	}

	void Application_Idle(object sender,EventArgs e) {
		OnWinThreadIdle();
	}
	/// <summary>Runs the queued callbacks on the UI thread, oldest first.</summary>
	protected virtual void OnWinThreadIdle() {
		while ( _callbacks.Count > 0 ) {
			object[] item = (object[])_callbacks.Dequeue();
			((AsyncCallback)item[ 0 ])((IAsyncResult)item[ 1 ]);
		}
	}
}
}
