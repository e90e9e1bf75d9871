/*
 * Replaces the base SDK's response check with one that sorts HTTP responses by status code. For
 * failing statuses it reads an error code from a JSON body and turns known codes into
 * account-specific messages. A transport exception on the response is then raised on its own.
 */
using Newtonsoft.Json;
using RestSharp;
using Suzy.SDK;
using Suzy.SDK.Exceptions;
using System;
using System.Net;

namespace Obvetix.Native.Data
{

    public class ObvetixSDKMobile : SuzySDK
    {
        public ObvetixSDKMobile(string baseUrl) : base(baseUrl)
        {

        }


        /// <summary>
        /// Success statuses fall through with no body parsing but still reach the transport-error
        /// check at the end.
        /// </summary>
        protected override void ValidateResponse(IRestResponse response)
        {
            bool manualThrow = false;
            switch (response.StatusCode)
            {
                case HttpStatusCode.OK:
                case HttpStatusCode.Created:
                case HttpStatusCode.NoContent:
                case HttpStatusCode.NotModified:
                case HttpStatusCode.Accepted:
                case HttpStatusCode.Continue:
                    break;
                default:
                    // The body is parsed only if it starts with a brace, so a body with leading
                    // whitespace or a plain-text body goes straight to the generic exception.
                    if (!string.IsNullOrWhiteSpace(response.Content) && response.Content.StartsWith("{"))
                    {
                        ActionResult r = Newtonsoft.Json.JsonConvert.DeserializeObject<ActionResult>(response.Content);
                        if (r != null)
                        {
                            if (r.error_code != 0)
                            {
                                // A code of zero or one not listed here falls through to the
                                // generic exception built from the status description.
                                switch (r.error_code)
                                {
                                    case 201:
                                    case 202:
                                    case 203:
                                        throw new Suzy.SDK.Exceptions.EndpointException(response.StatusCode, "Obvetix is open to U.S. residents only.");
                                    case 7001:
                                        throw new Suzy.SDK.Exceptions.EndpointException(response.StatusCode, "Your account has been disabled. Please contact support.");
                                    case 5002:
                                    case 7002:
                                        throw new Suzy.SDK.Exceptions.EndpointException(response.StatusCode, "Your account has been suspended. Please contact support.");
                                    // For example, a 403 response whose body carries error_code
                                    // 7003 raises no status exception here. If the response has no
                                    // ErrorException, the method returns normally.
                                    case 7003:
                                        manualThrow = true;
                                        break;
                                }
                            }
                        }
                    }
                    if (!manualThrow)
                        throw new EndpointException(response.StatusCode, response.StatusDescription);
                    break;


            }
            // This check runs even after a success status or the 7003 case.
            if (response.ErrorException != null)
            {
                throw new ApplicationException("Error retrieving response.  Check inner details for more info.", response.ErrorException);
            }
        }
    }
}
