/*
 * Assembly-level attribute that may be applied many times; its constructor discards the name
 * argument.
 */
using System;

namespace vc.cppcli.attributes.h
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(String name)
        {
        }
    }
}
