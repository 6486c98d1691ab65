/*
 * Wraps a COM script object so callers can read, probe and write its properties by name and call
 * its methods, with every conversion done by JSObjectBase.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Obrotro.Console.CommonControls.JavaScriptInterop
{
  public sealed class JSObject : JSObjectBase
  {
    public JSObject(object javaScriptObject) : base(javaScriptObject)
    {
    }

    public object this[string propertyName] => ReadProperty<object>(propertyName);
    /// <summary>
    /// Only own properties count because Exists uses hasOwnProperty, so an inherited property
    /// yields false and default(T) even though the indexer could read it.
    /// </summary>
    public bool TryGetValue<T>(string propertyName, out T value)
    {
      if (!Exists(propertyName))
      {
        value = default(T);
        return false;
      }
      value = ReadProperty<T>(propertyName);
      return true;
    }
    
    /// <summary>
    /// Only overwrites an existing own property and never creates one; an absent name returns false
    /// and nothing is written.
    /// </summary>
    public bool TrySetValue<T>(string propertyName, T value)
    {
      if (!Exists(propertyName))
      {
        return false;
      }
      WriteProperty(propertyName, value);
      return true;
    }

    public bool Exists(string propertyName)
    {
      return InvokeMethod<bool>("hasOwnProperty", propertyName);
    }

    public T Invoke<T>(string method, params object[] args)
    {
      return InvokeMethod<T>(method, args);
    }

    public void Invoke(string method, params object[] args)
    {
      InvokeMethod<object>(method, args);
    }
  }
}
