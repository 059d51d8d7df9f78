namespace ZENVINIA
{
    /// <summary>
    /// Facebook actions of the ZENVINIA client.
    /// </summary>
    public class FBHandler
    {
        /// <summary>
        /// Invites a friend (or, without an id, any friends) to a battle. Facebook invites are not available: only logged.
        /// </summary>
        public void InviteOnFacebook(string opponentId = null)
        {
            MyDebug.Log("ZENVINIA: Facebook invites are not available" + (opponentId == null ? string.Empty : " (invite of " + opponentId + ")"));
        }
    }
}
