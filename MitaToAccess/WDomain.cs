/*
 * Wraps a natively allocated domain block in a managed WDomain and forwards its work to a shared
 * storage-pointer structure. Create builds the 152-byte native block and Destroy tears it down.
 * Name lookups go through puDomain, while transactions, wait objects and last-error reporting go
 * through puStorage. OpenNamedObject chains a single-name lookup into Open<T>.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using MitaTo;
namespace MitaToAccess {
	public partial class WDomain : IDisposable
	{
		#region Initialization
		/// <summary>
		/// Allocates 152 bytes and constructs the domain in place. If allocation returns null, the
		/// returned wrapper holds a zero pointer instead of failing.
		/// </summary>
		public static unsafe WDomain Create()
		{
			_MitaToAccess.WDomain* memory = (_MitaToAccess.WDomain*)Module1.AllocateMemory(152UL);
			_MitaToAccess.WDomain* domain;
			bool constructed = false;
			try {
				if (memory != null) {
					domain = Module1.CreateDomainCopy(memory);
				}
				else {
					domain = null;
				}
				constructed = true;
			}
			finally {
				// Reached only when CreateDomainCopy threw, so the raw block is freed with the
				// same 152-byte size it was allocated with.
				if (!constructed) {
					Module1.delete(memory, 152UL);
				}
			}
			return new WDomain(new IntPtr(domain));
		}

		public static unsafe void Destroy(WDomain p_pWDomain)
		{
			_MitaToAccess.WDomain* domain = (_MitaToAccess.WDomain*)p_pWDomain.m_pWDomainPtr.ToPointer();
			// A zero pointer, such as one from a failed allocation in Create, is skipped.
			// Otherwise the domain is finalized before its 152 bytes are returned.
			if (domain != null) {
				Module1.FinalizeDomain(domain);
				Module1.delete(domain, 152UL);
			}
		}

		public IntPtr toWDomainPtr() {
			return m_pWDomainPtr;
		}
		#endregion

		#region WDomain
		public int Reconnect(string p_strAddress, ushort p_usPort, stcConnectionOptions p_pOptions)
		{
			return unchecked((int)0x80004001);//E_NOTIMPL;
		}
		#endregion

		#region WDomain
		public TSchema GetSchema()
		{
			return m_pSchema;
		}
		#endregion

		#region WDomain
		public int QueryNamedObjectId(Guid[] p_aguidName, out ObjectId[] p_aoiObjectId)
		{
			// The out array must be definitely assigned before it can be passed by ref; the callee
			// replaces the null.
			p_aoiObjectId = null;
			return m_DomainStoragePtr.puDomain.QueryNamedObjectId(p_aguidName, ref p_aoiObjectId);
		}

		public int QueryNamedObjectLink(Guid[] p_aguidName, out stcObjectLink[] p_paObjectLink)
		{
			p_paObjectLink = null;
			return m_DomainStoragePtr.puDomain.QueryNamedObjectLink(p_aguidName, ref p_paObjectLink);
		}

		public int QueryNamedObject(Guid[] p_aguidName, out stcObjectLinkNamed[] p_paObjectLinkNamed)
		{
			p_paObjectLinkNamed = null;
			return m_DomainStoragePtr.puDomain.QueryNamedObject(p_aguidName, ref p_paObjectLinkNamed);
		}

		public int QueryNamedObjectMultiple(uint p_ulFirst, uint p_ulLength, out stcObjectLinkNamed[] p_paObjectLinkNamed)
		{
			p_paObjectLinkNamed = null;
			return m_DomainStoragePtr.puDomain.QueryNamedObjectMultiple(p_ulFirst, p_ulLength, ref p_paObjectLinkNamed);
		}
		#endregion

		#region WDomain
		public int OpenNamedObject<T>(out T p_ppObject, Guid p_guidName, IntPtr p_hTransaction) where T : WObject
		{
			int hr;
			// Wraps the one name in a one-element array, because the lookup works on arrays of
			// names.
			Guid[] rgarySearch = new Guid[1];
			rgarySearch[0] = p_guidName;
			ObjectId[] rgoidResult = null;
			hr = m_DomainStoragePtr.puDomain.QueryNamedObjectId(rgarySearch, ref rgoidResult);
			// A negative HRESULT means failure, so for example 0x80004005 read as int stops here
			// with a null object. A zero or positive value continues to Open<T> with the first id
			// found.
			if (hr < 0) { p_ppObject = null; return hr; }
			return Open<T>(out p_ppObject, rgoidResult[0], p_hTransaction);
		}
		#endregion

		#region WDomain
		public IntPtr CreateTransaction()
		{
			return m_DomainStoragePtr.puStorage.CreateActionGroup();
		}

		public void DestroyTransaction(IntPtr p_hTransaction)
		{
			m_DomainStoragePtr.puStorage.DestroyActionGroup(p_hTransaction);
		}

		public IntPtr CreateWaitObject()
		{
			return m_DomainStoragePtr.puStorage.CreateWaitObject();
		}

		public void DestroyWaitObject(IntPtr p_hWaitObject)
		{
			m_DomainStoragePtr.puStorage.DestroyWaitObject(p_hWaitObject);
		}

		public IntPtr WaitableHandle(IntPtr p_hWaitObject)
		{
			return m_DomainStoragePtr.puStorage.WaitableHandle(p_hWaitObject);
		}

		public int ExecuteWait(IntPtr p_hWaitObject)
		{
			return m_DomainStoragePtr.puStorage.ExecuteWait(p_hWaitObject);
		}

		public int ExecuteResult(IntPtr p_hWaitObject)
		{
			return m_DomainStoragePtr.puStorage.ExecuteResult(p_hWaitObject);
		}
		#endregion

		#region WDomain
		public UDomain GetDomain(string p_strAddress, ushort p_usPort)
		{
			UDomain domain;

			// An IsConnected result of 0 for this address and port yields null; any other result
			// returns the shared puDomain.
			if (IsConnected(p_strAddress, p_usPort) == 0)
			{
				domain = null;
			}
			else
			{
				domain = m_DomainStoragePtr.puDomain;
			}
			return domain;
		}

		public void GetLastError(out ObjectId p_poiObjectId, out int p_phrLastError)
		{
			// Both outputs start from default(ObjectId) and 0, so callers still see those values
			// if storage writes nothing back.
			p_poiObjectId = default(ObjectId);
			p_phrLastError = 0;
			m_DomainStoragePtr.puStorage.GetLastError(ref p_poiObjectId, ref p_phrLastError);
		}
		#endregion

		#region IDisposable
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region WDomain
		/// <summary>
		/// Native domain pointer given to the constructor by Create. Destroy and toWDomainPtr read
		/// it, and it is zero when allocation failed.
		/// </summary>
		internal IntPtr m_pWDomainPtr;
        internal stcUDomainStoragePtr m_DomainStoragePtr;
        internal WSystemCallback m_pSystemCallback;
        internal MitaTo.TSchema m_pSchema;
        #endregion WDomain
	}
}
