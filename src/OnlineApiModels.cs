/*
 * Data shapes for the JSON API. Property names are written exactly as the JSON field names,
 * because JavaScriptSerializer matches them by name. Request types carry the session token and,
 * for the requests endpoint, an action. Every response derives from OnlineApiResponse, so the
 * client can build failures of any response type.
 */
using System.Collections.Generic;

namespace DorraBex
{
    /// <summary>
    /// success and message may be set by the client itself on network or parse failure, not only by
    /// the server.
    /// </summary>
    internal class OnlineApiResponse
    {
        public bool success { get; set; }
        public string message { get; set; }
    }

    internal sealed class OnlineLoginRequest
    {
        public string username { get; set; }
        public string password { get; set; }
    }

    internal sealed class OnlineLoginResponse : OnlineApiResponse
    {
        public string token { get; set; }
        public int host_id { get; set; }
        public string host_name { get; set; }
        public string host_slug { get; set; }
        public string request_url { get; set; }
    }

    internal sealed class OnlineLogoutRequest
    {
        public string token { get; set; }
    }

    internal sealed class OnlineImportRequest
    {
        public string token { get; set; }
        public List<OnlineSongSyncItem> songs { get; set; }
    }

    internal sealed class OnlineImportResponse : OnlineApiResponse
    {
        public int imported { get; set; }
        public int updated { get; set; }
        public int skipped { get; set; }
    }

    internal sealed class OnlineRequestListRequest
    {
        public string token { get; set; }
        /// <summary>
        /// The client sets this to "list".
        /// </summary>
        public string action { get; set; }
    }

    internal sealed class OnlineRequestActionRequest
    {
        public string token { get; set; }
        /// <summary>
        /// The client sets this to "complete" or "remove".
        /// </summary>
        public string action { get; set; }
        public long request_id { get; set; }
    }

    internal sealed class OnlineRequestsResponse : OnlineApiResponse
    {
        /// <summary>
        /// Left null when the reply omits the field, so readers must check before iterating.
        /// </summary>
        public List<OnlineSongRequest> requests { get; set; }
    }

    internal sealed class OnlineSongRequest
    {
        public long id { get; set; }
        public string singer_name { get; set; }
        public string artist { get; set; }
        public string song { get; set; }
        public string location { get; set; }
        /// <summary>
        /// Kept as the server's text; it is not parsed into a date.
        /// </summary>
        public string requested_at { get; set; }
    }

    /// <summary>
    /// One entry in the list sent by ImportSongsAsync.
    /// </summary>
    internal sealed class OnlineSongSyncItem
    {
        public string discid { get; set; }
        public string artist { get; set; }
        public string song { get; set; }
        public string location { get; set; }
    }
}
