// Stand-in for the native MitaTo engine (the C++ half of MitaTo and MitaToAccess, which cannot be had).
// It keeps its state in this process: native objects are plain blocks, and what they own is
// reached through GC handles. Nothing is written to disk.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using MitaTo;

internal partial class Module1 {
    internal const int S_OK = 0;
    internal const int E_POINTER = unchecked((int)0x80004003);
    internal const int E_INVALIDARG = unchecked((int)0x80070057);
    internal const uint ERROR_FILE_NOT_FOUND = 2;
    internal const uint ERROR_ALREADY_EXISTS = 183;
    internal const uint ERROR_NOT_FOUND = 1168;

    /// <summary>maps the Windows C runtime that DllImport names to this machine's C library</summary>
    [ModuleInitializer]
    internal static void RegisterNativeResolver() {
        NativeLibrary.SetDllImportResolver(typeof(Module1).Assembly, (name, assembly, path) =>
            name.StartsWith("api-ms-win-crt", StringComparison.OrdinalIgnoreCase) ? NativeLibrary.Load("libc.so.6") : IntPtr.Zero);
    }

    #region handles
    internal unsafe static void* Wrap(object p_Target) {
        return GCHandle.ToIntPtr(GCHandle.Alloc(p_Target)).ToPointer();
    }
    internal unsafe static T Unwrap<T>(void* p_Handle) where T : class {
        return p_Handle == null ? null : (T)GCHandle.FromIntPtr(new IntPtr(p_Handle)).Target;
    }
    internal static T Unwrap<T>(IntPtr p_Handle) where T : class {
        return p_Handle == IntPtr.Zero ? null : (T)GCHandle.FromIntPtr(p_Handle).Target;
    }
    /// <summary>releases the native object behind a handle; a null handle is skipped</summary>
    internal unsafe static void Release(void* p_Handle) {
        if (p_Handle != null) {
            GCHandle.FromIntPtr(new IntPtr(p_Handle)).Free();
        }
    }
    #endregion

    #region memory
    internal unsafe static partial void* AllocateMemory(ulong p0) {
        return NativeMemory.AllocZeroed((nuint)p0);
    }
    internal unsafe static partial void delete(void* p0, ulong p1) {
        NativeMemory.Free(p0);
    }
    #endregion

    #region Connection
    /// <summary>servers ("address:port") that live connections of this process reach</summary>
    internal static readonly List<string> liveConnections = new List<string>();

    internal unsafe static _MitaTo.Connection* ro(_MitaTo.Connection* p) {
        p->hServers = new IntPtr(Wrap(new List<string>()));
        return p;
    }
    internal unsafe static void rn(_MitaTo.Connection* p) {
        lock (liveConnections) {
            foreach (string strServer_l in Unwrap<List<string>>(p->hServers)) {
                liveConnections.Remove(strServer_l);
            }
        }
        Release(p->hServers.ToPointer());
        p->hServers = IntPtr.Zero;
    }
    #endregion

    #region TSchema
    internal unsafe static _MitaTo.TSchema* rm(_MitaTo.TSchema* p) {
        *p = default(_MitaTo.TSchema);
        return p;
    }
    internal unsafe static void rl(_MitaTo.TSchema* p, uint p_ulClassPoolSize, uint p_ulAttributePoolSize, uint p_ulNamePoolSize) {
        p->ulClassPoolSize = p_ulClassPoolSize;
        p->ulAttributePoolSize = p_ulAttributePoolSize;
        p->ulNamePoolSize = p_ulNamePoolSize;
        p->bOpen = 1;
    }
    /// <summary>closes the schema</summary>
    internal unsafe static void rk(_MitaTo.TSchema* p) {
        p->bOpen = 0;
    }
    /// <summary>drops the loaded schema text</summary>
    internal unsafe static void rj(_MitaTo.TSchema* p) {
        Release(p->hSchema.ToPointer());
        p->hSchema = IntPtr.Zero;
    }
    internal unsafe static void ri(_MitaTo.TSchema* p) {
        p->ulClassPoolSize = p->ulAttributePoolSize = p->ulNamePoolSize = 0;
    }
    #endregion

