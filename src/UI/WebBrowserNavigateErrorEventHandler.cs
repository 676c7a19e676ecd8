namespace DORRENO.CALTANOR.AlroTia.UI
{
    /// <summary>
    ///     Represents the method that handles the WebBrowser.NavigateError event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event data.</param>
    public delegate void WebBrowserNavigateErrorEventHandler(object sender, WebBrowserNavigateErrorEventArgs e);
}
