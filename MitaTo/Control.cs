using System;

namespace MitaTo {
    /// <summary>what a server does now; each operation returns the server's HRESULT, E_POINTER once released</summary>
    public partial class IMitaToControl {
        ServerStandIn Server {
            get { return Module1.Unwrap<ServerStandIn>(m_pIMitaToControlPtr); }
        }
        /// <summary>the size in bytes of the disk's file</summary>
        public int GetDiskStatus(Guid p_guidDiskId, out ulong p_pullStatus) {
            p_pullStatus = 0;
            int hr_l = Server?.GetDiskStatus(p_guidDiskId, out p_pullStatus) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }

        /// <summary>1 while the storage runs, 0 when it is stopped</summary>
        public int GetStorageStatus(Guid p_guidDomainId, Guid p_guidStorageId, out uint p_pulStatus) {
            p_pulStatus = 0;
            int hr_l = Server?.GetStorageStatus(p_guidDomainId, p_guidStorageId, out p_pulStatus) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        /// <summary>starts the storage; p_pCallback is notified with the HRESULT as its code when it ran</summary>
        public int StartStorage(Guid p_guidDomainId, Guid p_guidStorageId, ISystemCallback p_pCallback) {
            int hr_l = Server?.RunStorage(p_guidDomainId, p_guidStorageId, true, p_pCallback) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        public int StopStorage(Guid p_guidDomainId, Guid p_guidStorageId, ISystemCallback p_pCallback) {
            int hr_l = Server?.RunStorage(p_guidDomainId, p_guidStorageId, false, p_pCallback) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        /// <summary>
        /// recovers every storage of the server; p_pCallback gets code 2 for progress (done, total)
        /// and ends with code 3, the HRESULT in the first parameter
        /// </summary>
        public int RecoveryAll(ISystemCallback p_pCallback) {
            int hr_l = Server?.RecoveryAll(p_pCallback) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
    }
}
