/*
 * Removes the local request for a game ID from the request bank and rewrites the whole
 * local-request file through Easy Save. The file holds a count followed by six fields per request,
 * the same layout saveLocalRequest writes, so after a successful write the file matches the list.
 * A write failure sends ifError if it is set, otherwise it logs the exception message.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;

using System;
using System.IO;



namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("Deletes a fake request locally, and saves it.")]
	public class deleteLocalRequest : ArrayListActions
	{
		[ActionSection("Game Info")]
		
		[UIHint(UIHint.Variable)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(requestBank))]
		public FsmOwnerDefault requestBankObject;
		
		[Tooltip("The Game ID.")]
		public FsmString gameID;
		[Tooltip("This event is called if an error occurs.")]
		public FsmEvent ifError;
		
		
		
		[ActionSection("Easy Save Parameters")]
		[RequiredField]
		[Tooltip("The name or absolute path of the file where our data will be stored. If the file doesn't exist, it will be created.")]
		public FsmString filename = (FsmString)"locReqs.tsu";
		[Tooltip("Whether to encrypt the data or not. If set to true, you must set an encryption password.")]
		public FsmBool encrypt = (FsmBool)ES2GlobalSettings.defaultEncrypt;
		[Tooltip("The password to use for encryption if it is enabled.")]
		public FsmString encryptionPassword = (FsmString)ES2GlobalSettings.defaultEncryptionPassword;
		
		
		
		
		public override void Reset()
		{
			requestBankObject = null;
			gameID = null;
			// Reset writes into the existing Fsm objects rather than replacing them, restoring the
			// same defaults the field initializers give.
			filename.Value = "locReqs.tsu";
			encrypt.Value             = ES2GlobalSettings.defaultEncrypt;
			encryptionPassword.Value  = ES2GlobalSettings.defaultEncryptionPassword;
		
		}
		
		
		public override void OnEnter()
		{
			
			
			GameObject rBOb = Fsm.GetOwnerDefaultTarget(requestBankObject);
			requestBank rB = rBOb.GetComponent<requestBank>();
			
			
			
			// Only the first request whose game ID matches is removed.
			int foundIndex = rB.localRequests.FindIndex(r => r.gameID == gameID.Value);
			
			rB.localRequests.RemoveAt(foundIndex);
			
			
			
			
			
			
			try
			{
			ES2Settings settings      = new ES2Settings();
            settings.encrypt = encrypt.Value;
            settings.encryptionPassword = encryptionPassword.Value;

			using(ES2Writer writer = ES2Writer.Create(filename.Value,settings))
			 {
				 int loop =0;
				// The count comes first so a reader knows how many six-field records follow.
				// gameID is not among the fields, since saveLocalRequest takes it from the first
				// comma field of data.
				writer.Write(rB.localRequests.Count);
				 for(;loop<rB.localRequests.Count;loop++)
				 {
					 
					
				  writer.Write(rB.localRequests[loop].requestID);
				  writer.Write(rB.localRequests[loop].creationTime);
				  writer.Write(rB.localRequests[loop].senderID);
				  writer.Write(rB.localRequests[loop].senderName);
				  writer.Write(rB.localRequests[loop].message);
				  writer.Write(rB.localRequests[loop].data);
				 }
				 
               
                writer.Save(false);
            }
			
			
			
			Finish();
				
			}
			catch (Exception ex)
			{
			if(ifError!=null){Fsm.Event (ifError);}
			else{LogError(ex.Message);}
			}
			
			
			
			
			
			
			Finish();
		}
		
		
	}
}
