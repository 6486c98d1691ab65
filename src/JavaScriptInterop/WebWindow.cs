/*
 * Fixed-size dialog form, centered on its parent and without a control box, filled by a browser
 * control that loads the given address and exposes the scripting object to the page. The scripting
 * object is bound to this window before the browser exists, so its Close and BaseUri reach this
 * form.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Obrotro.Console.Common;
using Unity;

namespace Obrotro.Console.CommonControls.JavaScriptInterop
{
  internal sealed class WebWindow : Form
  {
    private readonly ObrotroWebBrowser _browserControl;

    public WebWindow(IUnityContainer container, Uri uri, string windowTitle, Size size, WindowScriptingObjectBase scriptingObject)
    {
      if (container == null)
      {
        throw new ArgumentNullException(nameof(container));
      }
      if (scriptingObject == null)
      {
        throw new ArgumentNullException(nameof(scriptingObject));
      }
      var log = LogProxy.Create(container, this);
      Text = windowTitle;
      Size = size;
      // Binding happens before the page loads, so page script can call Close as soon as it runs.
      scriptingObject.Initialize(this);
      StartPosition = FormStartPosition.CenterParent;
      FormBorderStyle = FormBorderStyle.FixedSingle;
      ControlBox = false;
      _browserControl = new ObrotroWebBrowser(log) {Dock = DockStyle.Fill, ObjectForScripting = scriptingObject};
      Controls.Add(_browserControl);
      // Navigation starts last, once the control is docked and the scripting object is attached.
      _browserControl.Url = uri;
    }

    /// <summary>
    /// Reflects the browser's current address, which changes if the page navigates.
    /// </summary>
    internal Uri BaseUri => _browserControl.Url;
  }
}
