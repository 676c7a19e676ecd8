namespace DORRENO.CALTANOR.AlroTia.DataModel
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;

    using Newtonsoft.Json;
    using DORRENO.CALTANOR.AlroTia.UI;

    /// <summary>
    ///     A single record of shared content.
    /// </summary>
    [DebuggerDisplay("{Name} {ContentPieceVersion} : {SupportString}")]
    public class ContentPiece : NotifyBase
    {
        /// <summary>
        ///     Value indicating the content source is newer than the local cache. Only relevant for Macro
        /// types.
        /// </summary>
        private bool _outOfDate;

        /// <summary>
        ///     Value indicating the content piece is currently being updated from the content source.
        /// </summary>
        private bool _isSyncing;

        /// <summary>
        ///     Local backing field for the ContentPieceVersion property.
        /// </summary>
        private Version _contentPieceVersion;

        /// <summary>
        ///     The unique id by which the content is referenced.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        ///     Specifies the type of content a custom Revit element is associated with.
        /// </summary>
        public Enums.ContentTypes ContentType { get; set; }

        /// <summary>
        ///     The user friendly name of the content.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     A copy of the official readme document provided with the content.
        /// </summary>
        public string ReadMeLink { get; set; }

        /// <summary>
        ///     A longer description of the content than that provided by the Name property.
        /// </summary>
        public string LongDescription { get; set; }

        /// <summary>
        ///     The path to an icon or image file to be registered with the content item. Generally used for
        /// Revit ribbon buttons or tool chest content.
        /// </summary>
        public string ImagePath { get; set; }

        /// <summary>
        ///     Specifies the "host" platform the content piece is intended to work with.
        /// </summary>
        public IEnumerable<string> HostSoftware { get; set; }

        /// <summary>
        ///     Specifies the "host" platform's supported version numbers the content piece is intended to work
        /// with.
        /// </summary>
        public IEnumerable<string> HostSoftwareSupportedVersions { get; set; }

        /// <summary>
        ///     The current version of the content piece.
        /// </summary>
        [JsonConverter(typeof(ConverterVersionJson))]
        public Version ContentPieceVersion
        {
            get
            {
                return _contentPieceVersion;
            }

            set
            {
                // Version overrides ==, so this compares by value; assigning an equal but distinct
                // instance raises no change notification.
                if (_contentPieceVersion == value)
                {
                    return;
                }

                // Store before notifying so that listeners reading the property in their handler
                // see the new value.
                _contentPieceVersion = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        ///     The source URL or contents path to content piece's file. For Macro types could be a URL to a dll,
        /// Rvt or Family types a path to the file may require an appropriate licensing token to source.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        ///     Specifies additional files that should be registered with Revit when installing shared content.
        /// Generally used to provide auxiliary resources or dependencies.
        /// </summary>
        [JsonConverter(typeof(ConverterDelimitedStringJson))]
        public IEnumerable<string> SupportingFiles { get; set; }

        /// <summary>
        ///     Used only when loading assemblies for C# addins, this string specifies the namespace qualified
        /// name of the entry point class as specified in the class's "ExecuteCommand" method. The Url value
        /// must point to a valid .dll that implements the entry point class in the given namespace.
        /// </summary>
        public string DllEntryPoint { get; set; }

        /// <summary>
        ///     Indicates whether this content piece has a readme.
        /// </summary>
        [JsonConverter(typeof(ConverterBooleanJson))]
        public bool HasReadMe { get; set; }

        /// <summary>
        ///     Specifies a collection of industries the content piece is intended to work in.
        /// </summary>
        public IEnumerable<Enums.Industries> Industries { get; set; }

        /// <summary>
        ///     Specifies a collection of strings that the content piece can be searched for by.
        /// </summary>
        [JsonConverter(typeof(ConverterDelimitedStringJson))]
        public IEnumerable<string> Keywords { get; set; }

        /// <summary>
        ///     An optional list of element ids this content piece is used to create. Only applies for Macro and
        /// to a lesser extent Dynamo types.
        /// </summary>
        [JsonConverter(typeof(ConverterDelimitedIntJson))]
        public IEnumerable<int> RevitElementIds { get; set; }

        /// <summary>
        ///     Value indicating the content source is newer than the local cache. Only relevant for Macro
        /// types.
        /// </summary>
        [JsonIgnore]
        public bool IsOutOfDate
        {
            get
            {
                return _outOfDate;
            }

            set
            {
                // Skip the notification when the value is unchanged, since providers assign this
                // flag on every load even when it stays false.
                if (_outOfDate == value)
                {
                    return;
                }

                _outOfDate = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        ///     Gets or sets the version of the cached content.
        /// </summary>
        [JsonIgnore]
        public Version LatestVersion { get; set; }

        /// <summary>
        ///     Gets value indicating the content piece is currently being updated from the content source.
        /// </summary>
        [JsonIgnore]
        public bool IsSyncing
        {
            get
            {
                return _isSyncing;
            }

            internal set
            {
                // The setter is internal, so only code in this assembly can flag a piece as
                // syncing.
                if (_isSyncing == value)
                {
                    return;
                }

                _isSyncing = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        ///     A reference to the content provider that originated this content piece.
        /// </summary>
        [JsonIgnore]
        internal IContentProvider Provider { get; set; }

        /// <summary>
        ///     Value indicating there is a valid version associated with this content piece or not.
        /// </summary>
        public bool HasVersion
        {
            get
            {
                // A null version means none was supplied; both providers then leave IsOutOfDate
                // false because comparing a version with null is false.
                return ContentPieceVersion != null;
            }
        }

        /// <summary>
        ///     Returns the concatenated support string for the content piece.
        /// </summary>
        internal string SupportString
        {
            get
            {
                // A null host list is shown as the literal "null" instead of throwing, so the
                // debugger display always yields text, for example "Revit | 2016,2017".
                return string.Join(" | ", HostSoftware == null ? "null" : string.Join(",", HostSoftware), HostSoftwareSupportedVersions == null ? "null" : string.Join(",", HostSoftwareSupportedVersions));
            }
        }

        /// <summary>
        ///     Returns a file path to the local cached copy of the content. If the content piece is a "CacheableType,"
        /// the path to its cache location is returned, whether or not a local copy exists. If the content piece is not
        /// a cacheable type, simply returns the value for the "Url" property.
        /// </summary>
        /// <param name="downloadIfRequired">Value indicating to download the content piece from the provider to the local hard disk cache, if it is not already available.</param>
        /// <returns>File path, as a string to the requested content.</returns>
        public string GetLocalCacheLocation(bool downloadIfRequired = false)
        {
            // An existing file at Url, or a type that is not cacheable, is used in place: the Url
            // itself is returned and nothing is downloaded.
            if (File.Exists(Url) || !Utility.CacheableTypes.Contains(ContentType))
            {
                return Url;
            }

            // The cache file keeps the file name from the end of Url; a Url ending in a separator
            // has no file name and throws below.
            var fileName = Path.GetFileName(Url);
            if (string.IsNullOrEmpty(fileName))
                throw new Exception("Url returned a null file name, could not get local cache location");
            // Each piece gets its own folder named by Id under the cache root, for example
            // DllCache\42\Tool.dll, so pieces sharing a file name do not collide.
            var cachePath = Path.Combine(Utility.DllCache, Id.ToString(), fileName);

            // The download runs only on request; otherwise the path is returned even when no file
            // exists yet there.
            if (!File.Exists(cachePath) && downloadIfRequired)
            {
                CacheManager.DownloadToCache(this);
            }

            return cachePath;
        }
    }
}
