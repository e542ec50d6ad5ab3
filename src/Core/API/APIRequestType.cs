/*
 * Names two request mechanisms, HttpWebRequest and UnityWWW, as a selectable type.
 */
namespace Belsavel.Core.API
{
    public enum APIRequestType
    {
        HttpWebRequest,
        UnityWWW,
    }
}
