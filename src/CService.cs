using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A MonoSingleton that serves itself to its clients. ServeClients hands the service to every
/// client registered so far, and a client added after that is served at once. Each client is served
/// exactly once, since several Serve methods add event handlers.
/// </summary>
public abstract class CService<T> : MonoSingleton<T> where T : CService<T>
{
	private static readonly List<IClient<T>> clients = new List<IClient<T>>();
	private static readonly HashSet<IClient<T>> servedClients = new HashSet<IClient<T>>();
	private static T servingService;

	protected override void InitSingleton()
	{
		Instance = (T)this;
	}

	public static void AddClient(IClient<T> client)
	{
		if (!clients.Contains(client))
			clients.Add(client);
		if (servingService != null)
			Serve(client);
	}

	public static void RemoveClient(IClient<T> client)
	{
		clients.Remove(client);
		servedClients.Remove(client);
	}

	protected void ServeClients(T service)
	{
		servingService = service;
		foreach (IClient<T> client in clients.ToArray())
			Serve(client);
	}

	private static void Serve(IClient<T> client)
	{
		if (servedClients.Add(client))
			client.Serve(servingService);
	}

	protected virtual void OnDestroy()
	{
	}
}
