namespace TELTATRA.BusinessCore.MessageData
{
    public static class GenericResultExtensions
    {
        /// <summary>
        /// The inner result of a call that returns a result; the outer failure when the call itself failed.
        /// </summary>
        public static GenericResult<T> Unwrap<T>(this GenericResult<GenericResult<T>> result) =>
            result.Succeeded ? result.Result : new GenericResult<T>(result);
    }
}
