// Stand-in for the Facebook SDK (Facebook.Unity): delegates, result types and the access token.
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IGraphResult : IResult
    {
        IList<object> ResultList { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    public class ResultBase : IResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }

        /// <summary>
        /// RawResult is JSON rebuilt from the result object rather than the response text, and no
        /// constructor here sets Cancelled, so it stays false, while the SDK reports true when the
        /// player closes a dialog.
        /// </summary>
        public ResultBase(object result, string error)
        {
            Error = error;
            if (result != null)
            {
                RawResult = Json.Serialize(result);
                ResultDictionary = result as IDictionary<string, object>;
            }
        }
    }

    public class GraphResult : ResultBase, IGraphResult
    {
        public IList<object> ResultList { get; set; }
        public GraphResult(object result, string error) : base(result, error) { ResultList = result as IList<object>; }
    }

    public class LoginResult : ResultBase, ILoginResult
    {
        public AccessToken AccessToken { get; set; }
        public LoginResult(object result, string error, AccessToken token) : base(result, error) { AccessToken = token; }
    }

    public class ShareResult : ResultBase, IShareResult
    {
        public string PostId { get; set; }
        public ShareResult(object result, string error, string postId) : base(result, error) { PostId = postId; }
    }

    public class AppRequestResult : ResultBase, IAppRequestResult
    {
        public string RequestID { get; set; }
        public IEnumerable<string> To { get; set; }
        public AppRequestResult(object result, string error, string requestId, IEnumerable<string> to) : base(result, error)
        {
            RequestID = requestId;
            To = to;
        }
    }

    /// <summary>
    /// Carries no ExpirationTime, which the SDK's AccessToken has, so a token here never expires.
    /// </summary>
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }

        public AccessToken(string tokenString, string userId, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            Permissions = permissions;
        }
    }
}
