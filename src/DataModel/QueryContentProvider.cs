namespace DORRENO.CALTANOR.AlroTia.DataModel
{
    using System;
    using System.Collections.Generic;
    using System.Net;

    using Newtonsoft.Json;

    using IO = System.IO;

    /// <summary>
    ///     Provides content for the toolbox from a web service URL returning json records.
    /// </summary>
    internal class QueryContentProvider : IContentProvider
    {
        /// <summary>
        ///     A URL returning one or more records of QUAMERA Toolbox data to query the content from.
        /// </summary>
        private readonly string _baseUrl;

        /// <summary>
        ///     Gets a user friendly string representation of the provider.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (!string.IsNullOrEmpty(_baseUrl))
                {
                    // Shows only the host and the last path segment, for example
                    // "host/.../content.json", keeping long URLs short.
                    return new Uri(_baseUrl).Host + "/.../" + IO.Path.GetFileName(_baseUrl);
                }

                return "<Unspecified Url>";
            }
        }

        /// <summary>
        ///     Initializes the QueryContentProvider class.
        /// </summary>
        public QueryContentProvider(string baseUrl)
        {
            _baseUrl = baseUrl;
        }

        #region IContentProvider Members

        /// <summary>
        ///     Gets all available content from the provider.
        /// </summary>
        /// <returns>A collection of ContentPiece.</returns>
        public IEnumerable<ContentPiece> GetContent()
        {
            using (var webClient = new WebClient())
            {
                // A web call is made every time; nothing is cached here, and a network failure
                // propagates as a WebException.
                var obj = JsonConvert.DeserializeObject<List<ContentPiece>>(webClient.DownloadString(_baseUrl));
                obj.ForEach(x =>
                {
                    x.Provider = this;
                    var cachedVersion = CacheManager.GetCachedVersion(x);
                    // Out of date only when a cached copy exists and is older; content never
                    // downloaded is not flagged.
                    x.IsOutOfDate = cachedVersion != null && cachedVersion < x.ContentPieceVersion;
                    // Record the server version before overwriting ContentPieceVersion below,
                    // otherwise the newer number is lost.
                    x.LatestVersion = x.ContentPieceVersion;
                    if (x.IsOutOfDate)
                    {
                        // An out of date piece shows the version actually on disk, while
                        // LatestVersion keeps the version on offer.
                        x.ContentPieceVersion = cachedVersion;
                    }
                });

                return obj;
            }
        }

        /// <summary>
        ///     Gets a single piece of content from the provider.
        /// </summary>
        /// <param name="id">The id of the content to return.</param>
        /// <returns>A single ContentPiece with its full content populated.</returns>
        public ContentPiece GetContent(int id)
        {
            using (var webClient = new WebClient())
            {
                // The id is appended as a query string; a base URL already holding a query would
                // get a second "?".
                var content = JsonConvert.DeserializeObject<ContentPiece>(webClient.DownloadString(_baseUrl + "?id=" + id));
                content.Provider = this;
                var cachedVersion = CacheManager.GetCachedVersion(content);
                // Unlike the list call, LatestVersion is not set and ContentPieceVersion keeps the
                // server value here.
                content.IsOutOfDate = cachedVersion != null && cachedVersion < content.ContentPieceVersion;
                return content;
            }
        }

        /// <summary>
        ///     Saving is not supported by this provider.
        /// </summary>
        /// <param name="content">The content to save.</param>
        public void SaveContent(IEnumerable<ContentPiece> content)
        {
            throw new NotSupportedException("The query content provider does not support saving content.");
        }

        /// <summary>
        ///     Syncs the given content collection from the content provider. DO NOT CALL THIS, UI thread use only.
        /// </summary>
        /// <param name="content">The content to sync.</param>
        public void SyncContent(IEnumerable<ContentPiece> content)
        {
            foreach (var cp in content)
            {
                // Downloads are started without awaiting, so this returns before any piece has
                // finished syncing.
                CacheManager.DownloadToCacheAsync(cp);
            }
        }

        /// <summary>
        ///     Syncs the given content from the content provider. DO NOT CALL THIS, UI thread use only.
        /// </summary>
        /// <param name="content">The content to sync.</param>
        public void SyncContent(ContentPiece content)
        {
            SyncContent(new List<ContentPiece> { content });
        }

        #endregion
    }
}
