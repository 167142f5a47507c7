/*
 * Assembly-level attribute that takes an inline namespace name; the constructor stores nothing.
 */
using System;

namespace vc.cppcli.attributes.k;

[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
internal class CppInlineNamespaceAttribute : Attribute
{
	public CppInlineNamespaceAttribute(string name)
	{
	}
}
