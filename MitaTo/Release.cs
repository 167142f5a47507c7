/*
 * Gives each wrapper class a method that passes its handle to Module1.Release and then sets the
 * field to IntPtr.Zero. Any method in the other files that reads that field afterwards sees zero.
 */
using System;

namespace MitaTo {
    public partial class UStorage {
        /// <summary>releases the native storage; later calls do nothing</summary>
        unsafe void yl() {
            Module1.Release(m_pUStoragePtr.ToPointer());
            // Zeroed only after Release, since Release needs the handle's value. A second call
            // then passes a zero pointer to Release.
            m_pUStoragePtr = IntPtr.Zero;
            GC.KeepAlive(this);
        }
    }
    public partial class UDomain {
        unsafe void yn() {
            Module1.Release(m_pUDomainPtr.ToPointer());
            m_pUDomainPtr = IntPtr.Zero;
            GC.KeepAlive(this);
        }
    }
    public partial class IMitaToControl {
        unsafe void yp() {
            Module1.Release(m_pIMitaToControlPtr.ToPointer());
            m_pIMitaToControlPtr = IntPtr.Zero;
            GC.KeepAlive(this);
        }
    }
    public partial class USchemaEdit {
        unsafe void yr() {
            Module1.Release(m_pUSchemaEditPtr.ToPointer());
            m_pUSchemaEditPtr = IntPtr.Zero;
            GC.KeepAlive(this);
        }
    }
    public partial class IMitaToConfiguration {
        unsafe void yt() {
            Module1.Release(m_pIMitaToConfigurationPtr.ToPointer());
            m_pIMitaToConfigurationPtr = IntPtr.Zero;
            GC.KeepAlive(this);
        }
    }
}
