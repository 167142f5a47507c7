// Stand-in for the MitaTo server, continued: storages, their start and stop, recovery, schema
// and server infos, kept in this process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using MitaTo;

internal partial class ServerStandIn {
    internal const uint ERROR_SERVICE_ALREADY_RUNNING = 1056;
    internal const uint ERROR_SERVICE_DISABLED = 1058;
    internal const uint ERROR_SERVICE_NOT_ACTIVE = 1062;
    /// <summary>notification codes of a recovery: progress, then the end with the HRESULT in the first parameter</summary>
    internal const uint RECOVERY_PROGRESS = 2;
    internal const uint RECOVERY_DONE = 3;

    /// <summary>a storage of a domain and whether it runs</summary>
    class Storage {
        public Guid guidDomainId;
        public stcStorageSettings pSettings;
        public bool bStarted;
    }
    readonly List<Storage> storages = new List<Storage>();
    readonly Dictionary<Guid, List<string>> schemas = new Dictionary<Guid, List<string>>();
    readonly Dictionary<Tuple<Guid, ushort, ushort>, stcServerInfo> serverInfos = new Dictionary<Tuple<Guid, ushort, ushort>, stcServerInfo>();

    bool HasDomain(Guid p_guidDomainId) {
        return domains.Exists(d => d.guidId == p_guidDomainId);
    }
    Storage FindStorage(Guid p_guidDomainId, Guid p_guidStorageId) {
        return storages.Find(s => s.guidDomainId == p_guidDomainId && s.pSettings.guidId == p_guidStorageId);
    }

    #region storages
    /// <summary>creates the storage in an existing domain, or updates it</summary>
    internal int SetStorageInfo(Guid p_guidDomainId, stcStorageSettings p_pSettings) {
        lock (this) {
            if (!HasDomain(p_guidDomainId)) return NotFound;
            Storage pStorage_l = FindStorage(p_guidDomainId, p_pSettings.guidId);
            if (pStorage_l == null) storages.Add(pStorage_l = new Storage { guidDomainId = p_guidDomainId });
            pStorage_l.pSettings = Copy(p_pSettings);
        }
        return Module1.S_OK;
    }
    internal int GetStorageInfo(Guid p_guidDomainId, Guid p_guidStorageId, out stcStorageSettings p_pSettings) {
        lock (this) p_pSettings = Copy(FindStorage(p_guidDomainId, p_guidStorageId)?.pSettings);
        return p_pSettings == null ? NotFound : Module1.S_OK;
    }
    internal int GetStorageStatus(Guid p_guidDomainId, Guid p_guidStorageId, out uint p_pulStatus) {
        Storage pStorage_l;
        lock (this) pStorage_l = FindStorage(p_guidDomainId, p_guidStorageId);
        p_pulStatus = pStorage_l != null && pStorage_l.bStarted ? 1u : 0u;
        return pStorage_l == null ? NotFound : Module1.S_OK;
    }
    /// <summary>starts or stops a storage on another thread and notifies the waiter with the HRESULT</summary>
    internal int RunStorage(Guid p_guidDomainId, Guid p_guidStorageId, bool p_bStart, ISystemCallback p_pWaiter) {
        Storage pStorage_l;
        lock (this) pStorage_l = FindStorage(p_guidDomainId, p_guidStorageId);
        if (pStorage_l == null) return NotFound;
        Task.Run(() => {
            int hr_l = Module1.S_OK;
            lock (this) {
                if (p_bStart && (pStorage_l.pSettings.ulFlags & 1) == 0) hr_l = Module1.HRESULT_FROM_WIN32(ERROR_SERVICE_DISABLED);
                else if (pStorage_l.bStarted == p_bStart) hr_l = Module1.HRESULT_FROM_WIN32(p_bStart ? ERROR_SERVICE_ALREADY_RUNNING : ERROR_SERVICE_NOT_ACTIVE);
                else pStorage_l.bStarted = p_bStart;
            }
            p_pWaiter.Notify((uint)hr_l, 0, 0);
        });
        return Module1.S_OK;
    }
    /// <summary>recovers each stopped storage of the server on another thread; a running one fails the recovery</summary>
    internal int RecoveryAll(ISystemCallback p_pWaiter) {
        Storage[] apStorage_l;
        lock (this) apStorage_l = storages.ToArray();
        Task.Run(() => {
            int hr_l = Module1.S_OK;
            for (int i = 0; i < apStorage_l.Length; i++) {
                if (apStorage_l[i].bStarted) hr_l = Module1.HRESULT_FROM_WIN32(ERROR_SERVICE_ALREADY_RUNNING);
                p_pWaiter.Notify(RECOVERY_PROGRESS, (ulong)(i + 1), (ulong)apStorage_l.Length);
            }
            p_pWaiter.Notify(RECOVERY_DONE, (ulong)(uint)hr_l, 0);
        });
        return Module1.S_OK;
    }
    #endregion

    #region schema
    /// <summary>reads the definition file into the domain's schema</summary>
    internal int ExtendSchema(Guid p_guidDomainId, string p_strBdtdPath) {
        lock (this) {
            if (!HasDomain(p_guidDomainId)) return NotFound;
            if (!File.Exists(p_strBdtdPath)) return Module1.HRESULT_FROM_WIN32(Module1.ERROR_FILE_NOT_FOUND);
            if (!schemas.ContainsKey(p_guidDomainId)) schemas[p_guidDomainId] = new List<string>();
            schemas[p_guidDomainId].Add(File.ReadAllText(p_strBdtdPath));
        }
        return Module1.S_OK;
    }
    #endregion

    #region server infos
    internal int AddServerInfo(Guid p_guidDomainId, ushort p_usStorageId, ushort p_usServerId, stcServerInfo p_pServerInfo) {
        lock (this) {
            if (!HasDomain(p_guidDomainId)) return NotFound;
            Tuple<Guid, ushort, ushort> pKey_l = Tuple.Create(p_guidDomainId, p_usStorageId, p_usServerId);
            if (serverInfos.ContainsKey(pKey_l)) return AlreadyExists;
            serverInfos[pKey_l] = Copy(p_pServerInfo);
        }
        return Module1.S_OK;
    }
    internal int RemoveServerInfo(Guid p_guidDomainId, ushort p_usStorageId, ushort p_usServerId) {
        lock (this) return serverInfos.Remove(Tuple.Create(p_guidDomainId, p_usStorageId, p_usServerId)) ? Module1.S_OK : NotFound;
    }
    internal int RemoveAllServerInfo(Guid p_guidDomainId) {
        lock (this) {
            if (!HasDomain(p_guidDomainId)) return NotFound;
            foreach (Tuple<Guid, ushort, ushort> pKey_l in new List<Tuple<Guid, ushort, ushort>>(serverInfos.Keys)) {
                if (pKey_l.Item1 == p_guidDomainId) serverInfos.Remove(pKey_l);
            }
        }
        return Module1.S_OK;
    }
    #endregion
}
