/*
 * Managed wrappers hold raw pointers to native MitaTo objects and pass each operation to one
 * function on Module1, alongside plain data classes that carry ids, links, options and settings.
 * Connection and TSchema allocate their native objects through Module1.AllocateMemory and are
 * freed only through their static Destroy. UBitFlagSet frees its native set in Dispose or its
 * finalizer, and the UBitFlagSetSingle views it hands out free nothing. UStorage, UDomain,
 * IMitaToControl, USchemaEdit and IMitaToConfiguration make the same release call from Dispose and
 * from their finalizer. UObject and the bit-flag wrappers call GC.KeepAlive(this) after each
 * native call.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace MitaTo {
    public partial class API {
    }
}
namespace MitaTo {
    /// <summary>callback interface for notification from MitaTo to host</summary>
    public abstract class ISystemCallback {
        /// <summary>that is async to actual activity of MitaTo</summary>
        public abstract int Notify(uint p_ulCode, ulong p_ullParam1, ulong p_ullParam2);
    }
}
namespace MitaTo {
    /// <summary>handle used in the security world of windows</summary>
    public class SecHandle {
        /// <summary>
        /// The two fields are pointer-sized through UIntPtr, like the two ULONG_PTR members of the
        /// Windows SSPI SecHandle.
        /// </summary>
        public UIntPtr dwLower;
        public UIntPtr dwUpper;
    }
}
namespace MitaTo {
    /// <summary>parameterization for authentication</summary>
    public class SEC_WINNT_AUTH_IDENTITY_W {
        /// <summary>
        /// The fields follow the Windows SEC_WINNT_AUTH_IDENTITY_W layout, but the three strings
        /// are held as managed strings rather than as pointers with lengths.
        /// </summary>
        public string User;
        public string Domain;
        public string Password;
        public uint Flags;
    }
}
namespace MitaTo {
    /// <summary>connection options passed to login</summary>
    public class stcConnectionOptions {
        /// <summary>
        /// The key and option words are plain uint values that this class does not check.
        /// </summary>
        public uint ulKeySize;
        public uint ulKeyExchangeOptions;
        public uint ulAuthenticationOptions;
        public uint ulLoginOptions;
        /// <summary>
        /// There is one credential handle and one identity each for Negotiate, Kerberos and NTLM,
        /// and pAuthIdentPlain is an identity with no matching handle.
        /// </summary>
        public SecHandle pCredentialsNegotiate;
        public SecHandle pCredentialsKerberos;
        public SecHandle pCredentialsNtlm;
        public SEC_WINNT_AUTH_IDENTITY_W pAuthIdentNegotiate;
        public SEC_WINNT_AUTH_IDENTITY_W pAuthIdentKerberos;
        public SEC_WINNT_AUTH_IDENTITY_W pAuthIdentNtlm;
        public SEC_WINNT_AUTH_IDENTITY_W pAuthIdentPlain;
        public string strServerAccountName;
    }
}
namespace MitaTo {
    /// <summary>client handle that lives as long as the client's connection(s) to the server</summary>
    public class Connection : IDisposable {
        /// <summary>
        /// Create sets this address and Destroy frees what it points to. Destroy leaves the field
        /// as it is, so neither this wrapper nor a pointer taken from toConnectionPtr may be used
        /// after Destroy.
        /// </summary>
        IntPtr m_pConnectionPtr;
        /// <summary>init object with existing native object</summary>
        public Connection(IntPtr p_pConnectionPtr) {
            // Nothing is allocated or checked here. Destroy later passes this pointer to
            // Module1.rn and Module1.delete with 104, so only a pointer those calls accept should
            // be wrapped if Destroy will run.
            m_pConnectionPtr = p_pConnectionPtr;
        }
        /// <summary>
        /// Create allocates 104 bytes, hands the block to Module1.ro and wraps the pointer ro
        /// returns. If AllocateMemory returns null, ro is skipped and the wrapper holds
        /// IntPtr.Zero.
        /// </summary>
        unsafe public static Connection Create() {
            _MitaTo.Connection* pConnection_l = (_MitaTo.Connection*)Module1.AllocateMemory(104uL);
            // valid_l becomes true only after ro returns. If ro throws, the finally block still
            // sees false and gives the raw block back through delete, and the exception then
            // propagates to the caller.
            bool valid_l = false;
            _MitaTo.Connection* pResult_l;
            try {
                if (pConnection_l != null) {
                    pResult_l = Module1.ro(pConnection_l);
                }
                else {
                    pResult_l = null;
                }
                valid_l = true;
            }
            finally {
                if (!valid_l) {
                    // delete gets the same 104 that was given to AllocateMemory, both here and in
                    // Destroy.
                    Module1.delete(pConnection_l, 104uL);
                }
            }
            // The pointer returned by ro is wrapped, not pConnection_l. new IntPtr of a null
            // pointer gives IntPtr.Zero.
            IntPtr pConnectionPtr_l = new IntPtr((void*)pResult_l);
            return new Connection(pConnectionPtr_l);
        }
        /// <summary>
        /// Destroy undoes Create in order: Module1.rn on the native object, then delete with 104
        /// bytes. A wrapper holding zero is skipped by the null test, and a null p_pConnection
        /// throws NullReferenceException when its field is read.
        /// </summary>
        unsafe public static void Destroy(Connection p_pConnection) {
            _MitaTo.Connection* pConnection_l;
            pConnection_l = (_MitaTo.Connection*)p_pConnection.m_pConnectionPtr.ToPointer();
            if (pConnection_l != null) {
                Module1.rn(pConnection_l);
                Module1.delete(pConnection_l, 104uL);
            }
        }
        /// <summary>
        /// The pointer is returned without passing ownership, and it becomes invalid once Destroy
        /// has run.
        /// </summary>
        public IntPtr toConnectionPtr() {
            return m_pConnectionPtr;
        }
        /// <summary>
        /// The body is empty and the class has no finalizer, so Dispose or a using block frees
        /// nothing; only Destroy releases the native connection.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        }
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
namespace MitaTo {
    /// <summary>TSchema that holds tschema info as long as a transaction is open</summary>
    public class TSchema : IDisposable {
        /// <summary>
        /// The field is internal, so other types in this assembly can read the native pointer
        /// directly.
        /// </summary>
        internal IntPtr m_pTSchemaPtr;
        /// <summary>init object with existing native object</summary>
        public TSchema(IntPtr p_pTSchemaPtr) {
            m_pTSchemaPtr = p_pTSchemaPtr;
        }
        void ReleaseManaged() {
        }
        /// <summary>
        /// Create allocates 96 bytes, passes them to Module1.rm, then calls Module1.rl on rm's
        /// result before wrapping it.
        /// </summary>
        unsafe public static TSchema Create() {
            _MitaTo.TSchema* pTSchema_l = (_MitaTo.TSchema*)Module1.AllocateMemory(96uL);
            // As in Connection.Create, a throw from rm leaves valid_l false, so the finally block
            // gives the 96-byte block back through delete.
            bool valid_l = false;
            _MitaTo.TSchema* pResult_l;
            try {
                if (pTSchema_l != null) {
                    pResult_l = Module1.rm(pTSchema_l);
                }
                else {
                    pResult_l = null;
                }
                valid_l = true;
            }
            finally {
                if (!valid_l) {
                    Module1.delete(pTSchema_l, 96uL);
                }
            }
            // This runs only when no exception left the try block. It passes the same constant,
            // 1048576, in all three positions.
            Module1.rl(pResult_l, 1048576u, 1048576u, 1048576u);
            IntPtr pTSchemaPtr_l = new IntPtr((void*)pResult_l);
            return new TSchema(pTSchemaPtr_l);
        }
        /// <summary>
        /// The order here is rk, then rj, both outside the null test, then ri and delete with 96
        /// inside it.
        /// </summary>
        unsafe public static void Destroy(TSchema p_pTSchema) {
            _MitaTo.TSchema* pTSchema_l = (_MitaTo.TSchema*)p_pTSchema.m_pTSchemaPtr.ToPointer();
            Module1.rk(pTSchema_l);
            Module1.rj(pTSchema_l);
            if (pTSchema_l != null) {
                Module1.ri(pTSchema_l);
                Module1.delete(pTSchema_l, 96uL);
            }
        }
        public IntPtr toTSchemaPtr() {
            return m_pTSchemaPtr;
        }
        /// <summary>
        /// The only call is to the empty ReleaseManaged and there is no finalizer, so the native
        /// TSchema is released only by Destroy.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                ReleaseManaged();
            }
        }
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
namespace MitaTo {
    /// <summary>
    /// Wraps a pointer obtained from UBitFlagSet.First or Get, or from another single's Next. The
    /// class has no Dispose or finalizer and frees nothing.
    /// </summary>
    public class UBitFlagSetSingle {
        internal unsafe _MitaTo.BitFlagSetSingle* m_pBitFlagSetSingle;
        internal unsafe UBitFlagSetSingle(_MitaTo.BitFlagSetSingle* p_pBitFlagSetSingle) {
            m_pBitFlagSetSingle = p_pBitFlagSetSingle;
        }
        public unsafe uint GetClassId() {
            uint ulClassId_l;
            ulClassId_l = Module1.tf(m_pBitFlagSetSingle);
            // KeepAlive after the native call keeps the wrapper reachable until tf returns. The
            // same pattern follows each native call in these wrappers.
            GC.KeepAlive(this);
            return ulClassId_l;
        }
        /// <summary>
        /// The result of agp is always wrapped, even when null. Callers can test it with
        /// UBitFlagSet.IsValid, which compares its address with the bound from tk.
        /// </summary>
        public unsafe UBitFlagSetSingle Next() {
            UBitFlagSetSingle pNext_l;
            pNext_l = new UBitFlagSetSingle(Module1.agp(m_pBitFlagSetSingle));
            GC.KeepAlive(this);
            return pNext_l;
        }
        /// <summary>
        /// The index goes straight to te; Clear and Check pass it to td and tc in the same way,
        /// with no range check in managed code.
        /// </summary>
        public unsafe void Set(uint p_ulIndex) {
            Module1.te(m_pBitFlagSetSingle, p_ulIndex);
            GC.KeepAlive(this);
        }
        public unsafe void Clear(uint p_ulIndex) {
            Module1.td(m_pBitFlagSetSingle, p_ulIndex);
            GC.KeepAlive(this);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Check(uint p_ulIndex) {
            bool bSet_l;
            bSet_l = Module1.tc(m_pBitFlagSetSingle, p_ulIndex);
            GC.KeepAlive(this);
            return bSet_l;
        }
        /// <summary>
        /// Both raw pointers go to ta. A null argument throws NullReferenceException before ta is
        /// reached.
        /// </summary>
        public unsafe void Copy(UBitFlagSetSingle p_pBitFlagSetSingle) {
            Module1.ta(m_pBitFlagSetSingle, p_pBitFlagSetSingle.m_pBitFlagSetSingle);
            GC.KeepAlive(this);
        }
    }
}
namespace MitaTo {
    /// <summary>
    /// Owns one native set. The UBitFlagSetSingle objects it returns hold no reference to it, so it
    /// must stay referenced and undisposed while they are in use.
    /// </summary>
    public class UBitFlagSet : IDisposable {
        internal unsafe _MitaTo.BitFlagSet* m_pBitFlagSet;
        /// <summary>
        /// The wrapper takes over the pointer, and Dispose or its finalizer hands it to Module1.free.
        /// A pointer must not be wrapped twice or wrapped while something else frees it.
        /// </summary>
        public unsafe UBitFlagSet(IntPtr p_pUBitFlagSetPtr) {
            m_pBitFlagSet = (_MitaTo.BitFlagSet*)p_pUBitFlagSetPtr.ToPointer();
        }
        /// <summary>
        /// Copy uses this constructor for the pointer from Module1.oo, so the same ownership rules
        /// apply to that pointer.
        /// </summary>
        internal unsafe UBitFlagSet(_MitaTo.BitFlagSet* p_pBitFlagSet) {
            m_pBitFlagSet = p_pBitFlagSet;
        }
        /// <summary>
        /// Only reached when Dispose() was never called, because Dispose() suppresses finalization.
        /// </summary>
        ~UBitFlagSet() {
            Dispose(false);
        }
        /// <summary>
        /// p_pBitFlagSet is read only to call oo, so disposing either set afterwards does not
        /// affect the other wrapper's pointer.
        /// </summary>
        unsafe public static UBitFlagSet Copy(UBitFlagSet p_pBitFlagSet) {
            // The new wrapper owns the result of Module1.oo, and frees that result independently
            // of p_pBitFlagSet.
            return new UBitFlagSet(Module1.oo(p_pBitFlagSet.m_pBitFlagSet));
        }
        void ReleaseManaged() {
        }
        unsafe void ReleaseNative() {
            // m_pBitFlagSet is not cleared after FreeMemory. Dispose() then calls
            // GC.SuppressFinalize, which keeps the finalizer from reaching this a second time.
            Module1.FreeMemory(m_pBitFlagSet);
            GC.KeepAlive(this);
        }
        /// <summary>to avoid copying we give back the pointer handle and do not delete it</summary>
        public unsafe IntPtr toUBitFlagSetPtr() {
            // The pointer remains owned by this wrapper. It must not be used after Dispose or the
            // wrapper's finalizer has freed it.
            IntPtr pBitFlagSetPtr_l;
            pBitFlagSetPtr_l = new IntPtr(m_pBitFlagSet);
            return pBitFlagSetPtr_l;
        }
        public unsafe UBitFlagSetSingle First() {
            UBitFlagSetSingle pFirst_l;
            // agq's result is wrapped without a null test, unlike Get.
            pFirst_l = new UBitFlagSetSingle(Module1.agq(m_pBitFlagSet));
            GC.KeepAlive(this);
            return pFirst_l;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsValid(UBitFlagSetSingle p_pBitFlagSetSingle) {
            bool bValid_l;
            // An element counts as valid when its address is strictly below the pointer tk returns
            // for this set. If tk returns address A, an element at A - 8 is valid and one at A is
            // not. This is a plain address comparison, so it only makes sense for elements taken
            // from this same set.
            bValid_l = (p_pBitFlagSetSingle.m_pBitFlagSetSingle < Module1.tk(m_pBitFlagSet));
            GC.KeepAlive(this);
            return bValid_l;
        }
        /// <returns>null if p_ulClassId does not exist</returns>
        public unsafe UBitFlagSetSingle Get(uint p_ulClassId) {
            UBitFlagSetSingle pSingle_l;
            _MitaTo.BitFlagSetSingle* pResult_l;
            // sz gives null for an unknown class id. Get turns that into a null reference instead
            // of a wrapper holding zero, which differs from First and Next.
            pResult_l = Module1.sz(m_pBitFlagSet, p_ulClassId);
            GC.KeepAlive(this);
            if (pResult_l != null) {
                pSingle_l = new UBitFlagSetSingle(pResult_l);
            }
            else {
                pSingle_l = null;
            }
            return pSingle_l;
        }
        [HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            // Both branches call ReleaseNative. Only the disposing branch also runs
            // ReleaseManaged, which is empty.
            if (disposing) {
                ReleaseManaged();
                ReleaseNative();
            }
            else {
                ReleaseNative();
            }
        }
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
namespace MitaTo {
    /// <summary>object id class that represents ids in the system</summary>
    public class ObjectId {
        /// <summary>
        /// Both sentinels are public, non-readonly and mutable through l and h. Code that changes
        /// an id must copy a sentinel first, for example new ObjectId(OBJECTID_NULL), or every user
        /// of the sentinel sees the change.
        /// </summary>
        public static ObjectId OBJECTID_NULL = new ObjectId(0uL, 0uL);
        public static ObjectId INVALID_OBJECTID = new ObjectId(ulong.MaxValue, ulong.MaxValue);
        /// <summary>
        /// l is the low half and h the high half: ToString prints h first and Compare orders by h
        /// first.
        /// </summary>
        public ulong l;
        public ulong h;
        /// <summary>
        /// The constructor takes the low half before the high half, the reverse of the text order
        /// from ToString and Parse.
        /// </summary>
        public ObjectId(ulong p_l, ulong p_h) {
            l = p_l;
            h = p_h;
        }
        /// <summary>copy construct from objectid</summary>
        public ObjectId(ObjectId p_poid) {
            l = p_poid.l;
            h = p_poid.h;
        }
        /// <summary>
        /// Both halves stay zero, equal in value to OBJECTID_NULL but a separate instance.
        /// </summary>
        public ObjectId() { }
        /// <summary>string representation</summary>
        public override string ToString() {
            // "x16" pads each half to 16 lowercase hex digits, so the text is always 32
            // characters. For h=1 and l=255 it is "0000000000000001" followed by
            // "00000000000000ff".
            return string.Concat(h.ToString("x16"), l.ToString("x16"));
        }
        public static ObjectId Parse(string p_strObjectId) {
            // Parse is the inverse of ToString: characters 0–15 go to h and 16–31 go to l, so the
            // example string gives h=1 and l=255 again. Input shorter than 32 characters throws
            // ArgumentOutOfRangeException from Substring, anything past 32 is ignored, and a
            // non-hex digit throws FormatException.
            return new ObjectId(ulong.Parse(p_strObjectId.Substring(16, 16), System.Globalization.NumberStyles.HexNumber), ulong.Parse(p_strObjectId.Substring(0, 16), System.Globalization.NumberStyles.HexNumber));
        }
        /// <summary>comparison</summary>
        /// <returns>0 equal 1 *this&gt;p_rval -1 *this&lt;p_rval</returns>
        public int Compare(ObjectId p_Right) {
            int result_l;
            if (h == p_Right.h) {
                if (l == p_Right.l) {
                    result_l = 0;
                }
                else {
                    result_l = l > p_Right.l ? 1 : -1;
                }
            }
            else {
                result_l = h > p_Right.h ? 1 : -1;
            }
            return result_l;
        }
    }
}
namespace MitaTo {
    /// <summary>class to represent a the result of a query operation. 
    ///contains the preloaded results as well as
    ///state information to continue the query operation</summary>
    public class UList {
        /// <summary>
        /// Holds the pointer only; there is no Dispose or finalizer, so this wrapper releases
        /// nothing.
        /// </summary>
        internal IntPtr m_pUListPtr;
        public UList(IntPtr p_pUListPtr) {
            m_pUListPtr = p_pUListPtr;
        }
    }
}
namespace MitaTo {
    public class stcObjectLink {
        /// <summary>
        /// The constructors copy the id into a new ObjectId, so later changes to the caller's id do
        /// not reach the link. The parameterless constructor leaves both fields null.
        /// </summary>
        public ObjectId oiObjectId;
        public uint[] aulClassId;
        public stcObjectLink() { }
        public stcObjectLink(ObjectId p_poiObjectId) {
            oiObjectId = new ObjectId(p_poiObjectId);
        }
        /// <summary>
        /// The class ids are cloned, then the clone is sorted ascending. Passing {5,2,9} stores
        /// {2,5,9} and leaves the caller's array as {5,2,9}. A null array throws
        /// NullReferenceException at Clone.
        /// </summary>
        public stcObjectLink(ObjectId p_poiObjectId, uint[] p_aulClassId) {
            oiObjectId = new ObjectId(p_poiObjectId);
            aulClassId = (uint[])p_aulClassId.Clone();
            Array.Sort(aulClassId);
        }
    }
}
namespace MitaTo {
    public class stcObjectLinkNamed : stcObjectLink {
        public Guid guidName;
        public string strFriendlyName;
        /// <summary>
        /// The base constructor copies and sorts first; the Guid and friendly name are then stored
        /// as given, and the name may be null.
        /// </summary>
        public stcObjectLinkNamed(ObjectId p_poiObjectId, uint[] p_aulClassId, Guid p_guidName, string p_strFriendlyName)
            : base(p_poiObjectId, p_aulClassId) {
            guidName = p_guidName;
            strFriendlyName = p_strFriendlyName;
        }
    }
}
namespace MitaTo {
    /// <summary>object that represents basic ability to store persistent information</summary>
    public class UObject {
        /// <summary>
        /// Not owned through Dispose or a finalizer. Only Close changes the pointer, and after
        /// Close every other method passes a null pointer to Module1.
        /// </summary>
        internal IntPtr m_pUObjectPtr;
        public UObject(IntPtr p_pUObjectPtr) {
            m_pUObjectPtr = p_pUObjectPtr;
        }
        public IntPtr toUObjectPtr() {
            return m_pUObjectPtr;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsDirty() {
            bool bDirty_l;
            bDirty_l = Module1.xm((_MitaTo.UObject*)m_pUObjectPtr.ToPointer());
            GC.KeepAlive(this);
            return bDirty_l;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsAvailableLoaded() {
            bool bLoaded_l;
            bLoaded_l = Module1.xl((_MitaTo.UObject*)m_pUObjectPtr.ToPointer());
            GC.KeepAlive(this);
            return bLoaded_l;
        }
        public unsafe ObjectId GetId() {
            ObjectId oiId_l;
            // The ObjectId from xk is copied into a new instance, so the caller gets its own
            // value.
            oiId_l = new ObjectId(Module1.xk((_MitaTo.UObject*)m_pUObjectPtr.ToPointer()));
            GC.KeepAlive(this);
            return oiId_l;
        }
        public unsafe ulong GetLastWriteTime() {
            ulong ullTime_l;
            ullTime_l = Module1.xj((_MitaTo.UObject*)m_pUObjectPtr.ToPointer());
            GC.KeepAlive(this);
            return ullTime_l;
        }
        public unsafe int SetArray(ulong p_ullFullAttributeId, IntPtr p_aValue, uint p_ulLength) {
            int hr_l;
            // The raw address and p_ulLength go to xh unchanged. Managed memory behind p_aValue
            // must stay pinned until the call returns, and the int result is returned without a
            // check, as in every setter here.
            hr_l = Module1.xh((_MitaTo.UObject*)m_pUObjectPtr.ToPointer(), p_ullFullAttributeId, p_aValue.ToPointer(), p_ulLength);
            GC.KeepAlive(this);
            return hr_l;
        }
        public unsafe int SetBsob(ulong p_ullFullAttributeId, IntPtr p_pValue) {
            int hr_l;
            hr_l = Module1.xf((_MitaTo.UObject*)m_pUObjectPtr.ToPointer(), p_ullFullAttributeId, p_pValue.ToPointer());
            GC.KeepAlive(this);
            return hr_l;
        }
        public unsafe void Load(UBitFlagSet p_pbfsLoad, IntPtr p_hActionGroup) {
            // Only this UObject is kept alive. The caller must keep p_pbfsLoad referenced and
            // undisposed until Load returns, because its finalizer frees the set that wx is using.
            Module1.wx((_MitaTo.UObject*)m_pUObjectPtr.ToPointer(), p_pbfsLoad.m_pBitFlagSet, p_hActionGroup.ToPointer());
            GC.KeepAlive(this);
        }
        public unsafe void Store(IntPtr p_hActionGroup) {
            Module1.ww((_MitaTo.UObject*)m_pUObjectPtr.ToPointer(), p_hActionGroup.ToPointer());
            GC.KeepAlive(this);
        }
        public unsafe void Close() {
            // wv gets the pointer before the field is set to zero. Calls after Close hand a null
            // pointer to Module1.
            Module1.wv((_MitaTo.UObject*)m_pUObjectPtr.ToPointer());
            m_pUObjectPtr = new IntPtr(0);
            GC.KeepAlive(this);
        }
        public unsafe int GetLastError() {
            int hr_l;
            hr_l = Module1.wu((_MitaTo.UObject*)m_pUObjectPtr.ToPointer());
            GC.KeepAlive(this);
            return hr_l;
        }
        public unsafe void SetLastError(int p_hrLastError) {
            Module1.wt((_MitaTo.UObject*)m_pUObjectPtr.ToPointer(), p_hrLastError);
            GC.KeepAlive(this);
        }
        public unsafe int SetBool(ulong p_ullFullAttributeId, [MarshalAs(UnmanagedType.U1)] bool p_Value) {
            int hr_l;
            // The typed setters from here on differ only in the Module1 function and the value
            // type. The bool is marshalled as one byte, U1.
            hr_l = Module1.vb((_MitaTo.UObject*)m_pUObjectPtr.ToPointer(), p_ullFullAttributeId, p_Value);
            GC.KeepAlive(this);
            return hr_l;
        }
        public unsafe int SetInt8(ulong p_ullFullAttributeId, sbyte p_Value) {
            int hr_l;
            hr_l = Module1.va((_MitaTo.UObject*)m_pUObjectPtr.ToPointer(), p_ullFullAttributeId, p_Value);
            GC.KeepAlive(this);
            return hr_l;
        }
        public unsafe int SetUInt8(ulong p_ullFullAttributeId, byte p_Value) {
            int hr_l;
            hr_l = Module1.uz((_MitaTo.UObject*)m_pUObjectPtr.ToPointer(), p_ullFullAttributeId, p_Value);
            GC.KeepAlive(this);
            return hr_l;
        }
        public unsafe int SetInt16(ulong p_ullFullAttributeId, short p_Value) {
            int hr_l;
            hr_l = Module1.uy((_MitaTo.UObject*)m_pUObjectPtr.ToPointer(), p_ullFullAttributeId, p_Value);
            GC.KeepAlive(this);
            return hr_l;
        }
        public unsafe int SetUInt16(ulong p_ullFullAttributeId, ushort p_Value) {
            int hr_l;
            hr_l = Module1.ux((_MitaTo.UObject*)m_pUObjectPtr.ToPointer(), p_ullFullAttributeId, p_Value);
            GC.KeepAlive(this);
            return hr_l;
        }
        public unsafe int SetInt32(ulong p_ullFullAttributeId, int p_Value) {
            int hr_l;
            hr_l = Module1.uw((_MitaTo.UObject*)m_pUObjectPtr.ToPointer(), p_ullFullAttributeId, p_Value);
            GC.KeepAlive(this);
            return hr_l;
        }
        public unsafe int SetUInt32(ulong p_ullFullAttributeId, uint p_Value) {
            int hr_l;
            hr_l = Module1.uv((_MitaTo.UObject*)m_pUObjectPtr.ToPointer(), p_ullFullAttributeId, p_Value);
            GC.KeepAlive(this);
            return hr_l;
        }
        public unsafe int SetInt64(ulong p_ullFullAttributeId, long p_Value) {
            int hr_l;
            hr_l = Module1.uu((_MitaTo.UObject*)m_pUObjectPtr.ToPointer(), p_ullFullAttributeId, p_Value);
            GC.KeepAlive(this);
            return hr_l;
        }
        public unsafe int SetUInt64(ulong p_ullFullAttributeId, ulong p_Value) {
            int hr_l;
            hr_l = Module1.ut((_MitaTo.UObject*)m_pUObjectPtr.ToPointer(), p_ullFullAttributeId, p_Value);
            GC.KeepAlive(this);
            return hr_l;
        }
        public unsafe int SetFloat(ulong p_ullFullAttributeId, float p_Value) {
            int hr_l;
            hr_l = Module1.uo((_MitaTo.UObject*)m_pUObjectPtr.ToPointer(), p_ullFullAttributeId, p_Value);
            GC.KeepAlive(this);
            return hr_l;
        }
        public unsafe int SetDouble(ulong p_ullFullAttributeId, double p_Value) {
            int hr_l;
            hr_l = Module1.un((_MitaTo.UObject*)m_pUObjectPtr.ToPointer(), p_ullFullAttributeId, p_Value);
            GC.KeepAlive(this);
            return hr_l;
        }
        public unsafe int SetWChar(ulong p_ullFullAttributeId, [MarshalAs(UnmanagedType.U2)] char p_Value) {
            int hr_l;
            // The char is marshalled as a 16-bit U2 value.
            hr_l = Module1.ul((_MitaTo.UObject*)m_pUObjectPtr.ToPointer(), p_ullFullAttributeId, p_Value);
            GC.KeepAlive(this);
            return hr_l;
        }
        public unsafe int SetDateTime(ulong p_ullFullAttributeId, DateTime p_Value) {
            int hr_l;
            // ToFileTimeUtc counts 100-nanosecond ticks since 1601-01-01 UTC. A Local value is
            // converted to UTC first, while Utc and Unspecified values are used as they are. For
            // example, 1601-01-01 00:00:01 UTC gives 10000000. A date before 1601 throws
            // ArgumentOutOfRangeException before uj is called.
            hr_l = Module1.uk((_MitaTo.UObject*)m_pUObjectPtr.ToPointer(), p_ullFullAttributeId, (ulong)p_Value.ToFileTimeUtc());
            GC.KeepAlive(this);
            return hr_l;
        }
        public unsafe int SetAString(ulong p_ullFullAttributeId, string p_Value) {
            // The string is converted to the system ANSI code page, and characters it cannot
            // represent are replaced. A null string gives IntPtr.Zero, so uj then receives a null
            // pointer.
            IntPtr pAnsi_l = Marshal.StringToHGlobalAnsi(p_Value);
            sbyte* pszValue_l = (sbyte*)pAnsi_l.ToPointer();
            int hr_l;
            hr_l = Module1.uj((_MitaTo.UObject*)m_pUObjectPtr.ToPointer(), p_ullFullAttributeId, pszValue_l);
            // The buffer is freed as soon as uj returns, so uj must not keep the pointer.
            Marshal.FreeHGlobal(pAnsi_l);
            GC.KeepAlive(this);
            return hr_l;
        }
    }
}
namespace MitaTo {
    /// <summary>object for event results</summary>
    public class stcEventInfo {
        /// <summary>
        /// IEventClient.Notify receives these in one array, each carrying an object id and a 16-bit
        /// type code.
        /// </summary>
        public ObjectId oiId;
        public ushort usType;
    }
}
namespace MitaTo {
    /// <summary>callback interface for notification from MitaTo to host 
    ///that is async to actual activity from MitaTo</summary>
    public abstract class IEventClient {
        public abstract int Notify(stcEventInfo[] p_aEventInfo);
    }
}
namespace MitaTo {
    public partial class UStorage : IDisposable {
        /// <summary>
        /// The same call, yl, runs from Dispose(true) through ReleaseManaged and from the finalizer
        /// through Dispose(false).
        /// </summary>
        internal IntPtr m_pUStoragePtr;
        public UStorage(IntPtr p_pUStoragePtr) {
            m_pUStoragePtr = p_pUStoragePtr;
        }
        ~UStorage() {
            Dispose(false);
        }
        void ReleaseManaged() {
            yl();
        }
        /// <summary>
        /// The pointer is returned without passing ownership and must not be used after Dispose.
        /// </summary>
        public IntPtr toUStoragePtr() {
            return m_pUStoragePtr;
        }
        [HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                ReleaseManaged();
            }
            else {
                yl();
            }
        }
        public void Dispose() {
            Dispose(true);
            // Suppressing the finalizer after yl has run keeps yl from being reached again when
            // the object is collected.
            GC.SuppressFinalize(this);
        }
    }
}
namespace MitaTo {
    public partial class UDomain : IDisposable {
        /// <summary>
        /// Follows the same pattern as UStorage: both Dispose paths end in yn, and Dispose()
        /// suppresses the finalizer afterwards.
        /// </summary>
        IntPtr m_pUDomainPtr;
        public UDomain(IntPtr p_pUDomainPtr) {
            m_pUDomainPtr = p_pUDomainPtr;
        }
        ~UDomain() {
            Dispose(false);
        }
        void ReleaseManaged() {
            yn();
        }
        public IntPtr toUDomainPtr() {
            return m_pUDomainPtr;
        }
        [HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                ReleaseManaged();
            }
            else {
                yn();
            }
        }
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
namespace MitaTo {
    public partial class IMitaToControl : IDisposable {
        IntPtr m_pIMitaToControlPtr;
        /// <summary>
        /// The constructor is internal, so only code in this assembly can create the wrapper. Both
        /// Dispose paths end in yp.
        /// </summary>
        internal IMitaToControl(IntPtr p_pIMitaToControlPtr) {
            m_pIMitaToControlPtr = p_pIMitaToControlPtr;
        }
        ~IMitaToControl() {
            Dispose(false);
        }
        void ReleaseManaged() {
            yp();
        }
        [HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                ReleaseManaged();
            }
            else {
                yp();
            }
        }
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
namespace MitaTo {
    public class stcTVersion {
        public uint ulVersion;
        public uint ulExVersion;
        public uint ulCommentVersion;
        public uint _zero;
    }
}
namespace MitaTo {
    public class stcTAttribute {
        public uint ulDataType;
        public uint ulArrayLength;
        public Guid guidLinkedType;
        public string strName;
        public string strDescription;
    }
}
namespace MitaTo {
    public partial class USchemaEdit : IDisposable {
        IntPtr m_pUSchemaEditPtr;
        /// <summary>init object with existing native object</summary>
        public USchemaEdit(IntPtr p_pUSchemaEditPtr) {
            // Like the other partial wrappers, both Dispose paths reach yr, and Dispose()
            // suppresses the finalizer after the call.
            m_pUSchemaEditPtr = p_pUSchemaEditPtr;
        }
        ~USchemaEdit() {
            Dispose(false);
        }
        void ReleaseManaged() {
            yr();
        }
        public IntPtr toUSchemaEditPtr() {
            return m_pUSchemaEditPtr;
        }
        [HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                ReleaseManaged();
            }
            else {
                yr();
            }
        }
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
namespace MitaTo {
    /// <summary>configuration parameter for a specific kind of connection to the server</summary>
    public class stcBinding {
        /// <summary>
        /// aullAddress is a ulong array. An IPv6 address fills two elements, but nothing here
        /// checks the array's length.
        /// </summary>
        public uint ulId;
        public ushort usServiceType;
        /// <summary>ipv6 address in network byte order (0 host specifier)</summary>
        public ulong[] aullAddress;
        /// <summary>port for the network host in network byte order or udp port (0 random)</summary>
        public ushort usPort;
        /// <summary>can be netbios name (with leading backslashes) or DNS name or x500 or xml etc</summary>
        public string strHostName;
        /// <summary>secure server authentification parameter of length 256 bits</summary>
        public byte[] pCertHash;
        /// <summary>
        /// pCertHash is not checked either; 256 bits is 32 bytes. These four option words match the
        /// ones in stcConnectionOptions.
        /// </summary>
        public uint ulKeySize;
        public uint ulKeyExchangeOptions;
        public uint ulAuthenticationOptions;
        public uint ulLoginOptions;
    }
}
namespace MitaTo {
    /// <summary>server info predefines tcp/ucp/shm hosting of a service</summary>
    public class stcServerInfo {
        public ushort usType;
        public ushort usPort;
        public string strAddress;
    }
}
namespace MitaTo {
    public class stcStorageDiskSettings {
        /// <summary>
        /// This class does not check that ullCacheSizeMin is at most ullCacheSizeMax, or the value
        /// of ullCacheSizeDelta.
        /// </summary>
        public ulong ullCacheSizeMin;
        public ulong ullCacheSizeMax;
        public ulong ullCacheSizeDelta;
        public uint ulCacheHalfLife;
        public ushort usFragmentingStep;
        public ushort usFragmentingMaxSteps;
        public ushort usFragmentingLength;
    }
}
namespace MitaTo {
    /// <summary>structure that contains Disk open info: Path, Id, DiskType (RawDiskId or FileDiskId)</summary>
    public class stcStorageDiskOpen {
        public Guid guidId;
        public string strPath;
        public ushort usDiskType;
        public uint ulMaxActiveIo;
        public ulong ullIdleBlockSize;
        /// <summary>
        /// Settings is a reference to a separate object and stays null unless it is assigned.
        /// </summary>
        public stcStorageDiskSettings Settings;
    }
}
namespace MitaTo {
    /// <summary>structure that contains Disk create info: stcStorageDiskOpen stcStorageDiskOpen, ClusterShift </summary>
    public class stcStorageDiskCreate {
        public ushort usClusterShift;
        /// <summary>
        /// Open is a nested reference that stays null unless set, so a create request carries every
        /// open field plus usClusterShift.
        /// </summary>
        public stcStorageDiskOpen Open;
    }
}
namespace MitaTo {
    /// <summary>the domain structure abstracts a data space that spans multiple storages on multiple disks</summary>
    public class stcDomainSettings {
        public Guid guidId;
        public string strName;
        public uint ulFlags;
    }
}
namespace MitaTo {
    public class stcStorageSettings {
        public Guid guidId;
        public string strName;
        public uint ulFlags;
        /// <summary>
        /// usStorageId and ubtServerId have the same types as the fields in stcDomainStorage.
        /// </summary>
        public ushort usStorageId;
        public byte ubtServerId;
        public byte ubtSecureBlockShift;
        public uint ulLogDataPoolLength;
        public uint ulLogDataReplicationPoolLength;
        public uint ulLogDataBlockSize;
        public uint ulMinStorageElementCount;
        public uint ulMaxStorageElementCount;
        public uint ulMinStorageDataSize;
        public uint ulMaxStorageDataSize;
        public uint ulDeltaStorageDataSize;
        public uint ulMinPartObjectCount;
        public uint ulMaxPartObjectCount;
        public uint ulCacheHalfLife;
        public uint ulMinStorageCount;
        public uint ulMaxStorageCount;
        public uint ulDeltaStorageCount;
        public uint ulMinPartCount;
        public uint ulMaxPartCount;
        public uint ulDeltaPartCount;
        public uint ulWriteDownThreadCount;
        public uint ulMaxIncompleteTransaction;
        public uint ulReplicationThreadCount;
        public uint ulEventThreadCount;
    }
}
namespace MitaTo {
    /// <summary>
    /// Pairs a domain Guid with a storage Guid and repeats the storage's 16-bit id and 8-bit server
    /// id.
    /// </summary>
    public class stcDomainStorage {
        public Guid guidDomainId;
        public Guid guidStorageId;
        public ushort usStorageId;
        public byte ubtServerId;
    }
}
namespace MitaTo {
    public partial class IMitaToConfiguration : IDisposable {
        IntPtr m_pIMitaToConfigurationPtr;
        /// <summary>
        /// Internal like IMitaToControl, and both Dispose paths end in yt.
        /// </summary>
        internal IMitaToConfiguration(IntPtr p_pIMitaToConfigurationPtr) {
            m_pIMitaToConfigurationPtr = p_pIMitaToConfigurationPtr;
        }
        ~IMitaToConfiguration() {
            Dispose(false);
        }
        void ReleaseManaged() {
            yt();
        }
        [HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                ReleaseManaged();
            }
            else {
                yt();
            }
        }
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
namespace MitaTo {
    public class ThreadInit {
        /// <summary>
        /// No state is kept here: whether a thread was initialized is not recorded, and each call
        /// goes straight to Module1, with 0u passed to rt.
        /// </summary>
        unsafe public static void InitializeThread() {
            Module1.rt(0u);
        }
        unsafe public static void UninitializeThread() {
            Module1.rs();
        }
    }
}
