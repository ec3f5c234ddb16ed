using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Whether a broadcast that nobody hears is an error.
/// </summary>
public enum MessengerMode
{
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER,
}

/// <summary>
/// The handlers behind Messenger: for each event name, those added to it, in the order they came.
/// </summary>
static internal class MessengerInternal
{
	static Dictionary<string, List<Delegate>> handlersByEvent = new Dictionary<string, List<Delegate>>();

	static public readonly MessengerMode DEFAULT_MODE = MessengerMode.DONT_REQUIRE_LISTENER;

	static public void AddListener(string eventType, Delegate handler)
	{
		List<Delegate> handlers;
		if (!handlersByEvent.TryGetValue(eventType, out handlers))
		{
			handlers = new List<Delegate>();
			handlersByEvent[eventType] = handlers;
		}
		handlers.Add(handler);
	}

	static public void RemoveListener(string eventType, Delegate handler)
	{
		List<Delegate> handlers;
		if (handlersByEvent.TryGetValue(eventType, out handlers))
		{
			handlers.Remove(handler);
		}
	}

	/// <summary>
	/// The event's handlers of the broadcast's form; none when nobody listens.
	/// </summary>
	static public T[] GetInvocationList<T>(string eventType)
	{
		List<Delegate> handlers;
		return handlersByEvent.TryGetValue(eventType, out handlers) ? handlers.OfType<T>().ToArray() : new T[0];
	}

	static public void OnBroadcasting(string eventType, MessengerMode mode)
	{
		if (mode == MessengerMode.REQUIRE_LISTENER && GetInvocationList<Delegate>(eventType).Length == 0)
		{
			throw new InvalidOperationException("Nobody listens to " + eventType);
		}
	}
}
