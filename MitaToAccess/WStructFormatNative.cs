using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace MitaToAccess
{
	/// <summary>
	/// aulFormat[0] is the block size; entry i + 1 is the byte offset of the i-th public field in
	/// declaration order. Numbers are written by value, strings as pointers to native copies.
	/// </summary>
	public partial class WStructFormat
	{
		/// <summary>
		/// The string copies that each native block holds, released by FreeNative.
		/// </summary>
		static Dictionary<IntPtr, List<IntPtr>> s_StringCopies = new Dictionary<IntPtr, List<IntPtr>>();

		static FieldInfo[] Fields(Object p_pStruct)
		{
			return p_pStruct.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
		}

		public unsafe void ManagedToNative(byte* p_pMemory, Object p_pStruct)
		{
			FieldInfo[] fields = Fields(p_pStruct);
			List<IntPtr> strings = new List<IntPtr>();
			for (int i = 0; i < fields.Length; i++)
			{
				byte* p = p_pMemory + aulFormat[i + 1];
				switch (fields[i].GetValue(p_pStruct))
				{
					case string s: IntPtr copy = Marshal.StringToHGlobalUni(s); strings.Add(copy); *(IntPtr*)p = copy; break;
					case bool v: *p = v ? (byte)1 : (byte)0; break;
					case sbyte v: *(sbyte*)p = v; break;
					case byte v: *p = v; break;
					case short v: *(short*)p = v; break;
					case ushort v: *(ushort*)p = v; break;
					case char v: *(char*)p = v; break;
					case int v: *(int*)p = v; break;
					case uint v: *(uint*)p = v; break;
					case long v: *(long*)p = v; break;
					case ulong v: *(ulong*)p = v; break;
					case float v: *(float*)p = v; break;
					case double v: *(double*)p = v; break;
					case Guid v: *(Guid*)p = v; break;
					case null: *(IntPtr*)p = IntPtr.Zero; break;
				}
			}
			lock (s_StringCopies) s_StringCopies[new IntPtr(p_pMemory)] = strings;
		}

		/// <summary>
		/// Releases the string copies that ManagedToNative made for this block.
		/// </summary>
		public unsafe void FreeNative(void* p_pMemory)
		{
			List<IntPtr> strings;
			lock (s_StringCopies)
			{
				if (!s_StringCopies.Remove(new IntPtr(p_pMemory), out strings)) return;
			}
			foreach (IntPtr copy in strings) Marshal.FreeHGlobal(copy);
		}

		public unsafe void NativeToManaged(Object p_pStruct, void* p_pMemory)
		{
			FieldInfo[] fields = Fields(p_pStruct);
			for (int i = 0; i < fields.Length; i++)
			{
				byte* p = (byte*)p_pMemory + aulFormat[i + 1];
				Type t = fields[i].FieldType;
				object v =
					t == typeof(string) ? Marshal.PtrToStringUni(*(IntPtr*)p) :
					t == typeof(bool) ? *p != 0 :
					t == typeof(sbyte) ? *(sbyte*)p :
					t == typeof(byte) ? *p :
					t == typeof(short) ? *(short*)p :
					t == typeof(ushort) ? *(ushort*)p :
					t == typeof(char) ? *(char*)p :
					t == typeof(int) ? *(int*)p :
					t == typeof(uint) ? *(uint*)p :
					t == typeof(long) ? *(long*)p :
					t == typeof(ulong) ? *(ulong*)p :
					t == typeof(float) ? *(float*)p :
					t == typeof(double) ? *(double*)p :
					t == typeof(Guid) ? *(Guid*)p : (object)null;
				fields[i].SetValue(p_pStruct, v);
			}
		}
	}
}
