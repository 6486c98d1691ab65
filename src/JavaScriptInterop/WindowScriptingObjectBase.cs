/*
 * Scripting object for pages inside a WebWindow: Initialize binds it to the window, Close ends the
 * dialog with OK for true and Cancel for false, and relative addresses resolve against the
 * window's current browser address.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Obrotro.Console.CommonControls.JavaScriptInterop.DocAttributes;
using Unity;

namespace Obrotro.Console.CommonControls.JavaScriptInterop
{
  [ComVisible(true)]
  [JSInterface(OutputInterfaceName = "IWindowScriptingObjectBase")]
  public class WindowScriptingObjectBase : ScriptingObject
  {
    private WebWindow _webWindow;

    public WindowScriptingObjectBase(IUnityContainer container) : base(container)
    {
    }

    public void Close(bool success)
    {
      Log.TraceMsg("Close({0})", success);
      // Without a prior Initialize, Close only logs an error and leaves any window open.
      if (_webWindow != null)
      {
        _webWindow.DialogResult = success ? DialogResult.OK : DialogResult.Cancel;
        _webWindow.Close();
      }
      else
      {
        Log.TraceErr("Close({0}) called without Initialize called", success);
      }
    }

    internal void Initialize(WebWindow webWindow)
    {
      _webWindow = webWindow;
    }

    /// <summary>
    /// Requires Initialize first; before it, _webWindow is null and reading this throws
    /// NullReferenceException.
    /// </summary>
    protected override Uri BaseUri => _webWindow.BaseUri;
  }
}
