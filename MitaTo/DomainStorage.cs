/*
 * Exposes named-object queries on UDomain and action-group, wait-object and last-error calls on
 * UStorage. Each call passes the wrapper's handle to Module1. The three UDomain query methods all
 * go through QueryNamed and differ only in how much of each stcObjectLinkNamed they hand back.
 */
using System;

namespace MitaTo {
    public partial class UDomain {
        public unsafe int QueryNamedObjectId(Guid[] p_aguidName, ref ObjectId[] p_aoiObjectId) {
            int hr_l;
            stcObjectLinkNamed[] aNamed_l;
            hr_l = Module1.QueryNamed(m_pUDomainPtr.ToPointer(), p_aguidName, out aNamed_l);
            GC.KeepAlive(this);
            // The ref array is replaced only when QueryNamed succeeds; otherwise the caller's
            // array is left as it was. QueryNamedObject is different, because it passes the
            // caller's array straight in as QueryNamed's out argument.
            if (hr_l >= 0) {
                // ConvertAll keeps the order of aNamed_l, so entry i of the result comes from
                // entry i of what QueryNamed returned.
                p_aoiObjectId = Array.ConvertAll(aNamed_l, n => new ObjectId(n.oiObjectId));
            }
            return hr_l;
        }
        public unsafe int QueryNamedObjectLink(Guid[] p_aguidName, ref stcObjectLink[] p_paObjectLink) {
            int hr_l;
            stcObjectLinkNamed[] aNamed_l;
            hr_l = Module1.QueryNamed(m_pUDomainPtr.ToPointer(), p_aguidName, out aNamed_l);
            GC.KeepAlive(this);
            if (hr_l >= 0) {
                p_paObjectLink = Array.ConvertAll(aNamed_l, n => new stcObjectLink(n.oiObjectId, n.aulClassId));
            }
            return hr_l;
        }
        public unsafe int QueryNamedObject(Guid[] p_aguidName, ref stcObjectLinkNamed[] p_paObjectLinkNamed) {
            int hr_l;
            hr_l = Module1.QueryNamed(m_pUDomainPtr.ToPointer(), p_aguidName, out p_paObjectLinkNamed);
            GC.KeepAlive(this);
            return hr_l;
        }
        /// <summary>named objects from index p_ulFirst, at most p_ulLength of them</summary>
        public unsafe int QueryNamedObjectMultiple(uint p_ulFirst, uint p_ulLength, ref stcObjectLinkNamed[] p_paObjectLinkNamed) {
            int hr_l;
            hr_l = Module1.QueryNamedMultiple(m_pUDomainPtr.ToPointer(), p_ulFirst, p_ulLength, out p_paObjectLinkNamed);
            GC.KeepAlive(this);
            return hr_l;
        }
    }
    public partial class UStorage {
        public unsafe IntPtr CreateActionGroup() {
            IntPtr hActionGroup_l;
            hActionGroup_l = Module1.CreateActionGroup(m_pUStoragePtr.ToPointer());
            GC.KeepAlive(this);
            return hActionGroup_l;
        }
        public unsafe void DestroyActionGroup(IntPtr p_hActionGroup) {
            Module1.DestroyActionGroup(m_pUStoragePtr.ToPointer(), p_hActionGroup);
            GC.KeepAlive(this);
        }
        public IntPtr CreateWaitObject() {
            // Made without the storage handle; only the later ExecuteWait call ties a wait object
            // to a storage.
            return Module1.CreateWaitObject();
        }
        public void DestroyWaitObject(IntPtr p_hWaitObject) {
            Module1.DestroyWaitObject(p_hWaitObject);
        }
        /// <summary>the wait object is itself the handle that is signalled when it has run</summary>
        public IntPtr WaitableHandle(IntPtr p_hWaitObject) {
            // Returns its argument unchanged. No lookup takes place, so a handle that was never
            // created comes back exactly as given.
            return p_hWaitObject;
        }
        public unsafe int ExecuteWait(IntPtr p_hWaitObject) {
            int hr_l;
            hr_l = Module1.ExecuteWait(m_pUStoragePtr.ToPointer(), p_hWaitObject);
            GC.KeepAlive(this);
            return hr_l;
        }
        public int ExecuteResult(IntPtr p_hWaitObject) {
            return Module1.ExecuteResult(p_hWaitObject);
        }
        public unsafe void GetLastError(ref ObjectId p_poiObjectId, ref int p_phrLastError) {
            // Both ref values are overwritten from the StorageState behind m_pUStoragePtr. The
            // method returns no HRESULT of its own.
            Module1.StorageState pStorage_l = Module1.Unwrap<Module1.StorageState>(m_pUStoragePtr);
            p_poiObjectId = new ObjectId(pStorage_l.oiLastError);
            p_phrLastError = pStorage_l.hrLastError;
            GC.KeepAlive(this);
        }
    }
}
