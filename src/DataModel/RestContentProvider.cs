namespace DORRENO.CALTANOR.AlroTia.DataModel
{
    /// <summary>
    ///     Provides content for the toolbox from a REST feed returning a json array of records. The feed
    /// is read the same way as a query endpoint.
    /// </summary>
    internal class RestContentProvider : QueryContentProvider
    {
        /// <summary>
        ///     Initializes the RestContentProvider class.
        /// </summary>
        /// <param name="url">The address of the feed.</param>
        public RestContentProvider(string url) : base(url)
        {
        }
    }
}
