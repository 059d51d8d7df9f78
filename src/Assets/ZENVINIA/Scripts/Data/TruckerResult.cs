namespace ZENVINIA
{
    /// <summary>
    /// Result shown by the result window when categories are used: tells a single-player result from a battle round.
    /// </summary>
    public class TruckerResult : Result
    {
        public enum ResultType
        {
            SinglePlayer, Battle
        }

        public ResultType type;
    }
}
