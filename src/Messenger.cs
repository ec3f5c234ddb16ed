/*
 * Static event hub keyed by event name strings, passing storage of handlers to MessengerInternal.
 * Messenger covers parameterless events and Messenger<T> covers events with one argument. Each
 * supports Action handlers and Func handlers, whose results are handed one by one to a returnCall
 * callback. Every Broadcast first calls OnBroadcasting with a mode, using DEFAULT_MODE when none
 * is given.
 */
using System;
using System.Linq;

public static class Messenger
{
	public static void AddListener(string eventType, Action handler)
	{
		MessengerInternal.AddListener(eventType, handler);
	}

	public static void AddListener<TReturn>(string eventType, Func<TReturn> handler)
	{
		MessengerInternal.AddListener(eventType, handler);
	}

	public static void RemoveListener(string eventType, Action handler)
	{
		MessengerInternal.RemoveListener(eventType, handler);
	}

	public static void RemoveListener<TReturn>(string eventType, Func<TReturn> handler)
	{
		MessengerInternal.RemoveListener(eventType, handler);
	}

	public static void Broadcast(string eventType)
	{
		Broadcast(eventType, MessengerInternal.DEFAULT_MODE);
	}

	public static void Broadcast<TReturn>(string eventType, Action<TReturn> returnCall)
	{
		Broadcast(eventType, returnCall, MessengerInternal.DEFAULT_MODE);
	}

	public static void Broadcast(string eventType, MessengerMode mode)
	{
		MessengerInternal.OnBroadcasting(eventType, mode);
		// A null list means no handlers, and the broadcast does nothing.
		Action[] invocationList = MessengerInternal.GetInvocationList<Action>(eventType);
		if (invocationList == null)
		{
			return;
		}
		// Handlers run in the order the list returns them; an exception in one stops the rest.
		foreach (Action action in invocationList)
		{
			action();
		}
	}

	public static void Broadcast<TReturn>(string eventType, Action<TReturn> returnCall, MessengerMode mode)
	{
		MessengerInternal.OnBroadcasting(eventType, mode);
		// The query is lazy, so each handler runs just before its result is passed to returnCall,
		// not all up front.
		foreach (TReturn item in from del in MessengerInternal.GetInvocationList<Func<TReturn>>(eventType)
			select del())
		{
			returnCall(item);
		}
	}
}
/// <summary>
/// The same API, with one argument of type T passed to every handler.
/// </summary>
public static class Messenger<T>
{
	public static void AddListener(string eventType, Action<T> handler)
	{
		MessengerInternal.AddListener(eventType, handler);
	}

	public static void AddListener<TReturn>(string eventType, Func<T, TReturn> handler)
	{
		MessengerInternal.AddListener(eventType, handler);
	}

	public static void RemoveListener(string eventType, Action<T> handler)
	{
		MessengerInternal.RemoveListener(eventType, handler);
	}

	public static void RemoveListener<TReturn>(string eventType, Func<T, TReturn> handler)
	{
		MessengerInternal.RemoveListener(eventType, handler);
	}

	public static void Broadcast(string eventType, T arg1)
	{
		Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
	}

	public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall)
	{
		Broadcast(eventType, arg1, returnCall, MessengerInternal.DEFAULT_MODE);
	}

	public static void Broadcast(string eventType, T arg1, MessengerMode mode)
	{
		MessengerInternal.OnBroadcasting(eventType, mode);
		Action<T>[] invocationList = MessengerInternal.GetInvocationList<Action<T>>(eventType);
		// Every handler receives the same arg1.
		for (int i = 0; i < invocationList.Length; i++)
		{
			invocationList[i](arg1);
		}
	}

	public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall, MessengerMode mode)
	{
		MessengerInternal.OnBroadcasting(eventType, mode);
		// Same lazy pairing as the parameterless form: each handler is called with arg1 and its
		// result is forwarded at once.
		foreach (TReturn item in from del in MessengerInternal.GetInvocationList<Func<T, TReturn>>(eventType)
			select del(arg1))
		{
			returnCall(item);
		}
	}
}
