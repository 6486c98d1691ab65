/*
 * COM-visible object that page script calls to show native dialogs. Each public method turns its
 * script callbacks into delegates on the calling thread, so a null callback throws straight back
 * to script, then posts the UI work to the container's SynchronizationContext and returns before
 * any dialog appears. The callback runs on that context after the dialog closes, carrying its
 * result where there is one. ShowHtmlWindow opens a nested WebWindow whose own scripting object
 * comes from CreateWindowScriptingObject, resolving relative addresses against BaseUri.
 * ShowProgressWindow blocks its progress delegate until script reports completion.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using Obrotro.Console.Common;
using Obrotro.Console.CommonControls.ErrorHandling;
using Obrotro.Console.CommonControls.JavaScriptInterop.DocAttributes;
using Obrotro.Console.CommonControls.JavaScriptInterop.Exceptions;
using Obrotro.Console.CommonControls.MessageDialog;
using Obrotro.Console.CommonControls.Services;
using Unity;

namespace Obrotro.Console.CommonControls.JavaScriptInterop
{
  [ComVisible(true)]
  [JSInterface(OutputInterfaceName = "IScriptingObjectBase", ParentClassNameOverride = "External")]
  public abstract class ScriptingObject : ScriptingObjectBase
  {
    /// <summary>
    /// Resolved once per instance and published to script through Logger.
    /// </summary>
    private readonly ScriptingLogger _logger;

    protected ScriptingObject(IUnityContainer container) : base(container)
    {
      _logger = container.Resolve<ScriptingLogger>();
    }

    public ScriptingLogger Logger => _logger;

    /// <summary>
    /// Used only by ShowHtmlWindow to turn relative addresses into absolute ones.
    /// </summary>
    protected abstract Uri BaseUri { get; }

    /// <summary>
    /// Called on the context thread once for each window ShowHtmlWindow opens; overrides can expose
    /// more members to the nested page.
    /// </summary>
    protected virtual WindowScriptingObjectBase CreateWindowScriptingObject() => new WindowScriptingObjectBase(Container);

    public void ShowMessage(string message, [JSParameterType(typeof(Action))] object jsCallback)
    {
      var callback = JSFunction.GetAction(jsCallback);
      Log.TraceMsg("ShowMessage({0}, callback)", message);
      // Post queues the dialog and returns, so script continues at once and learns the dialog has
      // closed only through the callback.
      SynchronizationContext.Post(o =>
                                  {
                                    MessageDialog.ShowMessage(DialogHost, message);
                                    callback();
                                  }, null);
    }

    public void ShowExceptionMessage(string message, string stackTrace, [JSParameterType(typeof(Action))] object jsCallback)
    {
      var callback = JSFunction.GetAction(jsCallback);
      Log.TraceMsg("ShowExceptionMessage({0}, callback)", message);
      SynchronizationContext.Post(o =>
                                  {
                                    // The message is wrapped as an exception because ShowError
                                    // takes one; the script stack trace is added only when it is
                                    // non-empty.
                                    var javaScriptException = new JavaScriptException(message);
                                    if (!string.IsNullOrEmpty(stackTrace))
                                    {
                                      javaScriptException.Data.Add("StackTrace", stackTrace);
                                    }
                                    MessageDialog.ShowError(DialogHost, javaScriptException);
                                    callback();
                                  }, null);
    }

    /// <summary>
    /// The bool answer from the question dialog is passed straight to the script callback.
    /// </summary>
    public void ShowQuestion(string message, [JSParameterType(typeof(Action<bool>))] object jsCallback)
    {
      var callback = JSFunction.GetAction<bool>(jsCallback);
      Log.TraceMsg("ShowQuestion({0}, callback)", message);
      SynchronizationContext.Post(o =>
                                  {
                                    var response = MessageDialog.ShowQuestion(DialogHost, message);
                                    Log.TraceMsg("ShowQuestion({0}, callback) returning {1}", message, response);
                                    callback(response);
                                  }, null);
    }

    /// <summary>
    /// Shows the error details view model with the given title and passes the dialog's bool result
    /// to the callback.
    /// </summary>
    public void ShowErrorDetails(string errorDetails, string title, [JSParameterType(typeof(Action<bool>))] object jsCallback)
    {
      var callback = JSFunction.GetAction<bool>(jsCallback);
      Log.TraceMsg("ShowErrorDetails({0})", errorDetails);
      SynchronizationContext.Post(o =>
                                  {
                                    var response = MessageDialog.Show(DialogHost, new ErrorDetailsWindowViewModel(Container, title, errorDetails));
                                    Log.TraceMsg("ShowQuestion({0}, callback) returning {1}", title, response);
                                    callback(response);
                                  }, null);
    }

    /// <summary>
    /// Builds an error report from the details, opens the address returned by SubmitErrorReport in
    /// the browser service, then always reports false; if building the report or the Uri throws,
    /// the callback is not called.
    /// </summary>
    public void RedirectToIssueReportWebpage(string errorDetails, [JSParameterType(typeof(Action<bool>))] object jsCallback)
    {
      var callback = JSFunction.GetAction<bool>(jsCallback);
      Log.TraceMsg("ShowMessage({0}, callback)", errorDetails);
      SynchronizationContext.Post(o =>
      {
        var errorViewModel = new ErrorViewModel(Container, errorDetails);
        var webBrowserService = Container.Resolve<IWebBrowserService>();
        webBrowserService.Launch(new Uri(errorViewModel.ErrorReport.SubmitErrorReport()));
        callback(false);
      }, null);
    }

    /// <summary>
    /// Argument and address checks throw synchronously to script; the window itself is shown later
    /// on the context thread.
    /// </summary>
    public void ShowHtmlWindow(string uri, string windowTitle, int width, int height, [JSParameterType(typeof(Action<bool>))] object jsCallback)
    {
      if (uri == null)
      {
        throw new ArgumentNullException(nameof(uri));
      }
      if (windowTitle == null)
      {
        throw new ArgumentNullException(nameof(windowTitle));
      }
      Log.TraceMsg("ShowHtmlWindow({0}, {1}, {2}, {3}, callback)", uri, windowTitle, width, height);
      var callback = JSFunction.GetAction<bool>(jsCallback);
      Uri realUri;
      // RelativeOrAbsolute lets script pass either form; only text that is not a URI at all is
      // rejected.
      if (!Uri.TryCreate(uri, UriKind.RelativeOrAbsolute, out realUri))
      {
        throw new ArgumentException("The address is not a valid URI", nameof(uri));
      }
      if (!realUri.IsAbsoluteUri)
      {
        // Resolution happens on the calling thread before posting; for example, help.html replaces
        // the last path segment of BaseUri.
        realUri = new Uri(BaseUri, realUri);
      }
      SynchronizationContext.Post(o =>
                                  {
                                    // Starts false so that if creating or showing the window
                                    // throws, the finally block still reports false to script
                                    // before the exception continues.
                                    var result = false;
                                    // ReSharper disable once RedundantAssignment - We use it in the finally block
                                    try
                                    {
                                      var scriptingObject = CreateWindowScriptingObject();
                                      var webWindow = new WebWindow(Container, realUri, windowTitle, new Size(width, height), scriptingObject);
                                      // ShowDialog blocks until the window closes;
                                      // WindowScriptingObjectBase.Close sets the dialog result
                                      // that decides true or false here.
                                      result = DialogHost.ShowDialog(webWindow);
                                    }
                                    finally
                                    {
                                      Log.TraceMsg("ShowHtmlWindow({0}, {1}, {2}, {3}, callback) returning {4}", uri, windowTitle, width, height, result);
                                      callback(result);
                                    }
                                  }, null);
    }

    /// <summary>
    /// Script gets a ScriptingProgressReporter through jsProgressAction, drives the window with it
    /// and must call its Complete to end the work; jsCallback then receives the value passed to
    /// Complete.
    /// </summary>
    public void ShowProgressWindow(string title, [JSParameterType(typeof(Action<ScriptingProgressReporter>))] object jsProgressAction, [JSParameterType(typeof(Action<bool>))] object jsCallback)
    {
      Log.TraceMsg("ShowProgressWindow({0}, jsProgressAction, jsCallback)", title);
      var progressAction = JSFunction.GetAction<ScriptingProgressReporter>(jsProgressAction);
      var callback = JSFunction.GetAction<bool>(jsCallback);
      SynchronizationContext.Post(o =>
                                  {
                                    bool result = false;
                                    // The event connects the script's asynchronous finish to the
                                    // blocking progress delegate; it is disposed when
                                    // ShowProgressWindow returns, so a Complete call after that
                                    // fails on the disposed event.
                                    using (var mre = new ManualResetEvent(false))
                                    {
                                      MessageDialog.ShowProgressWindow(DialogHost, delegate (IProgressReporter progressReporter)
                                                                   {
                                                                     Log.TraceMsg("Calling progressAction");
                                                                     // The reporter's completion delegate stores the
                                                                     // result, then signals; result and the event are
                                                                     // shared with the enclosing lambda through the
                                                                     // closure.
                                                                     progressAction(new ScriptingProgressReporter(Container, progressReporter, delegate(bool res)
                                                                                                                                                {
                                                                                                                                                  result = res;
                                                                                                                                                  mre.Set();
                                                                                                                                                  Log.TraceMsg("Progress action complete");
                                                                                                                                                }));
                                                                     Log.TraceMsg("Waiting for progress action to complete");
                                                                     // If script never calls Complete, this wait never
                                                                     // ends and the progress window never finishes.
                                                                     mre.WaitOne();
                                                                     Log.TraceMsg("Finished waiting for progress action to complete");
                                       }, title);
                                    }
                                    // Receives the value given to Complete, or false if the
                                    // progress delegate never ran.
                                    callback(result);
                                  }, null);
    }
  }
}
