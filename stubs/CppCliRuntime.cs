// Stand-in for the C++/CLI runtime support that the native build of MitaToAccess linked in
// (module load and unload bookkeeping). Plain declarations: nothing here starts a CRT.
using System;

namespace CrtImplementationDetails {
    internal enum Progress { NotStarted, Started, Finished }

    internal class ModuleLoadException : Exception {
        public ModuleLoadException(string message) : base(message) { }
        public ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
    }

    internal class ModuleLoadExceptionHandlerException : ModuleLoadException {
        public Exception NestedException;
        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException) {
            NestedException = nestedException;
        }
    }

    internal class ModuleUninitializer {
        internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();
        internal void AddHandler(EventHandler handler) {
            AppDomain.CurrentDomain.ProcessExit += handler;
        }
    }

    internal struct LanguageSupport { public long handleSlot; }

    internal class ThisModule { }
}

namespace CppImplementationDetails {
    internal struct __clr_placement_new_t { }
}

internal struct ExtraBlock { public long handleSlot; }

internal enum __scrt_native_startup_state { uninitialized, initializing, initialized }

internal partial class Module1 {
    internal static uint __scrt_native_dllmain_reason = uint.MaxValue;
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;
    internal static bool dq, dw, dn, dt;
    internal static int dr;
    internal unsafe static delegate*<void>* fq;
    internal unsafe static delegate*<void>* fu;
    internal static ulong fr;
    static object fiberObject;

    internal static bool hk() { return dn; }
    internal static bool hl() { return dt; }
    internal static void ho() { dn = true; }
    internal unsafe static void ic(CrtImplementationDetails.LanguageSupport* h) { dn = true; }
    internal static void ig() { dn = false; }
    internal static void iu(object value) { fiberObject = value; }
    internal static object iv() { return fiberObject; }
    internal static void iw() { fiberObject = null; }
    /// <summary>
    /// The body is empty here, so nothing runs on application exit, whereas the C++/CLI runtime's
    /// exit callback runs the registered exit functions.
    /// </summary>
    internal static void _app_exit_callback() { }
    internal static void _exit_callback() { }
}
