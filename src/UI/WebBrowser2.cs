using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DORRENO.CALTANOR.AlroTia.UI
{
    /// <summary>
    ///     Represents the method that handles the WebBrowser2.BeforeNavigate2 event; setting url
    /// redirects the navigation and setting cancel stops it.
    /// </summary>
    public delegate void WebBrowserBeforeNavigate2EventHandler(object pDisp, ref object url, ref object flags,
        ref object targetFrameName, ref object postData, ref object headers, ref bool cancel);

    /// <summary>
    ///     A WebBrowser that also raises the browser's NavigateError and BeforeNavigate2 events.
    /// </summary>
    internal class WebBrowser2 : WebBrowser
    {
        private AxHost.ConnectionPointCookie _cookie;

        /// <summary>
        ///     Raised when a navigation fails.
        /// </summary>
        public event WebBrowserNavigateErrorEventHandler NavigateError;

        /// <summary>
        ///     Raised before each navigation, with its arguments open to change.
        /// </summary>
        public event WebBrowserBeforeNavigate2EventHandler BeforeNavigate2;

        /// <summary>
        ///     Connects the event sink to the browser's DWebBrowserEvents2 connection point.
        /// </summary>
        protected override void CreateSink()
        {
            base.CreateSink();
            _cookie = new AxHost.ConnectionPointCookie(ActiveXInstance, new WebBrowser2EventSink(this), typeof(DWebBrowserEvents2));
        }

        /// <summary>
        ///     Disconnects the event sink.
        /// </summary>
        protected override void DetachSink()
        {
            _cookie?.Disconnect();
            _cookie = null;
            base.DetachSink();
        }

        /// <summary>
        ///     Receives the browser's events and raises them on the control.
        /// </summary>
        [ClassInterface(ClassInterfaceType.None)]
        private class WebBrowser2EventSink : StandardOleMarshalObject, DWebBrowserEvents2
        {
            private readonly WebBrowser2 _browser;

            public WebBrowser2EventSink(WebBrowser2 browser)
            {
                _browser = browser;
            }

            public void BeforeNavigate2(object pDisp, ref object url, ref object flags, ref object targetFrameName,
                ref object postData, ref object headers, ref bool cancel)
            {
                _browser.BeforeNavigate2?.Invoke(pDisp, ref url, ref flags, ref targetFrameName, ref postData, ref headers, ref cancel);
            }

            public void NavigateError(object pDisp, ref object url, ref object frame, ref object statusCode, ref bool cancel)
            {
                var args = new WebBrowserNavigateErrorEventArgs(url as string, frame as string, statusCode is int code ? code : 0, cancel);
                _browser.NavigateError?.Invoke(_browser, args);
                cancel = args.Cancel;
            }
        }
    }

    /// <summary>
    ///     The browser's DWebBrowserEvents2 event interface, with the two events used here.
    /// </summary>
    [ComImport, Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
     TypeLibType(TypeLibTypeFlags.FHidden)]
    internal interface DWebBrowserEvents2
    {
        [DispId(250)]
        void BeforeNavigate2([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object url, [In] ref object flags,
            [In] ref object targetFrameName, [In] ref object postData, [In] ref object headers, [In, Out] ref bool cancel);

        [DispId(271)]
        void NavigateError([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object url, [In] ref object frame,
            [In] ref object statusCode, [In, Out] ref bool cancel);
    }

    /// <summary>
    ///     Provides data for the WebBrowser2.NavigateError event.
    /// </summary>
    public class WebBrowserNavigateErrorEventArgs : EventArgs
    {
        /// <summary>
        ///     Initializes the event data.
        /// </summary>
        public WebBrowserNavigateErrorEventArgs(string url, string frame, int statusCode, bool cancel)
        {
            Url = url;
            Frame = frame;
            StatusCode = statusCode;
            Cancel = cancel;
        }

        /// <summary>
        ///     The address that failed.
        /// </summary>
        public string Url { get; }

        /// <summary>
        ///     The frame that navigated.
        /// </summary>
        public string Frame { get; }

        /// <summary>
        ///     The error's status code.
        /// </summary>
        public int StatusCode { get; }

        /// <summary>
        ///     Set to cancel the browser's own error page.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
