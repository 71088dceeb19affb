/*
 * An abstract list of messages that subclasses fill and prune. It offers lookup by type and name
 * and gathers every language the messages carry.
 */
using System;
using System.Collections.Generic;

namespace ZendeNo.ExtoolsD.MessageCatalog{
	public abstract class MessageCollection{
		protected List<Message> mMessages = null;

		public abstract Message AddMessage(string type, string name);
		public abstract Message AddMessage(string name);
		public abstract void RemoveMessage(string type, string name);
		public abstract void RemoveMessage(string name);


		protected MessageCollection(){
			mMessages = new List<Message>();
		}

		//type:メッセージの型
		//name:取得するメッセージ
		public Message GetMessage(string type, string name){
			foreach(Message msg in mMessages){
				if(msg.Type == type && msg.Name == name){
					return msg;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Matches only messages whose Type is null.
		/// </summary>
		public Message GetMessage(string name){
			return GetMessage(null, name);
		}

		
		/// <summary>
		/// Returns each distinct language once, in the order it is first seen across the messages.
		/// </summary>
		protected virtual string[] GetLanguages(){
			List<string> langs = new List<string>();
			
			foreach(Message msg in this.mMessages){
				foreach(string lang in msg.Languages){
					if(!langs.Contains(lang)){
						langs.Add(lang);
					}
				}
			}

			return langs.ToArray();
		}



	}
}