    #region BitFlagSet
    internal unsafe static _MitaTo.BitFlagSet* oo(_MitaTo.BitFlagSet* p) {
        ulong ullSize_l = (ulong)sizeof(_MitaTo.BitFlagSet) + p->ulCount * (ulong)sizeof(_MitaTo.BitFlagSetSingle);
        void* pCopy_l = malloc(ullSize_l);
        Buffer.MemoryCopy(p, pCopy_l, ullSize_l, ullSize_l);
        return (_MitaTo.BitFlagSet*)pCopy_l;
    }
    internal unsafe static _MitaTo.BitFlagSetSingle* agq(_MitaTo.BitFlagSet* p) {
        return (_MitaTo.BitFlagSetSingle*)(p + 1);
    }
    internal unsafe static _MitaTo.BitFlagSetSingle* tk(_MitaTo.BitFlagSet* p) {
        return agq(p) + p->ulCount;
    }
    internal unsafe static _MitaTo.BitFlagSetSingle* agp(_MitaTo.BitFlagSetSingle* p) {
        return p + 1;
    }
    internal unsafe static _MitaTo.BitFlagSetSingle* sz(_MitaTo.BitFlagSet* p, uint p_ulClassId) {
        for (_MitaTo.BitFlagSetSingle* pSingle_l = agq(p); pSingle_l < tk(p); pSingle_l++) {
            if (pSingle_l->ulClassId == p_ulClassId) {
                return pSingle_l;
            }
        }
        return null;
    }
    internal unsafe static uint tf(_MitaTo.BitFlagSetSingle* p) {
        return p->ulClassId;
    }
    internal unsafe static void te(_MitaTo.BitFlagSetSingle* p, uint p_ulIndex) {
        if (p_ulIndex < 256) p->aullBits[p_ulIndex >> 6] |= 1uL << (int)(p_ulIndex & 63);
    }
    internal unsafe static void td(_MitaTo.BitFlagSetSingle* p, uint p_ulIndex) {
        if (p_ulIndex < 256) p->aullBits[p_ulIndex >> 6] &= ~(1uL << (int)(p_ulIndex & 63));
    }
    internal unsafe static bool tc(_MitaTo.BitFlagSetSingle* p, uint p_ulIndex) {
        return p_ulIndex < 256 && (p->aullBits[p_ulIndex >> 6] & (1uL << (int)(p_ulIndex & 63))) != 0;
    }
    internal unsafe static void ta(_MitaTo.BitFlagSetSingle* p, _MitaTo.BitFlagSetSingle* p_pSource) {
        for (int i = 0; i < 4; i++) p->aullBits[i] = p_pSource->aullBits[i];
    }
    #endregion

    #region UObject
    /// <summary>attribute values of an object as set, and as last stored</summary>
    internal class ObjectValues {
        public Dictionary<ulong, object> Current = new Dictionary<ulong, object>();
        public Dictionary<ulong, object> Stored;
    }

    /// <summary>builds the native object for an id over the values its domain keeps for it</summary>
    internal unsafe static _MitaTo.UObject* CreateUObject(ObjectId p_oiId, Dictionary<ulong, object> p_Stored) {
        _MitaTo.UObject* p = (_MitaTo.UObject*)AllocateMemory((ulong)sizeof(_MitaTo.UObject));
        p->l = p_oiId.l;
        p->h = p_oiId.h;
        p->hValues = new IntPtr(Wrap(new ObjectValues { Stored = p_Stored }));
        return p;
    }
    internal unsafe static bool xm(_MitaTo.UObject* p) { return p != null && p->bDirty != 0; }
    internal unsafe static bool xl(_MitaTo.UObject* p) { return p != null && p->bLoaded != 0; }
    internal unsafe static ObjectId xk(_MitaTo.UObject* p) { return p == null ? new ObjectId() : new ObjectId(p->l, p->h); }
    internal unsafe static ulong xj(_MitaTo.UObject* p) { return p == null ? 0 : p->ullLastWriteTime; }
    internal unsafe static int wu(_MitaTo.UObject* p) { return p == null ? E_POINTER : p->hrLastError; }
    internal unsafe static void wt(_MitaTo.UObject* p, int p_hrLastError) { if (p != null) p->hrLastError = p_hrLastError; }

