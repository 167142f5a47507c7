using System;

namespace MitaTo {
    public partial class API {
        /// <summary>
        /// connects p_pConnection to the server at p_strAddress and p_usPort and hands out its
        /// configuration and control; both are null when the HRESULT fails
        /// </summary>
        public static int Connect(Connection p_pConnection, string p_strAddress, ushort p_usPort, stcConnectionOptions p_pOptions, out IMitaToConfiguration p_ppConfiguration, out IMitaToControl p_ppControl) {
            int hr_l;
            IntPtr hConfiguration_l;
            IntPtr hControl_l;
            hr_l = ServerStandIn.Connect(p_pConnection.toConnectionPtr(), p_strAddress, p_usPort, p_pOptions, out hConfiguration_l, out hControl_l);
            GC.KeepAlive(p_pConnection);
            p_ppConfiguration = hr_l < 0 ? null : new IMitaToConfiguration(hConfiguration_l);
            p_ppControl = hr_l < 0 ? null : new IMitaToControl(hControl_l);
            return hr_l;
        }
        /// <summary>instances of this machine; no connection is needed</summary>
        public static int CreateInstance(string p_strName) {
            return ServerStandIn.CreateInstance(p_strName);
        }
        public static int DeleteInstance(string p_strName) {
            return ServerStandIn.DeleteInstance(p_strName);
        }
        public static int ResetInstance(string p_strName) {
            return ServerStandIn.ResetInstance(p_strName);
        }
        public static int EnumInstance(out string[] p_astrName) {
            return ServerStandIn.EnumInstance(out p_astrName);
        }
    }
}
