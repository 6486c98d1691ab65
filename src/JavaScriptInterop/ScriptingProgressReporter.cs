/*
 * COM-visible reporter that ScriptingObject.ShowProgressWindow passes to a script progress action.
 * Update, SetMaximum and SetIndeterminate apply changes to the wrapped IProgressReporter through
 * the container's SynchronizationContext using Send, so script waits until each change is applied.
 * Complete calls the completion callback directly on the caller's thread; in ShowProgressWindow
 * that stores the result and releases the blocked progress delegate. The constructor checks no
 * arguments.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Obrotro.Console.Common;
using Obrotro.Console.CommonControls.JavaScriptInterop.DocAttributes;
using Unity;

namespace Obrotro.Console.CommonControls.JavaScriptInterop
{
  [ComVisible(true)]
  [JSInterface(OutputInterfaceName = "IScriptingProgressReporter")]
  public sealed class ScriptingProgressReporter
  {
    private readonly IProgressReporter _progressReporter;
    private readonly Action<bool> _completionCallback;
    private readonly IUnityContainer _container;
    private ICommonLog _log;

    public ScriptingProgressReporter(IUnityContainer container, IProgressReporter progressReporter, Action<bool> completionCallback)
    {
      _log = LogProxy.Create(container, this);
      _container = container;
      _progressReporter = progressReporter;
      _completionCallback = completionCallback;
    }

    public void Update(float progress, string message)
    {
      _log.TraceMsg("Update({0}, {1})", progress, message);
      SynchronizationContext.Send(o =>
                                  {
                                    // The update function ignores the old value, so progress is
                                    // set absolutely: Update(40, ...) shows 40 whatever was shown
                                    // before.
                                    _progressReporter.UpdateProgress(old => progress);
                                    _progressReporter.DescriptionContents = message;
                                  }, null);
    }

    public void SetMaximum(float value)
    {
      _log.TraceMsg("SetMaximum({0})", value);
      SynchronizationContext.Send(o =>
                                  {
                                    _progressReporter.ProgressMaximum = value;
                                  }, null);
    }
    
    public void SetIndeterminate()
    {
      _log.TraceMsg("SetIndeterminate()");
      SynchronizationContext.Send(o =>
                                  {
                                    _progressReporter.IsIndeterminate = true;
                                  }, null);
    }

    /// <summary>
    /// Not marshalled; the callback must be able to run on the script's thread.
    /// </summary>
    public void Complete(bool result)
    {
      _completionCallback(result);
    }

    /// <summary>
    /// Resolved from the container on every call rather than stored.
    /// </summary>
    private System.Threading.SynchronizationContext SynchronizationContext { get { return _container.Resolve<System.Threading.SynchronizationContext>(); } }
  }
}
