// Stands in for the maker's backend SDK Suzy.SDK (not served): the client SuzySDK with its endpoint groups,
// result types and exceptions, written from the app's calls. Every call runs on the in-process SuzyBackend
// of the client's base URL and its response passes through the overridable ValidateResponse.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestSharp;
using Suzy.SDK.Backend;
using Suzy.SDK.Exceptions;

namespace Suzy.SDK
{
    public class SuzySDK
    {
        public SuzySDK(string baseUrl)
        {
            BaseUrl = baseUrl;
            Server = new ServerEndpoint(this);
            IncentiveProgram = new IncentiveProgramEndpoint(this);
            ProtocolEngage = new EngageProtocol(this);
            ProtocolChallenge = new ChallengeProtocol(this);
            Legal = new LegalEndpoint(this);
            ProtocolRespond = new RespondProtocol(this);
            Tutorial = new TutorialEndpoint(this);
            TutorialResponse = new TutorialResponseEndpoint(this);
            Asset = new AssetEndpoint(this);
            SpecialTile = new SpecialTileEndpoint(this);
            ProtocolRegister = new RegisterProtocol(this);
            UserProfile = new UserProfileEndpoint(this);
            MemberReferral = new MemberReferralEndpoint(this);
            MemberReferralPoint = new MemberReferralPointEndpoint(this);
            ProtocolRedeem = new RedeemProtocol(this);
            ProtocolAuthorize = new AuthorizeProtocol(this);
            OAuth = new OAuthEndpoint(this);
        }

        public string BaseUrl { get; }
        public string CustomUserAgent { get; set; }
        public HeaderCollection CustomHeaders { get; } = new HeaderCollection();
        public string ApplicationKey { get; set; } = string.Empty;
        public string ApplicationSecret { get; set; } = string.Empty;

        public ServerEndpoint Server { get; }
        public IncentiveProgramEndpoint IncentiveProgram { get; }
        public EngageProtocol ProtocolEngage { get; }
        public ChallengeProtocol ProtocolChallenge { get; }
        public LegalEndpoint Legal { get; }
        public RespondProtocol ProtocolRespond { get; }
        public TutorialEndpoint Tutorial { get; }
        public TutorialResponseEndpoint TutorialResponse { get; }
        public AssetEndpoint Asset { get; }
        public SpecialTileEndpoint SpecialTile { get; }
        public RegisterProtocol ProtocolRegister { get; }
        public UserProfileEndpoint UserProfile { get; }
        public MemberReferralEndpoint MemberReferral { get; }
        public MemberReferralPointEndpoint MemberReferralPoint { get; }
        public RedeemProtocol ProtocolRedeem { get; }
        public AuthorizeProtocol ProtocolAuthorize { get; }
        public OAuthEndpoint OAuth { get; }

        protected virtual void ValidateResponse(IRestResponse response)
        {
            if ((int)response.StatusCode < 200 || (int)response.StatusCode > 299)
                throw new EndpointException(response.StatusCode, response.StatusDescription);
            if (response.ErrorException != null)
                throw new ApplicationException("Error retrieving response.", response.ErrorException);
        }

        // Runs the operation on the backend of this client's URL, as the caller the key/secret name, and hands the
        // JSON response through ValidateResponse before it is read as T.
        internal Task<T> SendAsync<T>(Func<SuzyBackend, Caller, object> operation, bool versionCheck = true)
        {
            var backend = SuzyBackend.For(BaseUrl);
            if (backend.Unreachable)
                throw new EndpointTimeoutException();
            var (status, body) = backend.Handle(new Caller(ApplicationKey, ApplicationSecret, CustomHeaders), operation, versionCheck);
            var content = JsonConvert.SerializeObject(body, new PlainDecimalConverter());
            var response = new RestResponse
            {
                StatusCode = status,
                StatusDescription = new System.Net.Http.HttpResponseMessage(status).ReasonPhrase,
                Content = content,
                ResponseStatus = ResponseStatus.Completed
            };
            ValidateResponse(response);
            return Task.FromResult(JsonConvert.DeserializeObject<T>(content));
        }
    }

