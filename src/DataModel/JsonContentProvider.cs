namespace DORRENO.CALTANOR.AlroTia.DataModel
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using Newtonsoft.Json;

    /// <summary>
    ///     Provides content for the toolbox from a local or network itemized list of content serialized
    /// into json objects.
    /// </summary>
    internal class JsonContentProvider : IContentProvider
    {
        /// <summary>
        ///     The path to the local or networked file to read content from.
        /// </summary>
        public string JsonFilePath { get; set; }

        /// <summary>
        ///     Gets a user friendly string representation of the provider.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Falls back to a placeholder so a provider without a path can still be listed.
                if (!string.IsNullOrEmpty(JsonFilePath))
                {
                    return Path.GetFileName(JsonFilePath);
                }

                return "<Unspecified Path>";
            }
        }

        /// <summary>
        ///     Initializes the JsonContentProvider class.
        /// </summary>
        public JsonContentProvider()
        {
        }   

        /// <summary>
        ///     Initializes the JsonContentProvider class from a given file path.
        /// </summary>
        /// <param name="filePath">A local or network path to a file the JsonContentProvider should use as its source.</param>
        public JsonContentProvider(string filePath)
        {
            JsonFilePath = filePath;
        }

        #region IContentProvider Members

        /// <summary>
        ///     Returns a collection of ContentPiece objects once populated with all available content from the
        /// backing provider.
        /// </summary>
        public IEnumerable<ContentPiece> GetContent()
        {
            return GetAllContent();
        }

        /// <summary>
        ///     Returns the requested ContentPiece object matching the given id once populated.
        /// </summary>
        /// <param name="id">A unique id for the requested ContentPiece object..</param>
        public ContentPiece GetContent(int id)
        {
            return GetAllContent().FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        ///     Saves content, if supported by the provider.
        /// </summary>
        /// <param name="content">The content to save.</param>
        public void SaveContent(IEnumerable<ContentPiece> content)
        {
            // Checked before serializing so that nothing is written when there is no target.
            if (string.IsNullOrEmpty(JsonFilePath))
            {
                throw new Exception("Json content provider does not have a valid path, no content could be written.");
            }

            var jsonContent = JsonConvert.SerializeObject(content, Formatting.Indented);
            // Creating the parent folder first lets the first save to a new location succeed,
            // because WriteAllText does not create folders. The full path gives a bare file name
            // its working folder.
            var parentDirectory = Path.GetDirectoryName(Path.GetFullPath(JsonFilePath));

            if (!Directory.Exists(parentDirectory))
            {
                Directory.CreateDirectory(parentDirectory);
            }

            // WriteAllText replaces the whole file, so the saved list must hold every piece to
            // keep, not only the changed ones.
            File.WriteAllText(JsonFilePath, jsonContent);
        }

        /// <summary>
        ///     Syncing is not performed by this provider; the call does nothing.
        /// </summary>
        /// <param name="content">The content to sync.</param>
        public void SyncContent(IEnumerable<ContentPiece> content)
        {
            // Intentionally empty: a file-based listing has no newer remote copy to fetch.
            return;
        }

        /// <summary>
        ///     Syncing is not performed by this provider; the call does nothing.
        /// </summary>
        /// <param name="content">The content to sync.</param>
        public void SyncContent(ContentPiece content)
        {
            return;
        }

        /// <summary>
        ///     Gets the complete collection of possible toolbox content from the content provider.
        /// </summary>
        /// <exception cref="Exception">Thrown when something goes wrong reading or loading a collection from the provider.</exception>
        /// <returns>Collection of available content pieces.</returns>
        private IEnumerable<ContentPiece> GetAllContent()
        {
            // Both checks throw rather than return an empty list, so callers can tell a missing
            // source from a source with no content.
            if (string.IsNullOrEmpty(JsonFilePath))
            {
                throw new Exception("Json content provider does not have a valid path, no content could be read.");
            }

            if (!File.Exists(JsonFilePath))
            {
                throw new Exception("Json file path does not exist, content could not be read.");
            }

             // ToList runs deserialization now, so parse errors surface here and not on later
             // enumeration; a file containing only null fails at ToList.
             var obj = JsonConvert.DeserializeObject<IEnumerable<ContentPiece>>(File.ReadAllText(JsonFilePath)).ToList();
            obj.ForEach(x =>
            {
                x.Provider = this;
                // The file is its own source, so the latest version equals the listed version and
                // nothing is ever marked out of date.
                x.LatestVersion = x.ContentPieceVersion;
                x.IsOutOfDate = false;
            });
            return obj;
        }

        #endregion
    }
}
