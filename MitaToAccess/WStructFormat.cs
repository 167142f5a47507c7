/*
 * An attribute that carries a uint format array for a class or struct and uses it to copy
 * instances to and from native memory. ManagedToNative sizes its malloc block from aulFormat[0].
 */
using System;

namespace MitaToAccess
{
	#region WStructFormat
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	public partial class WStructFormat : Attribute
	{
		public uint[] aulFormat;

		public WStructFormat(uint[] p_aulFormat)
		{
			aulFormat = p_aulFormat;
		}

        public unsafe IntPtr ManagedToNative(Object p_pStruct)
		{
            byte* p_pMemory = (byte*)Module1.malloc(aulFormat[0]);
			ManagedToNative(p_pMemory, p_pStruct);
			return new IntPtr(p_pMemory);
		}

        public unsafe void FreeNative(IntPtr p_pMemory)
		{
			// The pointer overload of FreeNative runs while the block is still valid, before
			// FreeMemory releases the block itself.
			FreeNative(p_pMemory.ToPointer());
			Module1.FreeMemory(p_pMemory.ToPointer());
		}

        public unsafe void NativeToManaged(Object p_pStruct, IntPtr p_pMemory)
		{
			this.NativeToManaged(p_pStruct, p_pMemory.ToPointer());
		}
	}
	#endregion
}
