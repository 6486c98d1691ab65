/*
 * Base for wrappers around script objects reached through COM late binding. The constructor
 * accepts only COM objects, and property reads, property writes and method calls all go through
 * Type.InvokeMember on the cached type. Each result passes through WrapObject, which picks a
 * conversion from the requested type: JSArray, JSObject, Action, numbers, enums, typed arrays or
 * interface proxies. Interface results and GetInterface use JSObjectProxy, a RealProxy that
 * answers interface property getters by reading same-named script properties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Obrotro.Console.CommonControls.JavaScriptInterop
{
  public abstract class JSObjectBase
  {
    private readonly object _javaScriptObject;
    private readonly Type _objectType;
    /// <summary>
    /// Shared empty argument list for property reads, so no array is allocated per read.
    /// </summary>
    private static readonly object[] _emptyArray = new object[0];

    /// <summary>
    /// COM dispatch HRESULT for an unknown member name; reads and writes turn it into
    /// KeyNotFoundException.
    /// </summary>
    private const int DISP_E_UNKNOWNNAME = unchecked((int) 0x80020006);

    protected JSObjectBase(object javaScriptObject)
    {
      if (javaScriptObject == null)
      {
        throw new ArgumentNullException(nameof(javaScriptObject));
      }

      _javaScriptObject = javaScriptObject;
      // The type is captured once and reused by every InvokeMember call on this wrapper.
      _objectType = javaScriptObject.GetType();
      if (!_objectType.IsCOMObject)
      {
        throw new ArgumentException("The supplied object does not appear to be a COM object", nameof(javaScriptObject));
      }
    }

    protected T ReadProperty<T>(string propertyName)
    {
      if (propertyName == null)
      {
        throw new ArgumentNullException(nameof(propertyName));
      }
      try
      {
        return (T) WrapObject(_objectType.InvokeMember(propertyName, BindingFlags.Instance | BindingFlags.GetProperty, null, _javaScriptObject, _emptyArray, CultureInfo.InvariantCulture), typeof(T));
      }
      catch (COMException ex)
      {
        // Only an unknown name becomes KeyNotFoundException; any other COM failure is rethrown
        // unchanged.
        if (ex.ErrorCode == DISP_E_UNKNOWNNAME)
        {
          throw new KeyNotFoundException(String.Format(CultureInfo.CurrentCulture, "The specified property ({0}) was not found in the JavaScript object", propertyName), ex);
        }
        throw;
      }
    }

    protected void WriteProperty<T>(string propertyName, T value)
    {
      if (propertyName == null)
      {
        throw new ArgumentNullException(nameof(propertyName));
      }
      try
      {
        _objectType.InvokeMember(propertyName, BindingFlags.Instance | BindingFlags.SetProperty, null, _javaScriptObject, new object[] {value}, CultureInfo.InvariantCulture);
      }
      catch (COMException ex)
      {
        if (ex.ErrorCode == DISP_E_UNKNOWNNAME)
        {
          throw new KeyNotFoundException(String.Format(CultureInfo.CurrentCulture, "The specified property ({0}) was not found in the JavaScript object", propertyName), ex);
        }
        throw;
      }
    }

    /// <summary>
    /// Unlike property access, COM errors are not translated here, so an unknown method name
    /// surfaces as a COMException.
    /// </summary>
    protected T InvokeMethod<T>(string method, params object[] args)
    {
      if (method == null)
      {
        throw new ArgumentNullException(nameof(method));
      }
      return (T) WrapObject(_objectType.InvokeMember(method, BindingFlags.Instance | BindingFlags.InvokeMethod, null, _javaScriptObject, args, CultureInfo.InvariantCulture), typeof(T));
    }

    /// <summary>
    /// Builds a transparent proxy of T over jsObject; reading an interface property reads the
    /// script property, and any other member call throws NotSupportedException.
    /// </summary>
    public static T GetInterface<T>(object jsObject)
    {
      var proxy = new JSObjectProxy(typeof(T), jsObject);
      return (T) proxy.GetTransparentProxy();
    }

    /// <summary>
    /// Exact matches are checked first, then arrays, interfaces and enums; any other target type
    /// returns data unchanged, so the caller's cast must already fit. Convert.ToInt32 rounds half
    /// to even, so 2.5 becomes 2, and null becomes 0, while a null wrapped as JSObject throws
    /// ArgumentNullException.
    /// </summary>
    private static object WrapObject(object data, Type targetType)
    {
      if (targetType == typeof(JSArray))
      {
        return new JSArray(data);
      }
      if (targetType == typeof(JSObject))
      {
        return new JSObject(data);
      }
      if (targetType == typeof(Action))
      {
        return JSFunction.GetAction(data);
      }
      if (targetType == typeof(int))
      {
        return Convert.ToInt32(data, CultureInfo.InvariantCulture);
      }
      if (targetType == typeof(float))
      {
        return Convert.ToSingle(data, CultureInfo.InvariantCulture);
      }
      if (targetType == typeof(double))
      {
        return Convert.ToDouble(data, CultureInfo.InvariantCulture);
      }
      if (targetType.IsArray)
      {
        // Convert javascript array to a typed .net array:
        var itemType = targetType.GetElementType();
        // Each item is converted recursively to the element type, so an int[] target over a script
        // array of 1, 2 and 3 gives a new int[3] holding those numbers.
        var jsInnerArray = new JSArray(data);
        var length = jsInnerArray.Length;
        var innerArray = Array.CreateInstance(itemType, length);

        for (var i = 0; i < length; i++)
        {
          innerArray.SetValue(WrapObject(jsInnerArray[i], itemType), i);
        }

        return innerArray;
      }
      if (targetType.IsInterface)
      {
        var proxy = new JSObjectProxy(targetType, data);
        return proxy.GetTransparentProxy();
      }
      if (targetType.IsEnum)
      {
        // Script numbers become enum values by integer value, so 2 maps to the member whose value
        // is 2, whether or not one is defined.
        return Enum.ToObject(targetType, Convert.ToInt32(data, CultureInfo.InvariantCulture));
      }
      return data;
    }

    /// <summary>
    /// Wraps the data in a JSObject at construction, so a non-COM value fails when the proxy is
    /// built rather than on first use.
    /// </summary>
    private class JSObjectProxy : RealProxy
    {
      private readonly JSObject _jsData;
      public JSObjectProxy(Type type, object data) : base(type)
      {
        _jsData = new JSObject(data);
      }

      public override IMessage Invoke(IMessage msg)
      {
        var methodCallAsMessage = msg as IMethodCallMessage;
        if (methodCallAsMessage != null)
        {
          var methodInfo = (MethodInfo) methodCallAsMessage.MethodBase;
          // Only property getters are answered; setters, ordinary methods and non-call messages
          // all reach NotSupportedException.
          if (methodInfo.IsSpecialName && methodInfo.Name.StartsWith("get_", StringComparison.Ordinal))
          {
            // Strips the four-character prefix, so get_Title reads the script property Title.
            var propertyName = methodInfo.Name.Substring(4);
            var returnType = methodInfo.ReturnType;
            object propertyValue;
            // A missing property yields the default of the return type: null for a reference type.
            return new ReturnMessage(
              _jsData.TryGetValue(propertyName, out propertyValue) 
              ? WrapObject(propertyValue, returnType) 
              : returnType.IsValueType ? Activator.CreateInstance(returnType) : null, null, 0, null, methodCallAsMessage);
          }
        }
        throw new NotSupportedException();
      }
    }
  }
}
