/*
 * Chooses a localized request message by messageType and writes it to message. The Selected Names
 * list on the online manager decides which invite text is used, and its first entry supplies the
 * name put into the invite and pass texts.
 */
using UnityEngine;
using System;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Builds the message string for an online game.")]
	public class BuildMessage : ArrayListActions {
		
		[ActionSection("Input")]

		[RequiredField]
		[Tooltip("The Online Multiplayer Manager")]
		public FsmOwnerDefault onlineManager;

		[RequiredField]
		[Tooltip("What type of message do we want to send?")]
		public type messageType;

		[RequiredField]
		[Tooltip("The player index of the recipient (0 to 7).")]
		public FsmInt index;

		
		[ActionSection("Output")]
		
		[RequiredField]
		[Tooltip("Where to send the final message string.")]
		public FsmString message;

		/// <summary>
		/// p0 holds the first name taken from Selected Names and keeps it between runs of the
		/// action.
		/// </summary>
		private string p0;
		
		public override void Reset()
		{
			onlineManager = null;
			messageType = type.turn;
			index = null;

			message = null;

		}
		
		public override void OnEnter()
		{
			//Grab the NAMES.
			SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(onlineManager),"Selected Names");

			string mess = null; 
			switch(messageType) {
				case type.invite : //happens when game starts, or when a new player is added.

					// With two names or fewer the plain invite is used, index 1 gets its own text,
					// and otherwise the text names the first selected person.
					if(proxy.arrayList.Count <= 2) {
						mess = Localization.Get("App_Req_00");
					} else if(index.Value == 1) {
						mess = Localization.Get("App_Req_00a");
					} else {
						mess = Localization.Get("App_Req_01");

						p0 = proxy.arrayList[0] as string;
						// Only the text before the first space is kept. A name with no space, or
						// one that starts with a space, is used whole.
						int pos = p0.IndexOf(" ");
						if(pos > 0) {
							p0 = p0.Substring(0, pos);
						}

						mess = mess.Replace("XXX", p0);
					}

					break;

				case type.turn :
					mess = Localization.Get("App_Req_02");
					break;

				case type.pass:
					mess = Localization.Get("App_Req_01a");

					p0 = proxy.arrayList[0] as string;
					int position = p0.IndexOf(" ");
					if(position > 0) {
						p0 = p0.Substring(0, position);
					}

					mess = mess.Replace("XXX", p0);
					break;

				case type.elimination :
					mess = Localization.Get("App_Req_03");
					break;

				case type.victory :
					mess = Localization.Get("App_Req_05");
					break;
			}

			message.Value = mess;
			Finish();
		}
	}
}