    /// <summary>loads the stored values, dropping what was set since</summary>
    internal unsafe static void wx(_MitaTo.UObject* p, _MitaTo.BitFlagSet* p_pLoad, void* p_hActionGroup) {
        if (p == null || Queue(p_hActionGroup, () => wx(p, p_pLoad, null))) return;
        ObjectValues pValues_l = Unwrap<ObjectValues>(p->hValues);
        pValues_l.Current = new Dictionary<ulong, object>(pValues_l.Stored);
        p->bLoaded = 1;
        p->bDirty = 0;
    }
    /// <summary>stores the values set, stamps the write time and clears the dirty flag</summary>
    internal unsafe static void ww(_MitaTo.UObject* p, void* p_hActionGroup) {
        if (p == null || Queue(p_hActionGroup, () => ww(p, null))) return;
        ObjectValues pValues_l = Unwrap<ObjectValues>(p->hValues);
        pValues_l.Stored.Clear();
        foreach (KeyValuePair<ulong, object> pValue_l in pValues_l.Current) {
            pValues_l.Stored[pValue_l.Key] = pValue_l.Value;
        }
        p->ullLastWriteTime = (ulong)DateTime.UtcNow.ToFileTimeUtc();
        p->bDirty = 0;
    }
    /// <summary>queues the action on a wait object handle; any other group runs it at once</summary>
    static unsafe bool Queue(void* p_hActionGroup, Action p_pAction) {
        WaitObject pWait_l = FindWaitObject(new IntPtr(p_hActionGroup));
        if (pWait_l == null) return false;
        pWait_l.Done.Reset();
        pWait_l.Queued.Add(p_pAction);
        return true;
    }
    internal unsafe static void wv(_MitaTo.UObject* p) {
        if (p == null) return;
        Release(p->hValues.ToPointer());
        delete(p, (ulong)sizeof(_MitaTo.UObject));
    }
    unsafe static int SetValue(_MitaTo.UObject* p, ulong p_ullFullAttributeId, object p_Value) {
        if (p == null) return E_POINTER;
        Unwrap<ObjectValues>(p->hValues).Current[p_ullFullAttributeId] = p_Value;
        p->bDirty = 1;
        return S_OK;
    }
    internal unsafe static int xh(_MitaTo.UObject* p, ulong p_ullId, void* p_aValue, uint p_ulLength) {
        return SetValue(p, p_ullId, new ReadOnlySpan<byte>(p_aValue, (int)p_ulLength).ToArray());
    }
    internal unsafe static int xf(_MitaTo.UObject* p, ulong p_ullId, void* p_pValue) { return SetValue(p, p_ullId, new IntPtr(p_pValue)); }
    internal unsafe static int vb(_MitaTo.UObject* p, ulong p_ullId, bool p_Value) { return SetValue(p, p_ullId, p_Value); }
    internal unsafe static int va(_MitaTo.UObject* p, ulong p_ullId, sbyte p_Value) { return SetValue(p, p_ullId, p_Value); }
    internal unsafe static int uz(_MitaTo.UObject* p, ulong p_ullId, byte p_Value) { return SetValue(p, p_ullId, p_Value); }
    internal unsafe static int uy(_MitaTo.UObject* p, ulong p_ullId, short p_Value) { return SetValue(p, p_ullId, p_Value); }
    internal unsafe static int ux(_MitaTo.UObject* p, ulong p_ullId, ushort p_Value) { return SetValue(p, p_ullId, p_Value); }
    internal unsafe static int uw(_MitaTo.UObject* p, ulong p_ullId, int p_Value) { return SetValue(p, p_ullId, p_Value); }
    internal unsafe static int uv(_MitaTo.UObject* p, ulong p_ullId, uint p_Value) { return SetValue(p, p_ullId, p_Value); }
    internal unsafe static int uu(_MitaTo.UObject* p, ulong p_ullId, long p_Value) { return SetValue(p, p_ullId, p_Value); }
    internal unsafe static int ut(_MitaTo.UObject* p, ulong p_ullId, ulong p_Value) { return SetValue(p, p_ullId, p_Value); }
    internal unsafe static int uo(_MitaTo.UObject* p, ulong p_ullId, float p_Value) { return SetValue(p, p_ullId, p_Value); }
    internal unsafe static int un(_MitaTo.UObject* p, ulong p_ullId, double p_Value) { return SetValue(p, p_ullId, p_Value); }
    internal unsafe static int ul(_MitaTo.UObject* p, ulong p_ullId, char p_Value) { return SetValue(p, p_ullId, p_Value); }
    internal unsafe static int uk(_MitaTo.UObject* p, ulong p_ullId, ulong p_ullFileTime) { return SetValue(p, p_ullId, p_ullFileTime); }
    internal unsafe static int uj(_MitaTo.UObject* p, ulong p_ullId, sbyte* p_pszValue) {
        return SetValue(p, p_ullId, Marshal.PtrToStringAnsi(new IntPtr(p_pszValue)));
    }
    #endregion

