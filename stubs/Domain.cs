// Stand-in for the native engine's domain and storage (the C++ half of MitaToAccess, which cannot be had).
// A domain keeps its named objects and the stored attribute values of its objects in this
// process; its storage keeps action groups, wait objects and its last failure.
using System;
using System.Collections.Generic;
using System.Threading;
using MitaTo;

internal partial class Module1 {
    internal class DomainState {
        public List<stcObjectLinkNamed> NamedObjects = new List<stcObjectLinkNamed>();
        /// <summary>stored attribute values per object id ("h:l")</summary>
        public Dictionary<string, Dictionary<ulong, object>> Objects = new Dictionary<string, Dictionary<ulong, object>>();

        /// <summary>puts a named object into the domain (no line of the product creates one)</summary>
        public void AddNamedObject(stcObjectLinkNamed p_pNamed) {
            NamedObjects.Add(p_pNamed);
            Objects[p_pNamed.oiObjectId.ToString()] = new Dictionary<ulong, object>();
        }
    }

    internal class StorageState {
        public HashSet<IntPtr> ActionGroups = new HashSet<IntPtr>();
        public ObjectId oiLastError = new ObjectId();
        public int hrLastError;
    }

    /// <summary>operations queued on a wait object, run by ExecuteWait</summary>
    internal class WaitObject {
        public List<Action> Queued = new List<Action>();
        public ManualResetEvent Done = new ManualResetEvent(false);
        public int hrResult = S_OK;
    }
    internal static readonly Dictionary<IntPtr, WaitObject> waitObjects = new Dictionary<IntPtr, WaitObject>();

    /// <summary>the wait object behind an action group handle, or null when it is none</summary>
    internal static WaitObject FindWaitObject(IntPtr p_hActionGroup) {
        lock (waitObjects) {
            waitObjects.TryGetValue(p_hActionGroup, out WaitObject pWait_l);
            return pWait_l;
        }
    }

    internal unsafe static partial _MitaToAccess.WDomain* CreateDomainCopy(_MitaToAccess.WDomain* p0) {
        p0->hDomain = new IntPtr(Wrap(new DomainState()));
        p0->hStorage = new IntPtr(Wrap(new StorageState()));
        _MitaTo.TSchema* pSchema_l = rm((_MitaTo.TSchema*)AllocateMemory(96uL));
        rl(pSchema_l, 1048576u, 1048576u, 1048576u);
        p0->pSchema = new IntPtr(pSchema_l);
        return p0;
    }
    internal unsafe static partial void FinalizeDomain(_MitaToAccess.WDomain* p0) {
        Release(p0->hDomain.ToPointer());
        Release(p0->hStorage.ToPointer());
        _MitaTo.TSchema* pSchema_l = (_MitaTo.TSchema*)p0->pSchema.ToPointer();
        rk(pSchema_l);
        rj(pSchema_l);
        ri(pSchema_l);
        delete(pSchema_l, 96uL);
        *p0 = default(_MitaToAccess.WDomain);
    }
    internal unsafe static partial void LockDomain(_MitaToAccess.WDomain* p0) {
        Monitor.Enter(Unwrap<DomainState>(p0->hDomain));
    }
    internal unsafe static partial void UnlockDomain(_MitaToAccess.WDomain* p0) {
        Monitor.Exit(Unwrap<DomainState>(p0->hDomain));
    }

