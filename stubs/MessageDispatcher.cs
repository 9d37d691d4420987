// Stand-in for ootii MessageDispatcher (com.ootii.Messages): delivers each message to every
// listener of its type at once.
using System.Collections.Generic;
using System.Linq;

namespace com.ootii.Messages
{
	public interface IMessage
	{
		string Type { get; }

		object Data { get; }
	}

	public delegate void MessageHandler(IMessage message);

	public static class MessageDispatcher
	{
		class Message : IMessage
		{
			public string Type { get; set; }

			public object Data { get; set; }
		}

		static readonly Dictionary<string, List<MessageHandler>> listeners = new Dictionary<string, List<MessageHandler>>();

		public static void AddListener(string messageType, MessageHandler handler, bool immediate = false)
		{
			if (!listeners.ContainsKey(messageType))
			{
				listeners[messageType] = new List<MessageHandler>();
			}
			listeners[messageType].Add(handler);
		}

		public static void RemoveListener(string messageType, MessageHandler handler, bool immediate = false)
		{
			if (listeners.ContainsKey(messageType))
			{
				listeners[messageType].Remove(handler);
			}
		}

		/// <summary>
		/// The scripts only send with no delay, so every message is delivered at once.
		/// </summary>
		public static void SendMessage(object sender, string messageType, object data, float delay)
		{
			if (listeners.TryGetValue(messageType, out List<MessageHandler> handlers))
			{
				Message message = new Message { Type = messageType, Data = data };
				foreach (MessageHandler handler in handlers.ToList())
				{
					handler(message);
				}
			}
		}
	}
}
