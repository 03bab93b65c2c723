/*
 * Declares an internal class whose only member is an empty constructor.
 */
namespace G3Engine
{
    class UpgradeJob
    {
        #region Constructors
        public UpgradeJob()
        {

        }
        #endregion
    }
}
