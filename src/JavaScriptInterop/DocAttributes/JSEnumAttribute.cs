/*
 * Attribute allowed only on enum declarations, carrying one optional name string.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Obrotro.Console.CommonControls.JavaScriptInterop.DocAttributes
{
  [AttributeUsage(AttributeTargets.Enum)]
  public sealed class JSEnumAttribute : Attribute
  {
    public string OutputEnumName { get; set; }
  }
}
