/*
 * Describes a socket client that connects to an IP and port, emits captioned string arrays,
 * closes, and raises open, message, close and error events.
 */
using System;

namespace AssemblyCSharp
{
	public interface INewClient
	{

		event EventHandler Opened;
		event EventHandler<SimpleEventArgs> Message; 
		event EventHandler SocketConnectionClosed;
		event Action SocketError;
		bool IsConnected{ get; }

		void Connect( string serverIp, int port );
		void Close();
		void Dispose();
		void Emit(string caption, string[] message);
	}
}
