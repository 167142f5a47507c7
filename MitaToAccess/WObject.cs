/*
 * Wraps a native object pointer together with its owning WDomain and a MitaTo.UObject, and
 * releases native state through Dispose. IsOfType compares sorted class lists in a single merge
 * walk, and SortObjectById orders an array through WObject.Compare.
 */
using System;

namespace MitaToAccess
{
	public partial class WObject : System.IDisposable
	{
		internal WDomain m_pDomain;

		internal nint m_pWObjectPtr;

		internal MitaTo.UObject m_pUObject;

		private void DestroyObject()
		{
			mp();
		}

		public WDomain GetDomain()
		{
			return m_pDomain;
		}

		public nint toWObjectPtr()
		{
			return m_pWObjectPtr;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool IsOfType(uint[] p_aulClassesType, uint[] p_aulClassesQuery)
		{
			// Both arrays must be sorted ascending. The method returns true when every entry of
			// p_aulClassesType appears in p_aulClassesQuery. Example: type {2,5} against query
			// {1,2,3,5} matches, while type {2,4} against {2,5} fails at 4. An empty type array
			// returns true, and a repeated type value needs its own repeated query entry.
			if (p_aulClassesType == null || p_aulClassesQuery == null)
			{
				return false;
			}
			int queryIndex = 0;
			for (int typeIndex = 0; typeIndex < p_aulClassesType.Length; typeIndex++)
			{
				uint classType = p_aulClassesType[typeIndex];
				while (queryIndex < p_aulClassesQuery.Length && p_aulClassesQuery[queryIndex] < classType)
				{
					queryIndex++;
				}
				if (queryIndex >= p_aulClassesQuery.Length || p_aulClassesQuery[queryIndex] != classType)
				{
					return false;
				}
				queryIndex++;
			}
			return true;
		}

		public MitaTo.UObject GetObject()
		{
			return m_pUObject;
		}

		public static void SortObjectById(WObject[] p_apObject)
		{
			System.Array.Sort(p_apObject, new System.Comparison<WObject>(Module1.CompareObjectsById));
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			// Both branches end in the same release call; disposing only decides whether it is
			// reached through DestroyObject.
			if (disposing)
			{
				DestroyObject();
				return;
			}
			mp();
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
}
