// Queues each Message and, on its next Update, calls _X(MessageX) on every listener of the message's channel.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class Messenger : MonoBehaviour
{
	/// <summary>
	/// The one instance; once it is destroyed it compares equal to null, so the next read of use
	/// makes a new one.
	/// </summary>
	static Messenger messenger;
	// created on first use, kept across levels
	public static Messenger use
	{
		get
		{
			if (!messenger)
			{
				var go = new GameObject("Messenger");
				messenger = (Messenger)go.AddComponent(typeof(Messenger));
				DontDestroyOnLoad(go);
			}
			return messenger;
		}
	}
	public static Messenger instance { get { return use; } }

	/// <summary>
	/// Maps a channel name to its listeners, each held once; a listener that is a destroyed Unity
	/// object is dropped when a message on its channel is delivered.
	/// </summary>
	Dictionary<string, List<object>> listeners = new Dictionary<string, List<object>>();
	List<Message> queue = new List<Message>();
	/// <summary>
	/// Handler lookups are cached per listener type and message type, misses included as null, so
	/// the reflection search runs once per pair.
	/// </summary>
	static Dictionary<KeyValuePair<Type, Type>, MethodInfo> handlers = new Dictionary<KeyValuePair<Type, Type>, MethodInfo>();

	public virtual void Listen(string channel, object listener)
	{
		List<object> list;
		if (!listeners.TryGetValue(channel, out list))	listeners[channel] = list = new List<object>();
		if (!list.Contains(listener))	list.Add(listener);
	}

	internal void Send(Message msg)
	{	queue.Add(msg);	}

	// messages sent while delivering wait for the next Update
	public virtual void Update()
	{
		if (queue.Count == 0)	return;
		Message[] batch = queue.ToArray();
		queue.Clear();
		foreach (Message msg in batch)
		{
			List<object> list;
			if (!listeners.TryGetValue(msg.channel, out list))	continue;
			list.RemoveAll(l => l is UnityEngine.Object && (UnityEngine.Object)l == null);
			// The loop runs over a copy, so a handler that calls Listen on this channel does not
			// break it; the new listener only gets later messages.
			foreach (object listener in list.ToArray())
			{
				if (listener is UnityEngine.Object && (UnityEngine.Object)listener == null)	continue;
				MethodInfo m = Handler(listener.GetType(), msg.GetType());
				if (m == null)	continue;
				// A handler's exception is logged, and the remaining listeners still get the
				// message.
				try	{	m.Invoke(listener, new object[] { msg });	}
				catch (TargetInvocationException e)	{	Debug.LogError(e.InnerException.ToString());	}
			}
		}
	}

	// _X(MessageX), public or not, declared on the listener's class or a base
	static MethodInfo Handler(Type listenerType, Type msgType)
	{
		var key = new KeyValuePair<Type, Type>(listenerType, msgType);
		MethodInfo m;
		if (handlers.TryGetValue(key, out m))	return m;
		string name = msgType.Name;
		// MessageLapComplete gives _LapComplete; a type whose name does not start with Message
		// keeps its whole name after the underscore.
		name = "_" + (name.StartsWith("Message") ? name.Substring(7) : name);
		// The walk up the base types is needed because DeclaredOnly skips inherited methods; the
		// nearest class with a matching method wins.
		for (Type t = listenerType; t != null && m == null; t = t.BaseType)
			m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { msgType }, null);
		return handlers[key] = m;
	}
}
