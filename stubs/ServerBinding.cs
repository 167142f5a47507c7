// Stand-in for the MitaTo server, continued: bindings, security descriptors and limits per
// service type, kept in this process.
using System;
using System.Collections.Generic;
using MitaTo;

internal partial class ServerStandIn {
    /// <summary>what a service type has until it is set, and after Default-Security</summary>
    internal const string DEFAULT_SECURITY = "O:BAG:BAD:(A;;GA;;;BA)(A;;GA;;;SY)";
    internal const uint DEFAULT_MAX_CONNECTION_COUNT = 1024;
    internal const uint DEFAULT_COMMUNICATION_THREAD_COUNT = 2;
    internal const uint DEFAULT_WORKER_THREAD_COUNT = 4;

    readonly List<stcBinding> bindings = new List<stcBinding>();
    uint ulNextBindingId = 1;
    stcBinding pConfigBinding;
    readonly Dictionary<ushort, string> security = new Dictionary<ushort, string>();
    string strConfigSecurity = DEFAULT_SECURITY;
    readonly Dictionary<ushort, uint> maxConnectionCounts = new Dictionary<ushort, uint>();
    readonly Dictionary<ushort, uint[]> threadCounts = new Dictionary<ushort, uint[]>();

    static bool SameEndpoint(stcBinding p_pLeft, stcBinding p_pRight) {
        return p_pLeft.usServiceType == p_pRight.usServiceType && p_pLeft.aullAddress[0] == p_pRight.aullAddress[0]
            && p_pLeft.aullAddress[1] == p_pRight.aullAddress[1] && p_pLeft.usPort == p_pRight.usPort && p_pLeft.strHostName == p_pRight.strHostName;
    }

    #region bindings
    /// <summary>adds a binding and gives it the next id; the same endpoint twice is refused</summary>
    internal int InsertBinding(stcBinding p_pBinding) {
        lock (this) {
            if (bindings.Exists(b => SameEndpoint(b, p_pBinding))) return AlreadyExists;
            stcBinding pBinding_l = Copy(p_pBinding);
            pBinding_l.ulId = ulNextBindingId++;
            bindings.Add(pBinding_l);
        }
        return Module1.S_OK;
    }
    /// <summary>removes the binding of this type, address, port and host name</summary>
    internal int RemoveBinding(stcBinding p_pBinding) {
        lock (this) return bindings.RemoveAll(b => SameEndpoint(b, p_pBinding)) > 0 ? Module1.S_OK : NotFound;
    }
    internal int RemoveAllBinding(ushort p_usServiceType) {
        lock (this) bindings.RemoveAll(b => b.usServiceType == p_usServiceType);
        return Module1.S_OK;
    }
    internal int EnumBinding(ushort p_usServiceType, out stcBinding[] p_apBinding) {
        lock (this) p_apBinding = bindings.FindAll(b => b.usServiceType == p_usServiceType).ConvertAll(Copy).ToArray();
        return Module1.S_OK;
    }
    /// <summary>the address and port of the configuration service itself</summary>
    internal int SetConfigBinding(stcBinding p_pBinding) {
        lock (this) pConfigBinding = Copy(p_pBinding);
        return Module1.S_OK;
    }
    #endregion

    #region security
    internal int GetSecurity(ushort p_usType, out string p_strSecurityDescriptor) {
        lock (this) {
            if (!security.TryGetValue(p_usType, out p_strSecurityDescriptor)) p_strSecurityDescriptor = DEFAULT_SECURITY;
        }
        return Module1.S_OK;
    }
    internal int SetSecurity(ushort p_usType, string p_strSecurityDescriptor) {
        lock (this) security[p_usType] = p_strSecurityDescriptor;
        return Module1.S_OK;
    }
    internal int DefaultSecurity(ushort p_usType) {
        lock (this) security.Remove(p_usType);
        return Module1.S_OK;
    }
    internal int SetConfigSecurity(string p_strSecurityDescriptor) {
        lock (this) strConfigSecurity = p_strSecurityDescriptor;
        return Module1.S_OK;
    }
    internal int DefaultConfigSecurity() {
        lock (this) strConfigSecurity = DEFAULT_SECURITY;
        return Module1.S_OK;
    }
    #endregion

    #region limits
    internal int GetMaxConnectionCount(ushort p_usType, out uint p_pulMaxConnectionCount) {
        lock (this) {
            if (!maxConnectionCounts.TryGetValue(p_usType, out p_pulMaxConnectionCount)) p_pulMaxConnectionCount = DEFAULT_MAX_CONNECTION_COUNT;
        }
        return Module1.S_OK;
    }
    internal int SetMaxConnectionCount(ushort p_usType, uint p_ulMaxConnectionCount) {
        lock (this) maxConnectionCounts[p_usType] = p_ulMaxConnectionCount;
        return Module1.S_OK;
    }
    internal int GetThreadCounts(ushort p_usType, out uint p_pulCommunicationThreadCount, out uint p_pulWorkerThreadCount) {
        uint[] aulCounts_l;
        lock (this) {
            if (!threadCounts.TryGetValue(p_usType, out aulCounts_l)) aulCounts_l = new uint[] { DEFAULT_COMMUNICATION_THREAD_COUNT, DEFAULT_WORKER_THREAD_COUNT };
        }
        p_pulCommunicationThreadCount = aulCounts_l[0];
        p_pulWorkerThreadCount = aulCounts_l[1];
        return Module1.S_OK;
    }
    internal int SetThreadCounts(ushort p_usType, uint p_ulCommunicationThreadCount, uint p_ulWorkerThreadCount) {
        lock (this) threadCounts[p_usType] = new uint[] { p_ulCommunicationThreadCount, p_ulWorkerThreadCount };
        return Module1.S_OK;
    }
    #endregion
}
