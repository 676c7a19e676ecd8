namespace DORRENO.CALTANOR.AlroTia.Updates
{
    /// <summary>
    /// One change line of a build in the update log.
    /// </summary>
    class UpdateItem
    {
        /// <summary>
        /// The change's description.
        /// </summary>
        public string Text { get; set; }
    }
}
