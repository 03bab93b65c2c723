/*
 * Declares an internal class whose only member is an empty constructor.
 */
namespace G3Engine
{
    class NetworkJob
    {
        #region Constructors
        public NetworkJob()
        {
        }

        #endregion
    }
}
