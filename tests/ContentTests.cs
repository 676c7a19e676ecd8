/*
 * Exercises the content providers and the cache against a local HTTP server that serves two builds
 * of one file and a json list of two records. Each test gets its own temp folder and server.
 * Dispose closes the server, deletes the folder and clears the macro's cache folder under
 * Utility.DllCache. Every test caches under the same MacroId folder, so the assembly turns off
 * test parallelisation. LoadOutOfDateMacro seeds the cache with an older build before listing, so
 * a provider sees a cached 1.0 against an offered 2.0.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using DORRENO.CALTANOR.AlroTia.DataModel;
using Newtonsoft.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DORRENO.CALTANOR.AlroTia.Tests
{
    public class ContentTests : IDisposable
    {
        /// <summary>
        /// Both ids appear as records in the served list; MacroId also names the cache folder that
        /// Dispose clears.
        /// </summary>
        private const int MacroId = 913001;
        private const int VideoId = 913002;
        private readonly TestServer _server = new TestServer();
        /// <summary>
        /// A unique temp folder per test instance keeps file tests from seeing each other's files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public ContentTests()
        {
            Directory.CreateDirectory(_folder);
            // Two bodies under different paths let a test cache the old build first and then sync
            // to the new one. The version each stands for comes from ContentPieceVersion, not from
            // the body text.
            _server.Bodies["old/tool.dll"] = "old build";
            _server.Bodies["tool.dll"] = "new build";
            // The list offers the macro at 2.0, pointing at the new build, and a second record
            // whose Url is not on this server.
            _server.Bodies["content"] = JsonConvert.SerializeObject(new object[]
            {
                new { Id = MacroId, ContentType = 721, Name = "Tool", Url = _server.BaseUrl + "tool.dll", ContentPieceVersion = "2.0" },
                new { Id = VideoId, ContentType = 727, Name = "Clip", Url = "https://video.invalid/clip", ContentPieceVersion = "1.0" },
            });
        }

        public void Dispose()
        {
            _server.Dispose();
            Directory.Delete(_folder, true);
            // Removes the cached build and its .version file, so the next test starts with nothing
            // cached for MacroId.
            TestServer.DeleteCache(MacroId);
        }

        /// <summary>
        /// Puts version 1.0 of the macro into the cache, then lists the endpoint offering 2.0.
        /// </summary>
        private ContentPiece LoadOutOfDateMacro(IContentProvider provider)
        {
            // LatestVersion is null here, so DownloadToCache records ContentPieceVersion, 1.0,
            // beside the old build.
            CacheManager.DownloadToCache(new ContentPiece
            {
                Id = MacroId, ContentType = Enums.ContentTypes.Macro, Url = _server.BaseUrl + "old/tool.dll", ContentPieceVersion = new Version(1, 0)
            });
            // The provider compares that cached 1.0 with the listed 2.0. Single fails the test if
            // the id is missing or listed twice.
            return provider.GetContent().Single(x => x.Id == MacroId);
        }

        private static void WaitWhileSyncing(ContentPiece piece)
        {
            // SyncContent returns before the download ends, so this polls at most 100 times 50 ms,
            // five seconds in all.
            for (var i = 0; i < 100 && piece.IsSyncing; i++) Thread.Sleep(50);
        }

        [Fact]
        public void JsonFileLoadsStringFormsAndSavesThemBack()
        {
            var path = Path.Combine(_folder, "content.json");
            // Values arrive in their string forms: comma-separated keywords and ids, "yes" for a
            // flag, and a dotted version. The second record leaves them all out.
            File.WriteAllText(path, @"[
                { ""Id"": 1, ""Name"": ""One"", ""Keywords"": ""a, b"", ""HasReadMe"": ""yes"", ""RevitElementIds"": ""1,2"", ""ContentPieceVersion"": ""1.2.0"" },
                { ""Id"": 2, ""Name"": ""Two"" } ]");
            var provider = new JsonContentProvider(path);

            var first = provider.GetContent().First();
            Assert.Equal(new[] { "a", "b" }, first.Keywords);
            Assert.True(first.HasReadMe);
            Assert.Equal(new[] { 1, 2 }, first.RevitElementIds);
            Assert.Equal(new Version(1, 2, 0), first.ContentPieceVersion);
            Assert.Same(provider, first.Provider);

            // The "saved" folder does not exist yet, so SaveContent has to create it. Reading the
            // copy back checks that each string form survives the round trip.
            var copy = new JsonContentProvider(Path.Combine(_folder, "saved", "content.json"));
            copy.SaveContent(provider.GetContent());
            var saved = copy.GetContent().ToList();
            Assert.Equal(new[] { "One", "Two" }, saved.Select(x => x.Name));
            Assert.Equal(new[] { "a", "b" }, saved[0].Keywords);
            Assert.True(saved[0].HasReadMe);
            Assert.Equal(new[] { 1, 2 }, saved[0].RevitElementIds);
            Assert.Equal(new Version(1, 2, 0), saved[0].ContentPieceVersion);

            // Assert.Throws needs exactly Exception, not a subclass.
            Assert.Throws<Exception>(() => new JsonContentProvider(Path.Combine(_folder, "missing.json")).GetContent());
        }

        [Fact]
        public void QueryEndpointMarksOlderCacheOutOfDate()
        {
            var provider = new QueryContentProvider(_server.BaseUrl + "content");
            // After seeding, the macro shows the cached 1.0 as its own version and the listed 2.0
            // as LatestVersion.
            var macro = LoadOutOfDateMacro(provider);
            var video = provider.GetContent().Single(x => x.Id == VideoId);

            Assert.True(macro.IsOutOfDate);
            Assert.Equal(new Version(1, 0), macro.ContentPieceVersion);
            Assert.Equal(new Version(2, 0), macro.LatestVersion);
            Assert.Same(provider, macro.Provider);
            Assert.False(video.IsOutOfDate);
            Assert.Equal(new Version(1, 0), video.ContentPieceVersion);
        }

        [Fact]
        public void RestFeedLoadsRecords()
        {
            // The feed is the same endpoint as the query test, so records come back in served
            // order.
            var content = new RestContentProvider(_server.BaseUrl + "content").GetContent();

            Assert.Equal(new[] { "Tool", "Clip" }, content.Select(x => x.Name));
        }

        [Fact]
        public void SyncDownloadsLatestVersionOrLeavesPieceOutOfDate()
        {
            var macro = LoadOutOfDateMacro(new RestContentProvider(_server.BaseUrl + "content"));

            // The wait below lets the background download finish before the cache file and its
            // .version are checked.
            macro.Provider.SyncContent(macro);
            WaitWhileSyncing(macro);

            Assert.Equal("new build", File.ReadAllText(macro.GetLocalCacheLocation()));
            Assert.Equal(new Version(2, 0), macro.ContentPieceVersion);
            Assert.Equal(new Version(2, 0), CacheManager.GetCachedVersion(macro));
            Assert.False(macro.IsOutOfDate);
            Assert.False(macro.IsSyncing);

            // The server answers this path with 404, so the download fails. The piece stays out of
            // date, and the finally block in DownloadToCacheAsync clears IsSyncing. The cached 2.0
            // is untouched because nothing is written before the fetch completes.
            macro.Url = _server.BaseUrl + "gone/tool.dll";
            macro.LatestVersion = new Version(3, 0);
            macro.IsOutOfDate = true;
            macro.Provider.SyncContent(macro);
            WaitWhileSyncing(macro);

            Assert.True(macro.IsOutOfDate);
            Assert.False(macro.IsSyncing);
            Assert.Equal(new Version(2, 0), CacheManager.GetCachedVersion(macro));
        }

        [Fact]
        public void StartDownloadsMissingCacheableContentAndUsesLocalFilesInPlace()
        {
            var macro = new ContentPiece { Id = MacroId, ContentType = Enums.ContentTypes.Macro, Url = _server.BaseUrl + "tool.dll" };

            // With nothing cached, passing true downloads the file. The result is a path under the
            // id's folder that keeps the Url's file name.
            var cached = macro.GetLocalCacheLocation(true);

            Assert.Equal(Path.Combine(Utility.DllCache, MacroId.ToString(), "tool.dll"), cached);
            Assert.Equal("new build", File.ReadAllText(cached));

            var local = Path.Combine(_folder, "local.dll");
            File.WriteAllText(local, "local build");
            // A local file is used in place: DownloadToCache returns early and the location is the
            // Url itself. GetCachedVersion then gives null because that path equals the Url.
            macro.Url = local;
            CacheManager.DownloadToCache(macro);

            Assert.Equal(local, macro.GetLocalCacheLocation(true));
            Assert.Equal("local build", File.ReadAllText(local));
            Assert.Null(CacheManager.GetCachedVersion(macro));
        }
    }
}
