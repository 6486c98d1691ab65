/*
 * Parameter attribute holding a Type given at construction; ScriptingObject puts it on
 * object-typed script callbacks to name the delegate type, such as Action<bool>, they are
 * converted to.
 */
using System;

namespace Obrotro.Console.CommonControls.JavaScriptInterop.DocAttributes
{
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class JSParameterTypeAttribute : Attribute
  {
    private readonly Type _unwrappedNativeType;

    public JSParameterTypeAttribute(Type unwrappedNativeType)
    {
      _unwrappedNativeType = unwrappedNativeType;
    }

    public Type UnwrappedNativeType => _unwrappedNativeType;
  }
}
