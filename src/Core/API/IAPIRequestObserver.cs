namespace Belsavel.Core.API
{
    /// <summary>
    /// Defines methods that are called after API requests are completed.
    /// </summary>
    public interface IAPIRequestObserver
    {
        /// <summary>
        /// Both callbacks receive the request along with its response, so one observer can serve
        /// several requests.
        /// </summary>
        void OnAPIRequestSuccess(IAPIRequest request, ResponseMessage response);
        void OnAPIRequestError(IAPIRequest request, ResponseMessage response);
    }
}
