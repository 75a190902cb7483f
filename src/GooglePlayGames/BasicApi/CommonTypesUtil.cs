using GooglePlayGames.Native;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// A collection of convenient utilities around the commong types defined in this
    /// directory.
    /// </summary>
    public class CommonTypesUtil
    {
        public static bool StatusIsSuccess (ResponseStatus status)
        {
            // Only values above zero count as success. Zero and negatives are failures.
            return status > 0;
        }
    }
}
