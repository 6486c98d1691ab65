/*
 * Base for COM-visible scripting objects. It holds the Unity container and a log created for this
 * instance, and shows view models through IMessageDialog on the container's
 * SynchronizationContext. The three ShowInternal overloads that take a callback post the dialog
 * and return at once; the callback then always receives the dialog result, or false if showing
 * throws, after which the exception is logged and rethrown on that context. The overload without a
 * callback uses Send and returns the result to its caller. SynchronizationContext, MessageDialog
 * and DialogHost are resolved from the container on every access rather than cached.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Threading;
using Obrotro.Console.Common;
using Obrotro.Console.CommonControls.DialogHost;
using Obrotro.Console.CommonControls.MessageDialog;
using Obrotro.Console.CommonControls.Services;
using Obrotro.Console.CommonControls.Wizard;
using Unity;

namespace Obrotro.Console.CommonControls.JavaScriptInterop
{
  [ComVisible(true)]
  public abstract class ScriptingObjectBase
  {
    private readonly ICommonLog _log;

    /// <summary>
    /// Set once in the constructor and used by subclasses to resolve services.
    /// </summary>
    protected IUnityContainer Container { get; private set; }
    protected ICommonLog Log => _log;

    protected ScriptingObjectBase(IUnityContainer container)
    {
      if (container == null)
      {
        throw new ArgumentNullException(nameof(container));
      }
      Container = container;
      _log = LogProxy.Create(container, this);
    }

    /// <summary>
    /// Shows a wizard view model asynchronously; both arguments are checked before anything is
    /// queued, so null fails on the caller's thread.
    /// </summary>
    protected void ShowInternal(WizardBaseViewModel wizard, Action<bool> completionCallback)
    {
      if (wizard == null)
      {
        throw new ArgumentNullException(nameof(wizard));
      }
      if (completionCallback == null)
      {
        throw new ArgumentNullException(nameof(completionCallback));
      }
      Log.TraceMsg("ShowInternal({0}, callback)", wizard.GetType());
      SynchronizationContext.Post(o =>
                                  {
                                    // Stays false when MessageDialog.Show throws, so the callback
                                    // reports failure.
                                    var result = false;
                                    // ReSharper disable once RedundantAssignment - We use it in the finally block
                                    try
                                    {
                                      result = MessageDialog.Show(DialogHost, wizard);
                                    }
                                    catch (Exception ex)
                                    {
                                      // Logs and rethrows; finally then runs the callback with
                                      // false before the exception leaves the posted delegate.
                                      Log.TraceErr("Error while handling windowViewModel display:", ex);
                                      throw;
                                    }
                                    finally
                                    {
                                      Log.TraceMsg("ShowInternal({0}, callback) returning {1}", wizard.GetType(), result);
                                      // Runs on the context thread; if the callback itself throws
                                      // here, that exception replaces any one already in flight.
                                      completionCallback(result);
                                    }
                                  }, null);
    }

    /// <summary>
    /// Same posting pattern as the wizard overload, for property page view models.
    /// </summary>
    protected void ShowInternal(PropertyBaseViewModel propertyPage, Action<bool> completionCallback)
    {
      if (propertyPage == null)
      {
        throw new ArgumentNullException(nameof(propertyPage));
      }
      if (completionCallback == null)
      {
        throw new ArgumentNullException(nameof(completionCallback));
      }
      Log.TraceMsg("ShowInternal({0}, callback)", propertyPage.GetType());
      SynchronizationContext.Post(o =>
                                  {
                                    var result = false;
                                    // ReSharper disable once RedundantAssignment - We use it in the finally block
                                    try
                                    {
                                      result = MessageDialog.Show(DialogHost, propertyPage);
                                    }
                                    catch (Exception ex)
                                    {
                                      Log.TraceErr("Error while handling windowViewModel display:", ex);
                                      throw;
                                    }
                                    finally
                                    {
                                      Log.TraceMsg("ShowInternal({0}, callback) returning {1}", propertyPage.GetType(), result);
                                      completionCallback(result);
                                    }
                                  }, null);
    }

    /// <summary>
    /// Same posting pattern, for general window view models.
    /// </summary>
    protected void ShowInternal(WindowBaseViewModel windowViewModel, Action<bool> completionCallback)
    {
      if (windowViewModel == null)
      {
        throw new ArgumentNullException(nameof(windowViewModel));
      }
      if (completionCallback == null)
      {
        throw new ArgumentNullException(nameof(completionCallback));
      }
      Log.TraceMsg("ShowInternal({0}, callback)", windowViewModel.GetType());
      SynchronizationContext.Post(o =>
                                  {
                                    var result = false;
                                    // ReSharper disable once RedundantAssignment - We use it in the finally block
                                    try
                                    {
                                      result = MessageDialog.Show(DialogHost, windowViewModel);
                                    }
                                    catch (Exception ex)
                                    {
                                      Log.TraceErr("Error while handling windowViewModel display:", ex);
                                      throw;
                                    }
                                    finally
                                    {
                                      Log.TraceMsg("ShowInternal({0}, callback) returning {1}", windowViewModel.GetType(), result);
                                      completionCallback(result);
                                    }
                                  }, null);
    }

    /// <summary>
    /// Synchronous variant: Send blocks the caller until the dialog closes, and the closure hands
    /// the result back; it stays false if showing throws.
    /// </summary>
    protected bool ShowInternal(WindowBaseViewModel windowViewModel)
    {
      if (windowViewModel == null)
      {
        throw new ArgumentNullException(nameof(windowViewModel));
      }

      Log.TraceMsg("ShowInternal({0})", windowViewModel.GetType());

      var result = false;
      SynchronizationContext.Send(o =>
                                  {
                                    try
                                    {
                                      result = MessageDialog.Show(DialogHost, windowViewModel);
                                    }
                                    catch (Exception ex)
                                    {
                                      Log.TraceErr("Error while handling windowViewModel display:", ex);
                                      throw;
                                    }
                                    finally
                                    {
                                      Log.TraceMsg("ShowInternal({0}) returning {1}", windowViewModel.GetType(), result);
                                    }
                                  }, null);

      return result;
    }

    /// <summary>
    /// Resolved on every access, so each call uses whatever the container holds at that moment.
    /// </summary>
    protected SynchronizationContext SynchronizationContext 
    { 
      [System.Diagnostics.DebuggerStepThrough]
      get { return Container.Resolve<SynchronizationContext>(); }
    }
    /// <summary>
    /// Resolved from the container on every access.
    /// </summary>
    protected IMessageDialog MessageDialog 
    { 
      [System.Diagnostics.DebuggerStepThrough]
      get { return Container.Resolve<IMessageDialog>(); }
    }
    /// <summary>
    /// Resolved from the container on every access.
    /// </summary>
    protected IDialogHost DialogHost 
    { 
      [System.Diagnostics.DebuggerStepThrough]
      get { return Container.Resolve<IDialogHost>(); }
    }
  }
}
