/*
 * Attribute for classes and interfaces holding an output interface name, a parent class name
 * override and a class flag.
 */
using System;

namespace Obrotro.Console.CommonControls.JavaScriptInterop.DocAttributes
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
  public sealed class JSInterfaceAttribute : Attribute
  {
    public string OutputInterfaceName { get; set; }
    public string ParentClassNameOverride { get; set; }
    public bool GenerateAsClass { get; set; }
  }
}
