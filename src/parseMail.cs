/*
 * Turns an e-mail address into a display name: the part before the last "@", with periods turned
 * to spaces and title-cased in the en-US culture, so "ab.cd@host" becomes "Ab Cd".
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System;
using System.Globalization;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Tordevik")]
    [Tooltip("Turns an e-mail into something more readable.")]
    public class parseMail : FsmStateAction
    {
        [UIHint(UIHint.Variable)]
        [Tooltip("The string to reformat.")]
        public FsmString eMail;
        public FsmString playerName;

        public override void Reset()
        {
            playerName = null;
        }

        public override void OnEnter()
        {
            string textHolder = eMail.Value;
            // LastIndexOf keeps everything before the final "@"; with no "@", the whole text is
            // used.
            int atIndex = textHolder.LastIndexOf("@");
            if (atIndex >= 0)
                textHolder = textHolder.Substring(0, atIndex);
            textHolder = textHolder.Replace('.', ' '); // turns periods to spaces
            try
            {
                // ToTitleCase leaves all-capital words as they are. If the culture cannot be
                // created, the name is kept uncapitalised and only a log line is written.
                TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                textHolder = myTI.ToTitleCase(textHolder);
            }
            catch
            {
                Debug.Log("String not capitalised");
            }
            playerName.Value = textHolder;
            Finish();
        }
    }
}