    /// <summary>the named objects of a domain for each name; fails on the first unknown name</summary>
    internal unsafe static int QueryNamed(void* p_hDomain, Guid[] p_aguidName, out stcObjectLinkNamed[] p_aNamed) {
        DomainState pDomain_l = Unwrap<DomainState>(p_hDomain);
        p_aNamed = null;
        if (pDomain_l == null || p_aguidName == null) return E_POINTER;
        stcObjectLinkNamed[] aNamed_l = new stcObjectLinkNamed[p_aguidName.Length];
        for (int i = 0; i < p_aguidName.Length; i++) {
            aNamed_l[i] = pDomain_l.NamedObjects.Find(n => n.guidName == p_aguidName[i]);
            if (aNamed_l[i] == null) return HRESULT_FROM_WIN32(ERROR_NOT_FOUND);
        }
        p_aNamed = aNamed_l;
        return S_OK;
    }
    internal unsafe static int QueryNamedMultiple(void* p_hDomain, uint p_ulFirst, uint p_ulLength, out stcObjectLinkNamed[] p_aNamed) {
        DomainState pDomain_l = Unwrap<DomainState>(p_hDomain);
        p_aNamed = null;
        if (pDomain_l == null) return E_POINTER;
        int lFirst_l = (int)Math.Min(p_ulFirst, (uint)pDomain_l.NamedObjects.Count);
        p_aNamed = pDomain_l.NamedObjects.GetRange(lFirst_l, (int)Math.Min(p_ulLength, (uint)(pDomain_l.NamedObjects.Count - lFirst_l))).ToArray();
        return S_OK;
    }

    /// <summary>builds the native object of an id of the domain; an unknown id is the storage's last error</summary>
    internal unsafe static int OpenObject(void* p_hDomain, void* p_hStorage, ObjectId p_oiId, out _MitaTo.UObject* p_ppObject) {
        DomainState pDomain_l = Unwrap<DomainState>(p_hDomain);
        p_ppObject = null;
        if (pDomain_l == null || p_oiId == null) return E_POINTER;
        if (!pDomain_l.Objects.TryGetValue(p_oiId.ToString(), out Dictionary<ulong, object> pStored_l)) {
            StorageState pStorage_l = Unwrap<StorageState>(p_hStorage);
            pStorage_l.oiLastError = new ObjectId(p_oiId);
            pStorage_l.hrLastError = HRESULT_FROM_WIN32(ERROR_NOT_FOUND);
            return pStorage_l.hrLastError;
        }
        p_ppObject = CreateUObject(p_oiId, pStored_l);
        return S_OK;
    }

    internal unsafe static IntPtr CreateActionGroup(void* p_hStorage) {
        IntPtr hGroup_l = new IntPtr(Wrap(new object()));
        Unwrap<StorageState>(p_hStorage).ActionGroups.Add(hGroup_l);
        return hGroup_l;
    }
    internal unsafe static void DestroyActionGroup(void* p_hStorage, IntPtr p_hActionGroup) {
        if (Unwrap<StorageState>(p_hStorage).ActionGroups.Remove(p_hActionGroup)) Release(p_hActionGroup.ToPointer());
    }
    internal static IntPtr CreateWaitObject() {
        WaitObject pWait_l = new WaitObject();
        IntPtr hWait_l = pWait_l.Done.SafeWaitHandle.DangerousGetHandle();
        lock (waitObjects) waitObjects[hWait_l] = pWait_l;
        return hWait_l;
    }
    internal static void DestroyWaitObject(IntPtr p_hWaitObject) {
        WaitObject pWait_l;
        lock (waitObjects) {
            if (!waitObjects.Remove(p_hWaitObject, out pWait_l)) return;
        }
        pWait_l.Done.Dispose();
    }
    /// <summary>runs what was queued on the wait object, then signals it</summary>
    internal unsafe static int ExecuteWait(void* p_hStorage, IntPtr p_hWaitObject) {
        WaitObject pWait_l = FindWaitObject(p_hWaitObject);
        if (pWait_l == null) return E_INVALIDARG;
        pWait_l.hrResult = S_OK;
        foreach (Action pAction_l in pWait_l.Queued) {
            try {
                pAction_l();
            }
            catch (Exception e) {
                StorageState pStorage_l = Unwrap<StorageState>(p_hStorage);
                pStorage_l.hrLastError = pWait_l.hrResult = e.HResult;
            }
        }
        pWait_l.Queued.Clear();
        pWait_l.Done.Set();
        return pWait_l.hrResult;
    }
    internal static int ExecuteResult(IntPtr p_hWaitObject) {
        WaitObject pWait_l = FindWaitObject(p_hWaitObject);
        return pWait_l == null ? E_INVALIDARG : pWait_l.hrResult;
    }
}
