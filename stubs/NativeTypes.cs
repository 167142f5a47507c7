// Stand-in for the native engine's data layouts (the C++ side of MitaTo, which cannot be had).
// Plain blocks of the sizes that the managed wrappers allocate; stubs/Engine.cs gives them behaviour.
using System;
using System.Runtime.InteropServices;

namespace _MitaTo {
    /// <summary>104-byte client connection block: a handle to the list of servers it is connected to</summary>
    [StructLayout(LayoutKind.Sequential, Size = 104)]
    internal struct Connection {
        public IntPtr hServers;
    }

    /// <summary>96-byte schema block: its three pool sizes and a handle to the loaded schema text</summary>
    [StructLayout(LayoutKind.Sequential, Size = 96)]
    internal struct TSchema {
        public uint ulClassPoolSize;
        public uint ulAttributePoolSize;
        public uint ulNamePoolSize;
        public uint bOpen;
        public IntPtr hSchema;
    }

    /// <summary>header of a flag set; ulCount BitFlagSetSingle entries follow it</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct BitFlagSet {
        public uint ulCount;
        public uint _pad;
    }

    /// <summary>one class id and its 256 bits</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct BitFlagSetSingle {
        public uint ulClassId;
        public uint _pad;
        public fixed ulong aullBits[4];
    }

    /// <summary>persistent object: id, state, and a handle to its attribute values</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct UObject {
        public ulong l;
        public ulong h;
        public int bDirty;
        public int bLoaded;
        public ulong ullLastWriteTime;
        public int hrLastError;
        public int _pad;
        public IntPtr hValues;
    }

    /// <summary>class ids of one object class, as GetObjectClassList hands them out</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct stcObjectClassList {
        public uint ulClassId;
        public uint ulCount;
    }
}

namespace _MitaToAccess {
    /// <summary>152-byte domain block: handles to the domain, its storage, callback and schema</summary>
    [StructLayout(LayoutKind.Sequential, Size = 152)]
    internal struct WDomain {
        public IntPtr hDomain;
        public IntPtr hStorage;
        public IntPtr hSystemCallback;
        public IntPtr pSchema;
    }
}

/// <summary>entry of a native name list</summary>
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct StringHolderAlt {
    public char* pszName;
    public StringHolderAlt* pNext;
    public int lIndex;
}

[StructLayout(LayoutKind.Sequential)]
internal struct _RTL_SRWLOCK {
    public IntPtr Ptr;
}

[StructLayout(LayoutKind.Sequential)]
internal struct _EXCEPTION_POINTERS {
    public IntPtr ExceptionRecord;
    public IntPtr ContextRecord;
}
