// Stands in for the SocketIO4Net client's message event (SocketIOClient.MessageEventArgs): an event received from
// the socket.io server, its name, its text and its arguments as LitJson data.
using System;
using System.Collections.Generic;
using LitJson;

namespace SocketIOClient
{
	public class MessageEventArgs : EventArgs
	{
		public MessageEventArgs(EventMessage message)
		{
			Message = message;
		}

		public EventMessage Message { get; private set; }
	}

	public class EventMessage
	{
		public EventMessage(string name, string text, JsonData packet)
		{
			Event = name;
			MessageText = text;
			Json = new EventJson(name, packet);
		}

		public string Event { get; private set; }

		// the event as it came on the wire: a JSON array of its name and arguments
		public string MessageText { get; private set; }

		public EventJson Json { get; private set; }
	}

	public class EventJson
	{
		// packet: the event as it came on the wire, [name, arg, ...]
		public EventJson(string name, JsonData packet)
		{
			this.name = name;
			List<JsonData> list = new List<JsonData>();
			for (int i = 1; packet != null && packet.IsArray && i < packet.Count; i++)
				list.Add(packet[i]);
			args = list.ToArray();
		}

		public string name { get; private set; }

		public JsonData[] args { get; private set; }
	}
}
