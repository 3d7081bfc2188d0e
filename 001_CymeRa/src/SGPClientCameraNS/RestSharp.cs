/*
 * Gives the camera client the request, client and response types it calls. Execute returns a new
 * response whose Content is empty, and the constructors, AddHeader and AddBody store nothing, so
 * Resource and RequestFormat are the only request state kept.
 */
namespace SGPClientCameraNS
{
    class RestSharp
    {
        internal class IRestClient
        {
            /// <summary>
            /// Ignores the request and returns a fresh response, so callers that search Content get
            /// empty-string results.
            /// </summary>
            internal IRestResponse Execute(RestRequest requ)
            {
                return new IRestResponse();
            }
        }
    }

    class RestClient : RestSharp.IRestClient
    {
        internal RestClient(string uribase)
        {
        }
        internal RestClient()
        {
        }
    }

    class DataFormat
    {
        internal static string Json = "";
    }

    class IRestResponse
    {
        internal string Content= "";
    }

    internal class Method
    {
        internal static string POST = "";
        internal static string GET = "";
    }

    class RestRequest
    {
        internal string Resource="";
        internal string RequestFormat="";
        internal RestRequest(string uribase)
        {
        }

        internal void AddHeader(string accpt, string appp)
        {
        }

        internal void AddBody(SgImage sgimage)
        {
        }

    }

}
