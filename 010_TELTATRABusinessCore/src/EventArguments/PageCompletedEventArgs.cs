/*
 * Event data raised when one page of results is done, pairing the page number with its
 * GenericResult. Both values are read-only.
 */
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.EventArguments
{
    public class PageCompletedEventArgs : System.EventArgs
    {
        #region Properties

        public int Page { get; }

        public GenericResult Result { get; }

        #endregion

        #region CtorInitialisers

        public PageCompletedEventArgs(int page, GenericResult result)
        {
            Page = page;
            Result = result;
        }

        #endregion

    }
}
