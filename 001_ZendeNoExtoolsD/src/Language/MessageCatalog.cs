/*
 * Keeps messages with unique keys in insertion order. Lookups are linear scans by key, and
 * getMessages returns the messages sorted by key.
 */
using System;
using System.Collections.Generic;

namespace ZendeNo.ExtoolsD.Language
{
	public class MessageCatalog
	{
		private List<Message> mMessages = new List<Message>();


		public Message[] Messages
		{
			get
			{
				return getMessages();
			}
		}

		public int Count
		{
			get
			{
				return mMessages.Count;
			}
		}

		public bool Add(Message message)
		{	
			// A duplicate key is refused with false, and the existing message stays in place.
			if(Item(message.Key) != null)
			{
				return false;
			}
			mMessages.Add(message);
			return true;
		}
		
		public bool Replace(Message message)
		{
			// Removing by key first means Replace also works for a new key; the message ends up
			// last in the list.
			Remove(message);
			return Add(message);
		}

		public bool Remove(Message message)
		{
			foreach(Message msg in mMessages)
			{
				if(msg.Key == message.Key)
				{
					mMessages.Remove(msg);
					return true;
				}
			}
			return false;
		}

		public bool Rename(string oldName, string newName)
		{
			foreach(Message msg in mMessages)
			{
				if(msg.Key == oldName)
				{
					msg.Key = newName;
					return true;
				}
			}
			return false;
		}

		public Message Item(string key)
		{
			foreach(Message msg in mMessages)
			{
				if(msg.Key == key)
				{
					return msg;
				}
			}
			return null;
		}

		public Message getMessage(string key)
		{
			return Item(key);
		}

		public Message[] getMessages()
		{
			string[] key = new string[mMessages.Count];
			Message[] list = new Message[mMessages.Count];

			int i = 0;
			foreach(Message msg in mMessages)
			{
				key[i++] = msg.Key;
			}
			// Array.Sort on strings uses the current culture's comparison, so the key order can
			// differ between cultures.
			Array.Sort(key);
			i = 0;
			foreach(string str in key)
			{
				list[i++] = Item(str);
			}

			return list;
		}
	}
}
