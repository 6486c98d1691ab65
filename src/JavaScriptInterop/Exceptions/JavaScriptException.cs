/*
 * Exception for errors reported from page script; ScriptingObject.ShowExceptionMessage builds one
 * from the script message and can attach a script stack trace under Data.
 */
using System;
using System.Runtime.Serialization;

namespace Obrotro.Console.CommonControls.JavaScriptInterop.Exceptions
{
  [Serializable]
  public sealed class JavaScriptException : Exception
  {
    public JavaScriptException()
    {
    }

    public JavaScriptException(string message) : base(message)
    {
    }

    public JavaScriptException(string message, Exception inner) : base(message, inner)
    {
    }

    private JavaScriptException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
