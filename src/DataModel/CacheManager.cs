namespace DORRENO.CALTANOR.AlroTia.DataModel
{
    using System;
    using System.IO;
    using System.Net;
    using System.Threading.Tasks;

    /// <summary>
    ///     Keeps downloaded content in the local cache, one folder per piece under Utility.DllCache, with
    /// the downloaded version recorded beside the file.
    /// </summary>
    internal static class CacheManager
    {
        /// <summary>
        ///     Gets the version last downloaded into the piece's cache folder, or null when nothing is cached
        /// there or the piece is used in place.
        /// </summary>
        /// <param name="content">The content piece to look up.</param>
        /// <returns>The cached version, or null.</returns>
        public static Version GetCachedVersion(ContentPiece content)
        {
            // GetLocalCacheLocation hands back the Url itself for content that is used in place.
            var cachePath = content.GetLocalCacheLocation();
            var versionPath = GetVersionPath(cachePath);
            if (cachePath == content.Url || !File.Exists(cachePath) || !File.Exists(versionPath))
            {
                return null;
            }

            return Version.TryParse(File.ReadAllText(versionPath), out var version) ? version : null;
        }

        /// <summary>
        ///     Downloads the piece's Url into its cache location and records the downloaded version. A Url
        /// that is used in place is left alone.
        /// </summary>
        /// <param name="content">The content piece to download.</param>
        public static void DownloadToCache(ContentPiece content)
        {
            var cachePath = content.GetLocalCacheLocation();
            if (cachePath == content.Url)
            {
                return;
            }

            using (var webClient = new WebClient())
            {
                // The whole file is fetched before anything is written, so a failed download leaves
                // the cache as it was.
                var data = webClient.DownloadData(content.Url);
                Directory.CreateDirectory(Path.GetDirectoryName(cachePath));
                File.WriteAllBytes(cachePath, data);
                File.WriteAllText(GetVersionPath(cachePath), (content.LatestVersion ?? content.ContentPieceVersion)?.ToString() ?? string.Empty);
            }
        }

        /// <summary>
        ///     Downloads the piece off the UI thread, flagging it as syncing meanwhile. Once downloaded the
        /// piece shows its latest version and is no longer out of date.
        /// </summary>
        /// <param name="content">The content piece to sync.</param>
        public static async Task DownloadToCacheAsync(ContentPiece content)
        {
            content.IsSyncing = true;
            try
            {
                await Task.Run(() => DownloadToCache(content));
                content.ContentPieceVersion = content.LatestVersion;
                content.IsOutOfDate = false;
            }
            finally
            {
                content.IsSyncing = false;
            }
        }

        /// <summary>
        ///     Gets the file that records the version of a cached file.
        /// </summary>
        private static string GetVersionPath(string cachePath)
        {
            return cachePath + ".version";
        }
    }
}
