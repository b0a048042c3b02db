/*
 * Builds a push notification in nine languages from an I2 localization term chosen by messageType,
 * puts the sender's first name into it, and sends it as query parameters of a web request along
 * with the game ID, the sender ID and the recipient list. OnEnter builds and starts the request.
 * OnUpdate polls it each frame until progress reaches exactly 1, then sends success or failed and
 * finishes. The request object is kept in a field between these calls, and EscapeParam encodes
 * every value put into the query.
 */
using UnityEngine;
using I2.Loc;
using System;
using System.Text;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("One Signal")]
	[Tooltip("Use this to send Push messages by Facebook ID.")]
	public class pushSendFacebook : ArrayListActions
	{
		
		//PUSH DATA
		[ActionSection("PUSH DATA")]

		[RequiredField]
		[Tooltip("The Online Multiplayer Manager")]
		public FsmOwnerDefault onlineManager;

		/// <summary>
		/// Chooses which localization term is used and whether the sender's name is inserted into
		/// it.
		/// </summary>
		[RequiredField]
		[Tooltip("What type of message do we want to send?")]
		public msgType messageType;

		[RequiredField]
		[Tooltip("The ID of the relevant game.")]
		public FsmString gameID;

		[RequiredField]
		[Tooltip("The Name of the Sender")]
		public FsmString myName;

		[RequiredField]
		[Tooltip("The Facebook ID of the Sender")]
		public FsmString myID;

		[RequiredField]
		[Tooltip("The Facebook ID of the Recipients, seperated by a comma.")]
		public FsmString targetIDs;
		
		[ActionSection("DEBUG")]
		[Tooltip("For finding dem bugs!")]
		public FsmString debugText;

		//EVENTS
		[ActionSection("EVENTS")]
		
		[RequiredField]
		public FsmEvent success;		
		
		[RequiredField]
		public FsmEvent failed;	



		/// <summary>
		/// The request in flight; it lives across frames so OnUpdate can poll it, and it is
		/// disposed and replaced when the action is entered again.
		/// </summary>
		WWW wwwObject;
		string errorString;
		float progress;

		public override void Reset()
		{
			onlineManager = null;
			messageType = msgType.turn;
			gameID = null;
			myName = null;
			myID = null;
			targetIDs = null;
			success = null;
			failed = null;
		}
		
		public override void OnEnter()
		{

			//Vars to hold up to 9 Languages
			string textEn = string.Empty;
			string textFr = string.Empty;
			string textIt = string.Empty;
			string textDe = string.Empty;
			string textEs = string.Empty;
			string textWe = string.Empty;

			string textZh = string.Empty;
			string textJa = string.Empty;
			string textKo = string.Empty;

			// firstName is assigned only in the cases that insert a name. playerID defaults to
			// empty, so an unmatched messageType sends an empty picID.
			string firstName;
			string playerID = string.Empty;

				int index;
			
			// Only the first localization source is used. Every case below fetches its own term,
			// so this first lookup matters only if messageType matches no case, and then all nine
			// texts stay empty.
			LanguageSource lSource = LocalizationManager.Sources[0];
			TermData tData = lSource.GetTermData("Push_Invite", false);
			
			 switch (messageType) {
			case msgType.invite:
				
				// SetUpArrayListProxyPointer repoints the shared proxy, so each read of
				// proxy.arrayList must come right after its own setup call. Only the first entry
				// of each list is used.
				SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(onlineManager), "Selected Names");
				firstName = proxy.arrayList[0] as string;
				SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(onlineManager), "Selected IDs");
				playerID = proxy.arrayList[0] as string;	

				// Keeps the text before the first space: "Anna Maria" gives index 4 and "Anna". A
				// name with no space (-1) or with a leading space (0) is kept whole.
				index = firstName.IndexOf(" ");
				if (index > 0)
					firstName = firstName.Substring(0, index);
				
				// Fetches this message's term; below, each language's text is looked up by
				// language name and every "XXX" in it is replaced with the first name.
				tData = lSource.GetTermData("Push_Invite", false);
				//Loop through languages and insert them into the Message String
				textEn = tData.Languages[lSource.GetLanguageIndex("English", true, true)].Replace("XXX", firstName);
				textFr = tData.Languages[lSource.GetLanguageIndex("French", true, true)].Replace("XXX", firstName);
				textIt = tData.Languages[lSource.GetLanguageIndex("Italian", true, true)].Replace("XXX", firstName);
				textDe = tData.Languages[lSource.GetLanguageIndex("German", true, true)].Replace("XXX", firstName);
				textEs = tData.Languages[lSource.GetLanguageIndex("Spanish", true, true)].Replace("XXX", firstName);
				textWe = tData.Languages[lSource.GetLanguageIndex("Welsh", true, true)].Replace("XXX", firstName);
				textZh = tData.Languages[lSource.GetLanguageIndex("Chinese", true, true)].Replace("XXX", firstName);
				textJa = tData.Languages[lSource.GetLanguageIndex("Japanese", true, true)].Replace("XXX", firstName);
				textKo = tData.Languages[lSource.GetLanguageIndex("Korean", true, true)].Replace("XXX", firstName);
				break;	
			case msgType.turn:
				firstName = myName.Value;
				playerID = myID.Value;

				index = firstName.IndexOf(" ");
				if (index > 0)
					firstName = firstName.Substring(0, index);
				
				tData = lSource.GetTermData("Push_Turn", false);
				//Loop through languages and insert them into the Message String
				textEn = tData.Languages[lSource.GetLanguageIndex("English", true, true)].Replace("XXX", firstName);
				textFr = tData.Languages[lSource.GetLanguageIndex("French", true, true)].Replace("XXX", firstName);
				textIt = tData.Languages[lSource.GetLanguageIndex("Italian", true, true)].Replace("XXX", firstName);
				textDe = tData.Languages[lSource.GetLanguageIndex("German", true, true)].Replace("XXX", firstName);
				textEs = tData.Languages[lSource.GetLanguageIndex("Spanish", true, true)].Replace("XXX", firstName);
				textWe = tData.Languages[lSource.GetLanguageIndex("Welsh", true, true)].Replace("XXX", firstName);
				textZh = tData.Languages[lSource.GetLanguageIndex("Chinese", true, true)].Replace("XXX", firstName);
				textJa = tData.Languages[lSource.GetLanguageIndex("Japanese", true, true)].Replace("XXX", firstName);
				textKo = tData.Languages[lSource.GetLanguageIndex("Korean", true, true)].Replace("XXX", firstName);
				break;	
			case msgType.victory:
				
				// No name goes into this message, so the texts are used exactly as stored.
				playerID = myID.Value;
				
				//Loop through languages and insert them into the Message String
				tData = lSource.GetTermData("Push_End", false);
				textEn = tData.Languages[lSource.GetLanguageIndex("English", true, true)];
				textFr = tData.Languages[lSource.GetLanguageIndex("French", true, true)];
				textIt = tData.Languages[lSource.GetLanguageIndex("Italian", true, true)];
				textDe = tData.Languages[lSource.GetLanguageIndex("German", true, true)];
				textEs = tData.Languages[lSource.GetLanguageIndex("Spanish", true, true)];
				textWe = tData.Languages[lSource.GetLanguageIndex("Welsh", true, true)];
				textZh = tData.Languages[lSource.GetLanguageIndex("Chinese", true, true)];
				textJa = tData.Languages[lSource.GetLanguageIndex("Japanese", true, true)];
				textKo = tData.Languages[lSource.GetLanguageIndex("Korean", true, true)];
				break;	
			case msgType.poke:
				firstName = myName.Value;
				playerID = myID.Value;

				index = firstName.IndexOf(" ");
				if (index > 0)
					firstName = firstName.Substring(0, index);
				
				tData = lSource.GetTermData("Push_Poke", false);
				//Loop through languages and insert them into the Message String
				textEn = tData.Languages[lSource.GetLanguageIndex("English", true, true)].Replace("XXX", firstName);
				textFr = tData.Languages[lSource.GetLanguageIndex("French", true, true)].Replace("XXX", firstName);
				textIt = tData.Languages[lSource.GetLanguageIndex("Italian", true, true)].Replace("XXX", firstName);
				textDe = tData.Languages[lSource.GetLanguageIndex("German", true, true)].Replace("XXX", firstName);
				textEs = tData.Languages[lSource.GetLanguageIndex("Spanish", true, true)].Replace("XXX", firstName);
				textWe = tData.Languages[lSource.GetLanguageIndex("Welsh", true, true)].Replace("XXX", firstName);
				textZh = tData.Languages[lSource.GetLanguageIndex("Chinese", true, true)].Replace("XXX", firstName);
				textJa = tData.Languages[lSource.GetLanguageIndex("Japanese", true, true)].Replace("XXX", firstName);
				textKo = tData.Languages[lSource.GetLanguageIndex("Korean", true, true)].Replace("XXX", firstName);

				break;
			case msgType.elimination:
				firstName = myName.Value;
				playerID = myID.Value;

				index = firstName.IndexOf(" ");
				if (index > 0)
					firstName = firstName.Substring(0, index);
				
				tData = lSource.GetTermData("Push_Elim", false);
				//Loop through languages and insert them into the Message String
				textEn = tData.Languages[lSource.GetLanguageIndex("English", true, true)].Replace("XXX", firstName);
				textFr = tData.Languages[lSource.GetLanguageIndex("French", true, true)].Replace("XXX", firstName);
				textIt = tData.Languages[lSource.GetLanguageIndex("Italian", true, true)].Replace("XXX", firstName);
				textDe = tData.Languages[lSource.GetLanguageIndex("German", true, true)].Replace("XXX", firstName);
				textEs = tData.Languages[lSource.GetLanguageIndex("Spanish", true, true)].Replace("XXX", firstName);
				textWe = tData.Languages[lSource.GetLanguageIndex("Welsh", true, true)].Replace("XXX", firstName);
				textZh = tData.Languages[lSource.GetLanguageIndex("Chinese", true, true)].Replace("XXX", firstName);
				textJa = tData.Languages[lSource.GetLanguageIndex("Japanese", true, true)].Replace("XXX", firstName);
				textKo = tData.Languages[lSource.GetLanguageIndex("Korean", true, true)].Replace("XXX", firstName);
				break;

			}
			
			//The Recepients
			string[] ids = targetIDs.Value.Split(','); //Tag Separator is a comma
			
			//CONSTRUCT PARAMETER STRING FOR RECEPIENTS
			
			StringBuilder arrayParams = new StringBuilder();
			
			// IDs are not trimmed, so "a, b" sends " b" with its space, and an empty string still
			// yields one empty ID. Recipients are numbered from 0 and joined with "&", so IDs a
			// and b give "recipient0=a&recipient1=b".
			for (int i = 0; i < ids.Length; i++)  
			{
				arrayParams.Append("recipient");
				arrayParams.Append(i.ToString());
				arrayParams.Append("=");
				arrayParams.Append(EscapeParam(ids[i]));
				if (i < ids.Length - 1){
					arrayParams.Append("&");
				}
			}	
			index = 0;
			
			string postParams = arrayParams.ToString();
			
			// Text values are escaped, so spaces, commas or "&" in a message can't split the query
			// into extra parameters.
			StringBuilder url = new StringBuilder("https://studio.example/push/tsuro9.php?");
			url.Append ("en=");
			url.Append (EscapeParam(textEn));
			url.Append ("&fr=");
			url.Append (EscapeParam(textFr));
			url.Append ("&it=");
			url.Append (EscapeParam(textIt));
			url.Append ("&de=");
			url.Append (EscapeParam(textDe));
			url.Append ("&es=");
			url.Append (EscapeParam(textEs));
			url.Append ("&cy=");
			url.Append (EscapeParam(textWe));
			url.Append ("&zh=");
			url.Append (EscapeParam(textZh));
			url.Append ("&ja=");
			url.Append (EscapeParam(textJa));
			url.Append ("&ko=");
			url.Append (EscapeParam(textKo));
			url.Append ("&gameID=");
			url.Append (EscapeParam(gameID.Value));
			url.Append ("&picID=");
			url.Append (EscapeParam(playerID));
			// Joins the recipient parameters to the rest; recipCount tells the receiver how many
			// recipientN parameters there are.
			url.Append ("&");
			url.Append (postParams);
			url.Append ("&recipCount=");
			url.Append (ids.Length);
			
			string s = url.ToString ();
			
			// Also copies the full request string into the global FSM string "Global Debug Text",
			// which must exist for FindFsmString to return it.
			FsmVariables.GlobalVariables.FindFsmString("Global Debug Text").Value = s;
			
			Debug.Log(s);
			
			// Any previous request is disposed before the new one replaces it.
			if (wwwObject != null)
				wwwObject.Dispose();
			wwwObject = new WWW(s);
		}

		/// <summary>
		/// Returns an empty string for null or empty input and otherwise percent-encodes it, so "a
		/// b&amp;c" becomes "a%20b%26c".
		/// </summary>
		private static string EscapeParam(string value)
		{
			return string.IsNullOrEmpty(value) ? string.Empty : Uri.EscapeDataString(value);
		}
		

		/// <summary>
		/// The action stays active until the request completes; only a missing request ends it
		/// sooner.
		/// </summary>
		public override void OnUpdate() {
			
				// With no request there is nothing to wait for, so the action finishes without
				// sending either event.
				if (wwwObject == null) { 
				errorString = "WWW Object is Null!";
				Debug.Log(errorString);
				Finish();
				return;
				} 
				
				progress = wwwObject.progress;
				// Only a progress of exactly 1 counts as done; until then each frame just records
				// the progress.
				if(progress.Equals(1)) { 
				
				errorString = wwwObject.error;
				
				// A transport error sends failed and stops here, before the response is read.
				if (!string.IsNullOrEmpty(wwwObject.error)) {
				
				Debug.Log(errorString);
				
				if(failed != null)
				Fsm.Event(failed);
				
				Finish();
				return;
				} 
				
				errorString = wwwObject.error;
				Debug.Log(errorString);
				Debug.Log(wwwObject.text);
				Debug.Log(wwwObject.url);
				
				
				// The server's response text is stored in debugText before the outcome event is
				// sent.
				debugText.Value = wwwObject.text;
				
				if (string.IsNullOrEmpty(errorString)) {
				if(success != null)
				Fsm.Event(success);
				
				} else {
					if(failed != null)
					Fsm.Event(failed);	
				}
				
				Finish();
				
				}
				

		}


	}
}
