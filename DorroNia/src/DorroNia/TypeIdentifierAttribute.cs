using System;

namespace DorroNia
{
	/// <summary>
	/// Takes the place of System.Runtime.InteropServices.TypeIdentifierAttribute for the declarations
	/// in this namespace, so that they build as ordinary types of this assembly that the plug-ins and
	/// their hosts share. The real attribute marks embedded interop types, which other assemblies
	/// can't name and which Mono, having no type equivalence, can't match between assemblies.
	/// </summary>
	[AttributeUsage(AttributeTargets.Interface | AttributeTargets.Struct, Inherited = false)]
	public sealed class TypeIdentifierAttribute : Attribute
	{
		public TypeIdentifierAttribute()
		{
		}

		public TypeIdentifierAttribute(string scope, string identifier)
		{
		}
	}
}