    #region ThreadInit
    [ThreadStatic]
    internal static int threadInitCount;
    internal static void rt(uint p_ulFlags) { threadInitCount++; }
    internal static void rs() { threadInitCount--; }
    #endregion

    #region MitaToAccess runtime
    /// <summary>
    /// The copy is a plain bitwise copy that takes no share in the referenced exception, unlike
    /// copying a std::exception_ptr, where both copies jointly keep the exception object alive.
    /// </summary>
    internal unsafe static partial std.exception_ptr* CopyExceptionPtr(std.exception_ptr* p0, std.exception_ptr* p1) {
        *p0 = *p1;
        return p0;
    }
    /// <summary>
    /// The block is only zeroed and no share in a referenced exception is given up, unlike
    /// destroying a std::exception_ptr, which releases its hold on the exception object.
    /// </summary>
    internal unsafe static partial void DestroyExceptionPtr(std.exception_ptr* p0) {
        *p0 = default(std.exception_ptr);
    }
    internal unsafe static partial StringHolderAlt* FindNameEntry(StringHolderAlt* p0, char* p1) {
        for (; p0 != null; p0 = p0->pNext) {
            if (new string(p0->pszName) == new string(p1)) return p0;
        }
        return null;
    }
    internal unsafe static partial int ResolveNameIndex(StringHolderAlt* p0, char* p1) {
        StringHolderAlt* pEntry_l = FindNameEntry(p0, p1);
        return pEntry_l == null ? -1 : pEntry_l->lIndex;
    }
    internal unsafe static partial _MitaTo.stcObjectClassList* GetObjectClassList(uint p0, uint* p1) {
        _MitaTo.stcObjectClassList* pList_l = (_MitaTo.stcObjectClassList*)AllocateMemory((ulong)sizeof(_MitaTo.stcObjectClassList));
        pList_l->ulClassId = p0;
        pList_l->ulCount = 1;
        *p1 = 1;
        return pList_l;
    }
    internal unsafe static partial void* _getFiberPtrId() {
        return (void*)(nint)Environment.CurrentManagedThreadId;
    }
    /// <summary>
    /// The body is empty, so no stack-protection cookie is set up here, unlike the MSVC runtime
    /// function of this name, which initializes the global security cookie that /GS buffer checks
    /// compare against.
    /// </summary>
    internal static partial void __security_init_cookie() {
    }
    #endregion
}
