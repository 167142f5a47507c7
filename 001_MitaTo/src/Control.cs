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
    }
}
