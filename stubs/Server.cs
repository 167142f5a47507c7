// Stand-in for the MitaTo server (the service behind IMitaToConfiguration and IMitaToControl,
// which cannot be had). One server per address and port, kept in this process; each call is
// answered from that state with an HRESULT. Authentication is not rebuilt: the server account
// name is kept, not checked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using MitaTo;

internal partial class ServerStandIn {
    static readonly Dictionary<string, ServerStandIn> servers = new Dictionary<string, ServerStandIn>();
    /// <summary>the instances of this machine</summary>
    static readonly List<string> instances = new List<string>();

    internal string strServerAccountName;
    readonly List<stcDomainSettings> domains = new List<stcDomainSettings>();
    readonly List<stcStorageDiskCreate> disks = new List<stcStorageDiskCreate>();

    static int NotFound { get { return Module1.HRESULT_FROM_WIN32(Module1.ERROR_NOT_FOUND); } }
    static int AlreadyExists { get { return Module1.HRESULT_FROM_WIN32(Module1.ERROR_ALREADY_EXISTS); } }

    /// <summary>a copy of a data class, its nested data classes and arrays copied too</summary>
    internal static T Copy<T>(T p_pSource) where T : class {
        if (p_pSource == null) return null;
        object pCopy_l = Activator.CreateInstance(p_pSource.GetType());
        foreach (FieldInfo pField_l in p_pSource.GetType().GetFields()) {
            object pValue_l = pField_l.GetValue(p_pSource);
            if (pValue_l is Array aValue_l) pValue_l = aValue_l.Clone();
            else if (pValue_l != null && pField_l.FieldType.IsClass && pField_l.FieldType != typeof(string)) pValue_l = Copy(pValue_l);
            pField_l.SetValue(pCopy_l, pValue_l);
        }
        return (T)pCopy_l;
    }

    #region connection
    /// <summary>connects a client connection to the server at this address and port</summary>
    internal unsafe static int Connect(IntPtr p_pConnection, string p_strAddress, ushort p_usPort, stcConnectionOptions p_pOptions, out IntPtr p_phConfiguration, out IntPtr p_phControl) {
        p_phConfiguration = p_phControl = IntPtr.Zero;
        _MitaTo.Connection* pConnection_l = (_MitaTo.Connection*)p_pConnection.ToPointer();
        if (pConnection_l == null) return Module1.E_POINTER;
        if (string.IsNullOrEmpty(p_strAddress)) return Module1.E_INVALIDARG;
        string strServer_l = p_strAddress + ":" + p_usPort;
        ServerStandIn pServer_l;
        lock (servers) {
            if (!servers.TryGetValue(strServer_l, out pServer_l)) servers[strServer_l] = pServer_l = new ServerStandIn();
        }
        pServer_l.strServerAccountName = p_pOptions?.strServerAccountName;
        Module1.Unwrap<List<string>>(pConnection_l->hServers).Add(strServer_l);
        lock (Module1.liveConnections) Module1.liveConnections.Add(strServer_l);
        p_phConfiguration = new IntPtr(Module1.Wrap(pServer_l));
        p_phControl = new IntPtr(Module1.Wrap(pServer_l));
        return Module1.S_OK;
    }
    #endregion

    #region instances
    internal static int CreateInstance(string p_strName) {
        lock (instances) {
            if (instances.Contains(p_strName)) return AlreadyExists;
            instances.Add(p_strName);
        }
        return Module1.S_OK;
    }
    internal static int DeleteInstance(string p_strName) {
        lock (instances) return instances.Remove(p_strName) ? Module1.S_OK : NotFound;
    }
    /// <summary>an instance is reset to what it was when created: it keeps its name</summary>
    internal static int ResetInstance(string p_strName) {
        lock (instances) return instances.Contains(p_strName) ? Module1.S_OK : NotFound;
    }
    internal static int EnumInstance(out string[] p_astrName) {
        lock (instances) p_astrName = instances.ToArray();
        return Module1.S_OK;
    }
    #endregion

