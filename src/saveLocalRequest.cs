/*
 * Creates a local request from the player's ID, name and game data, adds it to the bank's local
 * requests, and rewrites the whole local-request file through Easy Save. The file layout is a
 * count followed by six fields per request, the same one deleteLocalRequest writes after a
 * removal, so both actions keep the file equal to the list. A write failure sends ifError if it is
 * set, otherwise it logs the exception message; the new request stays in the list either way.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;

using System;
using System.IO;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("Creates and save a fake request locally.")]
	public class saveLocalRequest : ArrayListActions
	{
		[ActionSection("Game Info")]
		
		[UIHint(UIHint.Variable)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(requestBank))]
		public FsmOwnerDefault requestBankObject;
		
		[Tooltip("The players ID.")]
		public FsmString myID;
		[Tooltip("The players Name.")]
		public FsmString myName;
		[Tooltip("The game data.")]
		public FsmString gameData;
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
			myID = null;
			myName = null;
			gameData = null;
			filename.Value = "locReqs.tsu";
			encrypt.Value             = ES2GlobalSettings.defaultEncrypt;
			encryptionPassword.Value  = ES2GlobalSettings.defaultEncryptionPassword;
		
		}
		
		
		public override void OnEnter()
		{
			
			int loop = 0;
			GameObject rBOb = Fsm.GetOwnerDefaultTarget(requestBankObject);
			requestBank rB = rBOb.GetComponent<requestBank>();
			
			
			
			// The UTC stamp uses the yyyyMMddHHmmss layout that getGameAge parses back into a
			// date.
			string creationTime = DateTime.UtcNow.ToString("yyyyMMddHHmmss");
			// The number is the first one no local game uses, zero-padded to three digits: with
			// Fake000 to Fake003 kept the new ID is "Fake004". The "Fake" prefix is what
			// detectLocalGame tests.
			int free = 0;
			while (rB.localRequests.Exists(r => r.requestID == "Fake" + free.ToString("000"))) free++;
			string requestID = "Fake" + free.ToString("000");
			// The message field is fixed text; only the sender fields and the data come from the
			// inputs.
			requestBank.request tempRequest = new requestBank.request(requestID,creationTime,myID.Value, myName.Value,"This is not real!", gameData.Value);
			// The game ID is the data's first field, as GetFacebookAppRequests reads it.
			tempRequest.gameID = gameData.Value.Split(',')[0];
			
			// The request is added to the list before the write, so the saved count already
			// includes it.
			rB.localRequests.Add(tempRequest);
			
			
			try
			{
			ES2Settings settings      = new ES2Settings();
            settings.encrypt = encrypt.Value;
            settings.encryptionPassword = encryptionPassword.Value;

			using(ES2Writer writer = ES2Writer.Create(filename.Value,settings))
			 {
				 loop = 0;
				// Every local request is written again, not just the new one, so earlier entries
				// survive the overwrite.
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
