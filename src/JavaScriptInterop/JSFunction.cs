/*
 * Wraps a COM script function and calls it by dispatch ID 0, the default member, through
 * JSObjectBase.InvokeMethod. The static GetAction overloads null-check the function, wrap it once,
 * and return a .NET delegate that forwards its arguments to the script function on every call and
 * drops any result.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Obrotro.Console.CommonControls.JavaScriptInterop
{
  public sealed class JSFunction : JSObjectBase
  {
    public JSFunction(object javaScriptObject) : base(javaScriptObject)
    {
    }

    /// <summary>
    /// The script result is converted to T by WrapObject and then returned boxed as object.
    /// </summary>
    public object Invoke<T>(params object[] args)
    {
      return InvokeMethod<T>("[DispID=0]", args);
    }

    public void Invoke(params object[] args)
    {
      InvokeMethod<object>("[DispID=0]", args);
    }

    public static Action GetAction(object function)
    {
      if (function == null)
      {
        throw new ArgumentNullException(nameof(function));
      }

      // Wrapping happens here rather than inside the delegate, so a non-COM argument fails with
      // ArgumentException when GetAction is called, not on the first call.
      var jsFunc = new JSFunction(function);
      return () =>
             {
               jsFunc.Invoke();
             };
    }

    /// <summary>
    /// The type parameters only shape the delegate signature; each argument reaches script through
    /// the params object array without further conversion.
    /// </summary>
    public static Action<T> GetAction<T>(object function)
    {
      if (function == null)
      {
        throw new ArgumentNullException(nameof(function));
      }

      var jsFunc = new JSFunction(function);
      return (arg) =>
             {
               jsFunc.Invoke(arg);
             };
    }

    public static Action<T1, T2> GetAction<T1, T2>(object function)
    {
      if (function == null)
      {
        throw new ArgumentNullException(nameof(function));
      }

      var jsFunc = new JSFunction(function);
      return (arg1, arg2) =>
             {
               jsFunc.Invoke(arg1, arg2);
             };
    }

    public static Action<T1, T2, T3> GetAction<T1, T2, T3>(object function)
    {
      if (function == null)
      {
        throw new ArgumentNullException(nameof(function));
      }

      var jsFunc = new JSFunction(function);
      return (arg1, arg2, arg3) =>
             {
               jsFunc.Invoke(arg1, arg2, arg3);
             };
    }

    public static Action<T1, T2, T3, T4> GetAction<T1, T2, T3, T4>(object function)
    {
      if (function == null)
      {
        throw new ArgumentNullException(nameof(function));
      }

      var jsFunc = new JSFunction(function);
      return (arg1, arg2, arg3, arg4) =>
             {
               jsFunc.Invoke(arg1, arg2, arg3, arg4);
             };
    }

  }
}
