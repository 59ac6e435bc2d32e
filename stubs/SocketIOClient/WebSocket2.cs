// Stands in for WebSocket2, the transport class of the SocketIO4Net client (called by GameBase when the
// application quits): it keeps the clients that are connecting or open and closes them all on quit.
using System.Collections.Generic;
using SocketIOClient;

public static class WebSocket2
{
	static readonly List<Client> sOpen = new List<Client>();

	internal static void Add(Client client)
	{
		lock (sOpen)
		{
			if (!sOpen.Contains(client))
				sOpen.Add(client);
		}
	}

	internal static void Remove(Client client)
	{
		lock (sOpen)
			sOpen.Remove(client);
	}

	public static void OnApplicationQuit()
	{
		Client[] open;
		lock (sOpen)
			open = sOpen.ToArray();
		foreach (Client client in open)
			client.Close();
	}
}
