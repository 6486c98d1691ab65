/*
 * COM-visible logger handed to page script. It resolves ICommonLog from the container once, in the
 * constructor, and forwards each message with a WEB prefix: Log writes a trace message and Error
 * writes a trace error.
 */
using System;
using System.Runtime.InteropServices;
using Obrotro.Console.Common;
using Obrotro.Console.CommonControls.JavaScriptInterop.DocAttributes;
using Unity;

namespace Obrotro.Console.CommonControls.JavaScriptInterop
{
  [ComVisible(true)]
  [JSInterface(OutputInterfaceName = "ILogger", ParentClassNameOverride = "External")]
  public sealed class ScriptingLogger
  {
    private readonly ICommonLog _log; 
    public ScriptingLogger(IUnityContainer container)
    {
      if (container == null)
      {
        throw new ArgumentNullException(nameof(container));
      }
      _log = container.Resolve<ICommonLog>();
    }

    public void Log(string message)
    {
      _log.TraceMsg("WEB: {0}", message);
    }

    public void Error(string message)
    {
      _log.TraceErr("WEB: {0}", message);
    }
  }
}
