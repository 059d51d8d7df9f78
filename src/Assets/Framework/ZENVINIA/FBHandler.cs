namespace ZENVINIA
{
    /// <summary>
    /// Facebook actions of the ZENVINIA client.
    /// </summary>
    public class FBHandler
    {
        /// <summary>
        /// Invites a friend (or, without an id, any friends) to a battle, through the game's Facebook invites.
        /// </summary>
        public void InviteOnFacebook(string opponentId = null)
        {
            PluginManager.FacebookInvite();
        }
    }
}
