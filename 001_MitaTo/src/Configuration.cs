using System;

namespace MitaTo {
    /// <summary>what a server keeps; each operation returns the server's HRESULT, E_POINTER once released</summary>
    public partial class IMitaToConfiguration {
        ServerStandIn Server {
            get { return Module1.Unwrap<ServerStandIn>(m_pIMitaToConfigurationPtr); }
        }
        #region domains
        public int CreateDomain(stcDomainSettings p_pDomainSettings) {
            int hr_l = Server?.CreateDomain(p_pDomainSettings) ?? Module1.E_POINTER;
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
    }
}
