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
		public EventMessage(string name, string text, JsonData args)
		{
			Event = name;
			MessageText = text;
			Json = new EventJson(name, args);
		}

		public string Event { get; private set; }

		// the event's arguments as they came on the wire (a JSON array)
		public string MessageText { get; private set; }

		public EventJson Json { get; private set; }
	}

	public class EventJson
	{
		public EventJson(string name, JsonData args)
		{
			this.name = name;
			List<JsonData> list = new List<JsonData>();
			if (args != null && args.IsArray)
			{
				foreach (JsonData arg in args)
					list.Add(arg);
			}
			this.args = list.ToArray();
		}

		public string name { get; private set; }

		public JsonData[] args { get; private set; }
	}
}
