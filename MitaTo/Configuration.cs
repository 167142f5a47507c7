/*
 * Gives each configuration operation a thin forwarder. The Server property fetches the
 * ServerStandIn behind m_pIMitaToConfigurationPtr, the method of the same name is called with the
 * arguments unchanged, and its HRESULT is returned as it is. No method here checks its input or
 * keeps state of its own, so every rule on ids, paths, descriptors and counts belongs to the
 * server. Each read has a matching write that takes the same record type, such as
 * stcStorageDiskOpen for GetDiskInfo and SetDiskInfo, so a record that was read can be edited and
 * sent back.
 */
using System;

namespace MitaTo {
    /// <summary>what a server keeps; each operation returns the server's HRESULT, E_POINTER once released</summary>
    public partial class IMitaToConfiguration {
        /// <summary>
        /// Looked up again on every access rather than cached, so each call goes through whatever
        /// m_pIMitaToConfigurationPtr holds at that moment, including the zero that yt leaves
        /// behind.
        /// </summary>
        ServerStandIn Server {
            get { return Module1.Unwrap<ServerStandIn>(m_pIMitaToConfigurationPtr); }
        }
        #region domains
        public int CreateDomain(stcDomainSettings p_pDomainSettings) {
            // When Server is null, the ?. skips the call and the ?? turns the missing result into
            // E_POINTER. Otherwise the server's HRESULT passes through with no check or
            // translation, and every method below follows this same shape.
            int hr_l = Server?.CreateDomain(p_pDomainSettings) ?? Module1.E_POINTER;
            // Keeps the wrapper reachable until the server call has returned. Every method in the
            // class ends with this step, after the HRESULT is in hand.
            GC.KeepAlive(this);
            return hr_l;
        }
        public int JoinDomain(stcDomainSettings p_pDomainSettings) {
            int hr_l = Server?.JoinDomain(p_pDomainSettings) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        public int LeaveDomain(Guid p_guidDomainId) {
            int hr_l = Server?.LeaveDomain(p_guidDomainId) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        public int GetDomainInfo(Guid p_guidDomainId, out stcDomainSettings p_pDomainSettings) {
            // Preset because the out argument is only assigned when Server is non-null. C#
            // requires it to be definitely assigned, and a skipped call then hands the caller null
            // rather than anything stale.
            p_pDomainSettings = null;
            int hr_l = Server?.GetDomainInfo(p_guidDomainId, out p_pDomainSettings) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        public int SetDomainInfo(stcDomainSettings p_pDomainSettings) {
            int hr_l = Server?.SetDomainInfo(p_pDomainSettings) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        public int EnumDomain(out stcDomainSettings[] p_apDomainSettings) {
            p_apDomainSettings = null;
            // On E_POINTER the array stays null, not empty, so a caller that loops over it must
            // check the HRESULT or null first.
            int hr_l = Server?.EnumDomain(out p_apDomainSettings) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        #endregion

        #region disks
        public int CreateDisk(stcStorageDiskCreate p_pDiskCreate) {
            int hr_l = Server?.CreateDisk(p_pDiskCreate) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        /// <summary>
        /// AttachDisk takes the same stcStorageDiskOpen that EnumDisk and GetDiskInfo return, while
        /// DetachDisk needs only the disk's Guid.
        /// </summary>
        public int AttachDisk(stcStorageDiskOpen p_pDiskOpen) {
            int hr_l = Server?.AttachDisk(p_pDiskOpen) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        public int DetachDisk(Guid p_guidDiskId) {
            int hr_l = Server?.DetachDisk(p_guidDiskId) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        public int EnumDisk(out stcStorageDiskOpen[] p_apDiskOpen) {
            p_apDiskOpen = null;
            int hr_l = Server?.EnumDisk(out p_apDiskOpen) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        public int GetDiskInfo(Guid p_guidDiskId, out stcStorageDiskOpen p_pDiskOpen) {
            p_pDiskOpen = null;
            int hr_l = Server?.GetDiskInfo(p_guidDiskId, out p_pDiskOpen) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        public int SetDiskInfo(stcStorageDiskOpen p_pDiskOpen) {
            int hr_l = Server?.SetDiskInfo(p_pDiskOpen) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        #endregion

        #region storages
        /// <summary>creates the storage in the domain, or updates it</summary>
        public int SetStorageInfo(Guid p_guidDomainId, stcStorageSettings p_pStorageSettings) {
            // The domain id is passed beside the settings, so the same stcStorageSettings can be
            // sent to more than one domain.
            int hr_l = Server?.SetStorageInfo(p_guidDomainId, p_pStorageSettings) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        /// <summary>
        /// Storage settings are looked up by the pair of domain id and storage id; the storage id
        /// alone is not passed.
        /// </summary>
        public int GetStorageInfo(Guid p_guidDomainId, Guid p_guidStorageId, out stcStorageSettings p_pStorageSettings) {
            p_pStorageSettings = null;
            int hr_l = Server?.GetStorageInfo(p_guidDomainId, p_guidStorageId, out p_pStorageSettings) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        #endregion

        #region schema
        /// <summary>reads the definition file at p_strBdtdPath into the domain's schema</summary>
        public int ExtendSchema(Guid p_guidDomainId, string p_strBdtdPath) {
            // The path goes to the server unchanged; no existence check or normalisation happens
            // on this side.
            int hr_l = Server?.ExtendSchema(p_guidDomainId, p_strBdtdPath) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        #endregion

        #region server infos
        public int AddServerInfo(Guid p_guidDomainId, ushort p_usStorageId, ushort p_usServerId, stcServerInfo p_pServerInfo) {
            // Server infos are keyed by the domain Guid plus ushort storage and server numbers,
            // not by the storage Guid used in SetStorageInfo. RemoveServerInfo needs the same
            // three keys to find an entry.
            int hr_l = Server?.AddServerInfo(p_guidDomainId, p_usStorageId, p_usServerId, p_pServerInfo) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        public int RemoveServerInfo(Guid p_guidDomainId, ushort p_usStorageId, ushort p_usServerId) {
            int hr_l = Server?.RemoveServerInfo(p_guidDomainId, p_usStorageId, p_usServerId) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        public int RemoveAllServerInfo(Guid p_guidDomainId) {
            // Takes only the domain id, so the storage and server numbers that AddServerInfo used
            // play no part in the call.
            int hr_l = Server?.RemoveAllServerInfo(p_guidDomainId) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        #endregion

        #region bindings
        public int InsertBinding(stcBinding p_pBinding) {
            int hr_l = Server?.InsertBinding(p_pBinding) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        /// <summary>removes the binding of the same service type, address, port and host name</summary>
        public int RemoveBinding(stcBinding p_pBinding) {
            int hr_l = Server?.RemoveBinding(p_pBinding) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        public int RemoveAllBinding(ushort p_usServiceType) {
            // RemoveAllBinding and EnumBinding select by service type alone, whereas InsertBinding
            // and RemoveBinding carry everything inside one stcBinding.
            int hr_l = Server?.RemoveAllBinding(p_usServiceType) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        public int EnumBinding(ushort p_usServiceType, out stcBinding[] p_apBinding) {
            p_apBinding = null;
            int hr_l = Server?.EnumBinding(p_usServiceType, out p_apBinding) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        /// <summary>the address and port of the configuration service itself</summary>
        public int SetConfigBinding(stcBinding p_pBinding) {
            int hr_l = Server?.SetConfigBinding(p_pBinding) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        #endregion

        #region security
        public int GetSecurity(ushort p_usType, out string p_strSecurityDescriptor) {
            p_strSecurityDescriptor = null;
            // Descriptors travel as strings in both directions, and p_usType picks which one. The
            // configuration service's own descriptor uses the separate calls below, which take no
            // type.
            int hr_l = Server?.GetSecurity(p_usType, out p_strSecurityDescriptor) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        public int SetSecurity(ushort p_usType, string p_strSecurityDescriptor) {
            int hr_l = Server?.SetSecurity(p_usType, p_strSecurityDescriptor) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        /// <summary>back to the server's default descriptor</summary>
        public int DefaultSecurity(ushort p_usType) {
            int hr_l = Server?.DefaultSecurity(p_usType) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        public int SetConfigSecurity(string p_strSecurityDescriptor) {
            int hr_l = Server?.SetConfigSecurity(p_strSecurityDescriptor) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        public int DefaultConfigSecurity() {
            int hr_l = Server?.DefaultConfigSecurity() ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        #endregion

        #region limits
        public int GetMaxConnectionCount(ushort p_usType, out uint p_pulMaxConnectionCount) {
            // Preset to 0, so a call that never reached the server reads as a limit of 0. Only the
            // HRESULT tells that apart from a real 0.
            p_pulMaxConnectionCount = 0;
            int hr_l = Server?.GetMaxConnectionCount(p_usType, out p_pulMaxConnectionCount) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        public int SetMaxConnectionCount(ushort p_usType, uint p_ulMaxConnectionCount) {
            int hr_l = Server?.SetMaxConnectionCount(p_usType, p_ulMaxConnectionCount) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        public int GetThreadCounts(ushort p_usType, out uint p_pulCommunicationThreadCount, out uint p_pulWorkerThreadCount) {
            // Both counts are zeroed in one chained assignment, for the same definite-assignment
            // reason as the single out values above.
            p_pulCommunicationThreadCount = p_pulWorkerThreadCount = 0;
            int hr_l = Server?.GetThreadCounts(p_usType, out p_pulCommunicationThreadCount, out p_pulWorkerThreadCount) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        public int SetThreadCounts(ushort p_usType, uint p_ulCommunicationThreadCount, uint p_ulWorkerThreadCount) {
            // Both thread counts are sent in one call. To change just one, read both with
            // GetThreadCounts and send the other back unchanged.
            int hr_l = Server?.SetThreadCounts(p_usType, p_ulCommunicationThreadCount, p_ulWorkerThreadCount) ?? Module1.E_POINTER;
            GC.KeepAlive(this);
            return hr_l;
        }
        #endregion
    }
}
