namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Empties the friend bank. FillFriendBank only appends, so entries from an earlier fetch stay
    /// until this runs.
    /// </summary>
    [ActionCategory("Tordevik")]
    [Tooltip("Clears the friends from the friend bank.")]
    public class FriendClear : FsmStateAction
    {
        // The friend bank. 
        [ActionSection("Friend Bank")]
        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The obect containing the move bank.")]
        [RequiredField]
        [CheckForComponent(typeof(friendBank))]
        public FsmOwnerDefault friendBankObject;


        // Reset our variables.
        public override void Reset()
        {
            friendBankObject = null;
        }


        // Code that runs on entering the state.
        public override void OnEnter()
        {
            // Get the friend bank.
            UnityEngine.GameObject fBO = Fsm.GetOwnerDefaultTarget(friendBankObject);
            // Afterwards CountFriends reports count 0 and max -1.
            friendBank fB = fBO.GetComponent<friendBank>();

            // Clear the list.
            fB.friends.Clear();

            // Finish
            Finish();
        }
    }
}
