using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace SatelliteTLEs
{
    /// <summary>
    /// Space-Track.org queries: log in with the account (the session cookie is kept), then GET the
    /// query. The host is the SpaceTrackURL setting in SatelliteTLEFiles.ConfigFile; queries
    /// written for the public host are sent to that one instead.
    /// </summary>
    internal static class SpaceTrack
    {
        internal const string DefaultURL = "https://www.space-track.org";

        /// <summary>Returns the reply (for a 3le query: name, line 1, line 2 per satellite) with CR LF line ends.</summary>
        internal static string GetSpaceTrack(string query, string userName, string password)
        {
            string host = SatelliteTLEFiles.ReadSetting("SpaceTrackURL", DefaultURL).TrimEnd('/');
            if (query.StartsWith(DefaultURL, StringComparison.OrdinalIgnoreCase)) query = host + query.Substring(DefaultURL.Length);

            using (HttpClientHandler handler = new HttpClientHandler { CookieContainer = new CookieContainer() })
            using (HttpClient client = new HttpClient(handler))
            {
                FormUrlEncodedContent login = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("identity", userName),
                    new KeyValuePair<string, string>("password", password),
                });
                client.PostAsync(host + "/ajaxauth/login", login).GetAwaiter().GetResult().EnsureSuccessStatusCode();
                HttpResponseMessage reply = client.GetAsync(query).GetAwaiter().GetResult();
                reply.EnsureSuccessStatusCode();
                string text = reply.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                return text.Replace("\r\n", "\n").Replace("\n", "\r\n").TrimEnd();
            }
        }
    }
}