    #region domains
    internal int CreateDomain(stcDomainSettings p_pSettings) {
        lock (this) {
            if (domains.Exists(d => d.guidId == p_pSettings.guidId)) return AlreadyExists;
            domains.Add(Copy(p_pSettings));
        }
        return Module1.S_OK;
    }
    /// <summary>this server takes part in a domain from now on</summary>
    internal int JoinDomain(stcDomainSettings p_pSettings) {
        return CreateDomain(p_pSettings);
    }
    internal int LeaveDomain(Guid p_guidDomainId) {
        lock (this) return domains.RemoveAll(d => d.guidId == p_guidDomainId) > 0 ? Module1.S_OK : NotFound;
    }
    internal int GetDomainInfo(Guid p_guidDomainId, out stcDomainSettings p_pSettings) {
        lock (this) p_pSettings = Copy(domains.Find(d => d.guidId == p_guidDomainId));
        return p_pSettings == null ? NotFound : Module1.S_OK;
    }
    internal int SetDomainInfo(stcDomainSettings p_pSettings) {
        lock (this) {
            int lIndex_l = domains.FindIndex(d => d.guidId == p_pSettings.guidId);
            if (lIndex_l < 0) return NotFound;
            domains[lIndex_l] = Copy(p_pSettings);
        }
        return Module1.S_OK;
    }
    internal int EnumDomain(out stcDomainSettings[] p_apSettings) {
        lock (this) p_apSettings = domains.ConvertAll(Copy).ToArray();
        return Module1.S_OK;
    }
    #endregion

    #region disks
    /// <summary>creates the disk file at its path and attaches it</summary>
    internal int CreateDisk(stcStorageDiskCreate p_pDisk) {
        lock (this) {
            if (disks.Exists(d => d.Open.guidId == p_pDisk.Open.guidId)) return AlreadyExists;
            try {
                using (FileStream pFile_l = new FileStream(p_pDisk.Open.strPath, FileMode.CreateNew)) {
                    pFile_l.Write(p_pDisk.Open.guidId.ToByteArray(), 0, 16);
                }
            }
            catch (IOException e) {
                return e.HResult;
            }
            disks.Add(Copy(p_pDisk));
        }
        return Module1.S_OK;
    }
    /// <summary>attaches an existing disk file</summary>
    internal int AttachDisk(stcStorageDiskOpen p_pDisk) {
        if (!File.Exists(p_pDisk.strPath)) return Module1.HRESULT_FROM_WIN32(Module1.ERROR_FILE_NOT_FOUND);
        lock (this) {
            if (disks.Exists(d => d.Open.guidId == p_pDisk.guidId)) return AlreadyExists;
            disks.Add(new stcStorageDiskCreate { Open = Copy(p_pDisk) });
        }
        return Module1.S_OK;
    }
    internal int DetachDisk(Guid p_guidDiskId) {
        lock (this) return disks.RemoveAll(d => d.Open.guidId == p_guidDiskId) > 0 ? Module1.S_OK : NotFound;
    }
    internal int EnumDisk(out stcStorageDiskOpen[] p_apDisk) {
        lock (this) p_apDisk = disks.ConvertAll(d => Copy(d.Open)).ToArray();
        return Module1.S_OK;
    }
    internal int GetDiskInfo(Guid p_guidDiskId, out stcStorageDiskOpen p_pDisk) {
        lock (this) p_pDisk = Copy(disks.Find(d => d.Open.guidId == p_guidDiskId)?.Open);
        return p_pDisk == null ? NotFound : Module1.S_OK;
    }
    /// <summary>updates a disk's settings; an empty path keeps the disk's file</summary>
    internal int SetDiskInfo(stcStorageDiskOpen p_pDisk) {
        lock (this) {
            stcStorageDiskCreate pDisk_l = disks.Find(d => d.Open.guidId == p_pDisk.guidId);
            if (pDisk_l == null) return NotFound;
            string strPath_l = string.IsNullOrEmpty(p_pDisk.strPath) ? pDisk_l.Open.strPath : p_pDisk.strPath;
            pDisk_l.Open = Copy(p_pDisk);
            pDisk_l.Open.strPath = strPath_l;
        }
        return Module1.S_OK;
    }
    /// <summary>the disk's file size in bytes; a disk whose file is gone fails with file not found</summary>
    internal int GetDiskStatus(Guid p_guidDiskId, out ulong p_pullStatus) {
        p_pullStatus = 0;
        stcStorageDiskOpen pDisk_l;
        int hr_l = GetDiskInfo(p_guidDiskId, out pDisk_l);
        if (hr_l < 0) return hr_l;
        FileInfo pFile_l = new FileInfo(pDisk_l.strPath);
        if (!pFile_l.Exists) return Module1.HRESULT_FROM_WIN32(Module1.ERROR_FILE_NOT_FOUND);
        p_pullStatus = (ulong)pFile_l.Length;
        return Module1.S_OK;
    }
    #endregion
}
