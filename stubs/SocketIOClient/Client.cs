// Stands in for the SocketIO4Net client (SocketIOClient.Client) that GameStreamingAssetManager calls; the socket.io
// protocol itself is handed on to the SocketIOClient package (SocketIOClient.SocketIO, Engine.IO v4 over WebSocket).
// The package reports on its own threads; the events are queued and raised by Update() on the caller's (main) thread.
// Errors are reported with the program's ErrorEventArgs (message and exception), which the caller's handler takes.
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using LitJson;
using SocketIOClient.Common;
using ErrorEventArgs = AssemblyCSharp.ErrorEventArgs;

namespace SocketIOClient
{
	public class Client : IDisposable
	{
		readonly SocketIO mSocket;
		readonly ConcurrentQueue<Action> mEvents = new ConcurrentQueue<Action>();
		volatile bool mClosed;
		bool mDisposed;

		public event EventHandler Opened;
		public event EventHandler SocketConnectionClosed;
		public event EventHandler<MessageEventArgs> Message;
		public event EventHandler<ErrorEventArgs> Error;

		public Client(string url)
		{
			mSocket = new SocketIO(new Uri(url), new SocketIOOptions
			{
				Transport = TransportProtocol.WebSocket,
				AutoUpgrade = false,
				EIO = EngineIO.V4,
				Reconnection = false
			});
			mSocket.OnConnected += delegate { mEvents.Enqueue(delegate { Raise(Opened); }); };
			mSocket.OnDisconnected += delegate(object sender, string reason)
			{
				mEvents.Enqueue(delegate { Raise(SocketConnectionClosed); });
				// a connection the caller did not close has failed
				if (!mClosed)
					mEvents.Enqueue(delegate { RaiseError("connection closed: " + reason, null); });
			};
			mSocket.OnError += delegate(object sender, string message) { mEvents.Enqueue(delegate { RaiseError(message, null); }); };
			mSocket.OnAny(delegate(string name, IEventContext context)
			{
				string text = context.RawText;
				mEvents.Enqueue(delegate { RaiseMessage(name, text); });
				return Task.CompletedTask;
			});
		}

		public bool IsConnected
		{
			get { return !mClosed && mSocket.Connected; }
		}

		public void Connect()
		{
			mClosed = false;
			WebSocket2.Add(this);
			Watch(mSocket.ConnectAsync(), "connection failed");
		}

		// payload goes on the wire as the event's one argument
		public void Emit(string name, object payload)
		{
			Watch(mSocket.EmitAsync(name, new object[] { payload }), "emit failed");
		}

		public void Close()
		{
			if (mClosed)
				return;
			mClosed = true;
			WebSocket2.Remove(this);
			if (mSocket.Connected)
				Watch(mSocket.DisconnectAsync(), null);
		}

		public void Dispose()
		{
			if (mDisposed)
				return;
			Close();
			mDisposed = true;
			mSocket.Dispose();
		}

		public void Update()
		{
			Action raise;
			while (!mDisposed && mEvents.TryDequeue(out raise))
				raise();
		}

		void Watch(Task task, string error)
		{
			task.ContinueWith(delegate(Task t)
			{
				if (t.IsFaulted && error != null && !mClosed)
					mEvents.Enqueue(delegate { RaiseError(error, t.Exception.GetBaseException()); });
			});
		}

		void Raise(EventHandler handler)
		{
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		void RaiseError(string message, Exception exception)
		{
			if (Error != null)
				Error(this, new ErrorEventArgs(message, exception));
		}

		void RaiseMessage(string name, string text)
		{
			JsonData packet;
			try
			{
				packet = JsonMapper.ToObject(text);
			}
			catch (Exception e)
			{
				RaiseError("bad message " + name, e);
				return;
			}
			if (Message != null)
				Message(this, new MessageEventArgs(new EventMessage(name, text, packet)));
		}
	}
}
