/*
 * Class holding three private integer fields that start at zero, and a constructor that does
 * nothing.
 */
namespace Services
{
    public class NothingService
    {
        private int l = 0;
        private int m = 0;
        private int n = 0;

        #region Constructors

        public NothingService()
        {
        }

        #endregion
    }
}
