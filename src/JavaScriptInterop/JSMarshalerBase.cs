/*
 * Base for custom marshalers that only convert native data to managed objects, which subclasses
 * supply; the other ICustomMarshaler members throw NotSupportedException, except
 * CleanUpManagedData, which does nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace Obrotro.Console.CommonControls.JavaScriptInterop
{
  public abstract class JSMarshalerBase : ICustomMarshaler
  {
    public abstract object MarshalNativeToManaged(IntPtr pNativeData);
    public IntPtr MarshalManagedToNative(object ManagedObj) => throw new NotSupportedException();
    public void CleanUpNativeData(IntPtr pNativeData) => throw new NotSupportedException();
    public void CleanUpManagedData(object ManagedObj) {}
    public int GetNativeDataSize() => throw new NotSupportedException();
  }
}