    // Writes a decimal with the digits it holds (500, not 500.0), as the backend's JSON carries numbers.
    class PlainDecimalConverter : JsonConverter<decimal>
    {
        public override bool CanRead => false;
        public override decimal ReadJson(JsonReader reader, Type objectType, decimal existingValue, bool hasExistingValue, JsonSerializer serializer) =>
            throw new NotSupportedException();
        public override void WriteJson(JsonWriter writer, decimal value, JsonSerializer serializer) =>
            writer.WriteRawValue(value.ToString(CultureInfo.InvariantCulture));
    }

    // The custom headers sent with each call: added as pairs, removed by name.
    public class HeaderCollection : List<KeyValuePair<string, string>>
    {
        public void Remove(string name) => RemoveAll(x => string.Equals(x.Key, name, StringComparison.OrdinalIgnoreCase));
    }

    public class ActionResult
    {
        public ActionResult() { }
        public ActionResult(bool success, string message = null) { this.success = success; this.message = message; }

        public object advice { get; set; }
        public bool success { get; set; }
        public string message { get; set; }
        public string message_token { get; set; }
        public int? error_code { get; set; }
        public Dictionary<string, string> errors { get; set; }

        public bool IsSuccessResult() => success;
        public string GetMessage(string fallback) => string.IsNullOrWhiteSpace(message) ? fallback : message;
    }

    public class ItemResult<T> : ActionResult
    {
        public ItemResult() { }
        public ItemResult(T item, string message) { this.item = item; this.message = message; success = true; }
        public T item { get; set; }
    }

    public class ItemResult<T, M> : ItemResult<T>
    {
        public M meta { get; set; }
    }

    public class ItemResult<T, M, D> : ItemResult<T, M>
    {
        public D detail { get; set; }
    }

    public class ListResult<T> : ActionResult
    {
        public List<T> items { get; set; }
        public Paging paging { get; set; }
        public Stepping stepping { get; set; }
    }

    public class ListResult<T, M> : ListResult<T>
    {
        public M meta { get; set; }
    }

    public class ListResult<T, M, D> : ListResult<T, M>
    {
        public D detail { get; set; }
    }

    public class Paging
    {
        public int total_items { get; set; }
        public int total_pages { get; set; }
        public int page_size { get; set; }
        public int current_page { get; set; }
    }

    public class Stepping
    {
        public bool more { get; set; }
        public int skip { get; set; }
        public int current { get; set; }
        public int total { get; set; }
    }
}

namespace Suzy.SDK.Exceptions
{
    public class EndpointException : Exception
    {
        public EndpointException(HttpStatusCode statusCode, string message) : base(message) { StatusCode = statusCode; }
        public HttpStatusCode StatusCode { get; }
    }

    public class EndpointTimeoutException : EndpointException
    {
        public EndpointTimeoutException() : base(HttpStatusCode.RequestTimeout, "The request timed out.") { }
    }
}

namespace Suzy.SDK.Http
{
    public static class EndpointExceptionExtensions
    {
        public static bool IsForbidden(this Exception e) => StatusOf(e) == HttpStatusCode.Forbidden;
        public static bool IsUnauthorized(this Exception e) => StatusOf(e) == HttpStatusCode.Unauthorized;

        static HttpStatusCode? StatusOf(Exception e)
        {
            while (e is AggregateException && e.InnerException != null) e = e.InnerException;
            return (e as EndpointException)?.StatusCode;
        }
    }
}

// Namespaces the app imports without using a member of them.
namespace Suzy.SDK.Network { internal static class NamespaceMarker { } }
namespace Suzy.SDK.Models.Components { internal static class NamespaceMarker { } }
namespace Suzy.SDK.Models.Requests.Components { internal static class NamespaceMarker { } }
namespace Suzy.Sdk.Dependency { internal static class NamespaceMarker { } }

namespace Suzy.SDK.Public
{
    // The SDK's UI bridge: alerts the SDK raises go to whoever shows them (the host subscribes).
    public static class API
    {
        public static class Dialogs
        {
            public static event Action<string, string> AlertShown;
            public static void Alert(string message, string title) => AlertShown?.Invoke(message, title);
        }
    }
}
