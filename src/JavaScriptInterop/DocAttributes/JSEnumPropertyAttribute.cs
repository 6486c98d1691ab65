/*
 * Attribute allowed only on properties, carrying one optional enum name string.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Obrotro.Console.CommonControls.JavaScriptInterop.DocAttributes
{
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class JSEnumPropertyAttribute : Attribute
  {
    public string EnumName { get; set; }
  }
}
