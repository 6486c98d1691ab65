/*
 * Writes a trace message through the supplied log for each navigation start, navigation finish,
 * completed document and new-window request on a WinForms browser control. The constructor stores
 * the log and then subscribes the control's own handlers, so each handler relies on a non-null
 * log.
 */
using Obrotro.Console.Common;
using System;
using System.Security.Permissions;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Obrotro.Console.CommonControls.JavaScriptInterop
{
    /// <summary>
    /// Web browser control that traces its navigation events.
    /// </summary>
    public sealed class ObrotroWebBrowser : WebBrowser
    {
        /// <summary>
        /// Set once in the constructor and shared by all four handlers.
        /// </summary>
        private readonly ICommonLog _log;

        public ObrotroWebBrowser(ICommonLog log)
            : base()
        {
            _log = log;

            // The control handles its own events, so callers get tracing without wiring anything.
            Navigating += new WebBrowserNavigatingEventHandler(this.BrowserControl_Navigating);
            Navigated += new WebBrowserNavigatedEventHandler(this.BrowserControl_Navigated);
            DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.BrowserControl_DocumentCompleted);
            NewWindow += new CancelEventHandler(this.BrowserControl_NewWindow);
        }

        #region EventHandlers
        private void BrowserControl_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            _log.TraceMsg("Navigating:({0})", e.Url);
        }

        private void BrowserControl_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            _log.TraceMsg("Navigated:({0})", e.Url);
        }

        private void BrowserControl_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs webBrowserDocumentCompletedEventArgs)
        {
            _log.TraceMsg("DocumentCompleted({0})", webBrowserDocumentCompletedEventArgs.Url);

            // The version is logged again with every completed document, not once per control.
            _log.TraceMsg("WebBrowser Version:({0})", Version);
        }

        /// <summary>
        /// The request is only traced; e.Cancel stays false, so the new window still opens.
        /// </summary>
        private void BrowserControl_NewWindow(object sender, CancelEventArgs e)
        {
            _log.TraceMsg("New WebBrowers Window!");
        }

        #endregion
    } 
}
