using System;
using MitaTo;
namespace MitaToAccess {
	/// <summary>the domain and storage that a WDomain works through</summary>
	internal class stcUDomainStoragePtr
	{
		public UDomain puDomain;
		public UStorage puStorage;
	}

	public partial class WDomain
	{
		#region Initialization
		/// <summary>
		/// Takes the native domain that Create built; the domain and storage wrappers hold their own
		/// references to its parts, and the schema stays owned by the native domain.
		/// </summary>
		public unsafe WDomain(IntPtr p_pWDomainPtr)
		{
			m_pWDomainPtr = p_pWDomainPtr;
			_MitaToAccess.WDomain* domain = (_MitaToAccess.WDomain*)p_pWDomainPtr.ToPointer();
			if (domain != null) {
				m_DomainStoragePtr = new stcUDomainStoragePtr();
				m_DomainStoragePtr.puDomain = new UDomain(new IntPtr(Module1.Wrap(Module1.Unwrap<object>(domain->hDomain))));
				m_DomainStoragePtr.puStorage = new UStorage(new IntPtr(Module1.Wrap(Module1.Unwrap<object>(domain->hStorage))));
				m_pSystemCallback = new WSystemCallback();
				m_pSchema = new TSchema(domain->pSchema);
			}
		}
		#endregion

		#region WDomain
		/// <summary>
		/// Nonzero while a connection of this process reaches the server at this address and port.
		/// </summary>
		public int IsConnected(string p_strAddress, ushort p_usPort)
		{
			lock (Module1.liveConnections) {
				return Module1.liveConnections.Contains(p_strAddress + ":" + p_usPort) ? 1 : 0;
			}
		}

		/// <summary>
		/// Opens the object with this id in the transaction; on a failing HRESULT the out object is
		/// null.
		/// </summary>
		public unsafe int Open<T>(out T p_ppObject, ObjectId p_oiObjectId, IntPtr p_hTransaction) where T : WObject
		{
			_MitaTo.UObject* pObject;
			int hr = Module1.OpenObject(m_DomainStoragePtr.puDomain.toUDomainPtr().ToPointer(), m_DomainStoragePtr.puStorage.toUStoragePtr().ToPointer(), p_oiObjectId, out pObject);
			if (hr < 0) { p_ppObject = null; return hr; }
			p_ppObject = (T)Activator.CreateInstance(typeof(T), true);
			p_ppObject.m_pDomain = this;
			p_ppObject.m_pWObjectPtr = (nint)pObject;
			p_ppObject.m_pUObject = new UObject(new IntPtr(pObject));
			return hr;
		}
		#endregion
	}
}
