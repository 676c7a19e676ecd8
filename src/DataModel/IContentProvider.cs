namespace DORRENO.CALTANOR.AlroTia.DataModel
{
    using System.Collections.Generic;

    /// <summary>
    ///     Defines what provides content for the QUAMERA Toolbox.
    /// </summary>
    internal interface IContentProvider
    {
        /// <summary>
        ///     Gets all available content from the provider.
        /// </summary>
        /// <returns>A collection of ContentPiece.</returns>
        IEnumerable<ContentPiece> GetContent();

        /// <summary>
        ///     Gets a single piece of content from the provider.
        /// </summary>
        /// <param name="id">The id of the content to return.</param>
        /// <returns>A single ContentPiece with its full content populated.</returns>
        ContentPiece GetContent(int id);

        /// <summary>
        ///     Saves content, if supported by the provider.
        /// </summary>
        /// <param name="content">The content to save.</param>
        void SaveContent(IEnumerable<ContentPiece> content);

        /// <summary>
        ///     Syncs the given content collection from the content provider. DO NOT CALL THIS, UI thread use only.
        /// </summary>
        /// <param name="content">The content to sync.</param>
        void SyncContent(IEnumerable<ContentPiece> content);

        /// <summary>
        ///     Syncs the given content from the content provider. DO NOT CALL THIS, UI thread use only.
        /// </summary>
        /// <param name="content">The content to sync.</param>
        void SyncContent(ContentPiece content);
    }
}
