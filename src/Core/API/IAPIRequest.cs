using Belsavel.Core.Protobuf;

namespace Belsavel.Core.API
{
    /// <summary>
    /// An API request sent through StormAPI, handed back to its observer with the answer.
    /// </summary>
    public interface IAPIRequest
    {
        /// <summary>
        /// The request's message as it was sent.
        /// </summary>
        SelfDescribingProtobufMessage RequestMessage { get; }
    }
}
