/*
 * Declares an internal class whose only member is an empty constructor.
 */
namespace G3Engine
{
    class AutoConfigureJob
    {
        #region Constructor
        public AutoConfigureJob()
        {

        }
        #endregion
    }
}
