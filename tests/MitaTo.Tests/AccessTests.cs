/*
 * Tests the managed access layer against a fresh domain for each test, since xUnit builds a new
 * instance per test and Dispose destroys the domain. The constructor seeds two named objects into
 * the domain's state. The tests then query and open those objects by GUID, store and load an
 * object inside a transaction, and walk a native bit-flag set. They also run queued work through a
 * wait object and round-trip a record through its struct format.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using MitaToAccess;
using Xunit;

namespace MitaTo.Tests;

/// <summary>
/// Empty WObject subclass that gives the generic Open and OpenNamedObject calls a concrete type to
/// hand back.
/// </summary>
public class Person : WObject { }

/// <summary>
/// Record is used only through this attribute, which StructFormatRoundTrips fetches by reflection
/// to convert one instance to native memory and back.
/// </summary>
[WStructFormat(new uint[] { 32, 0, 4, 8, 16, 24 })]
public class Record
{
    public int lAge;
    public ushort usKind;
    public double dScore;
    public string strName;
    public bool bActive;
}

/// <summary>MitaToAccess through the engine stand-in: domain, named objects, transactions, wait objects, struct format</summary>
public class AccessTests : IDisposable
{
    readonly WDomain domain = WDomain.Create();
    /// <summary>
    /// Static, so every test instance seeds the same two GUIDs into its own domain; lookups that
    /// must miss use a new Guid.NewGuid instead.
    /// </summary>
    static readonly Guid name1 = Guid.NewGuid(), name2 = Guid.NewGuid();

    public AccessTests()
    {
        // no line of the product creates a named object: they are put into the stand-in domain here
        var state = Module1.Unwrap<Module1.DomainState>(domain.m_DomainStoragePtr.puDomain.toUDomainPtr());
        // ObjectId(9, 1) sets l = 9 and h = 1, and the class ids are deliberately unsorted:
        // NamesAreQueriedFoundOrNot reads them back as { 2, 5 }.
        state.AddNamedObject(new stcObjectLinkNamed(new ObjectId(9, 1), new uint[] { 5, 2 }, name1, "first"));
        state.AddNamedObject(new stcObjectLinkNamed(new ObjectId(3, 1), new uint[] { 7 }, name2, "second"));
    }

    public void Dispose() => WDomain.Destroy(domain);

    [Fact]
    public void NamesAreQueriedFoundOrNot()
    {
        // The ids come back in query order, not seeding order, so asking for name2 then name1
        // yields l values 3 then 9.
        Assert.Equal(0, domain.QueryNamedObjectId(new[] { name2, name1 }, out var ids));
        Assert.Equal(new ulong[] { 3, 9 }, Array.ConvertAll(ids, i => i.l));
        Assert.Equal(0, domain.QueryNamedObjectLink(new[] { name1 }, out var links));
        Assert.Equal(new uint[] { 2, 5 }, links[0].aulClassId);
        Assert.Equal(0, domain.QueryNamedObject(new[] { name1 }, out var named));
        Assert.Equal("first", named[0].strFriendlyName);
        // With these arguments only the object named "second" comes back.
        Assert.Equal(0, domain.QueryNamedObjectMultiple(1, 5, out named));
        Assert.Equal("second", Assert.Single(named).strFriendlyName);
        // A single unknown GUID fails the whole batch, and the out array is left null rather than
        // partly filled.
        Assert.Equal(unchecked((int)0x80070490), domain.QueryNamedObjectId(new[] { name1, Guid.NewGuid() }, out ids));
        Assert.Null(ids);
    }

    [Fact]
    public void NamedObjectsOpenAndSortById()
    {
        var t = domain.CreateTransaction();
        Assert.Equal(0, domain.OpenNamedObject(out Person first, name1, t));
        Assert.Equal(0, domain.OpenNamedObject(out Person second, name2, t));
        Assert.Same(domain, first.GetDomain());
        var objects = new WObject[] { first, second };
        // Sorting is in place; both ids have h = 1, so l decides and second (l = 3) goes before
        // first (l = 9).
        WObject.SortObjectById(objects);
        Assert.Equal(new[] { (WObject)second, first }, objects);
        Assert.True(WObject.IsOfType(new uint[] { 7 }, new uint[] { 7 }));
        // A missing name gives a negative HRESULT and a null out object, not an exception.
        Assert.True(domain.OpenNamedObject(out Person missing, Guid.NewGuid(), t) < 0);
        Assert.Null(missing);
        first.Dispose();
        // The second Dispose must be harmless; afterwards GetObject returns null.
        first.Dispose();
        Assert.Null(first.GetObject());
        domain.DestroyTransaction(t);
    }

    [Fact]
    public void StoreInATransactionClearsDirty()
    {
        var t = domain.CreateTransaction();
        domain.Open(out Person person, new ObjectId(9, 1), t);
        var obj = person.GetObject();
        // Object 9/1 exists only because the constructor seeded it; writes mark the object dirty
        // until Store.
        Assert.Equal(0, obj.SetInt32(1, 42));
        Assert.Equal(0, obj.SetAString(2, "text"));
        Assert.True(obj.IsDirty());
        obj.Store(t);
        Assert.False(obj.IsDirty());
        // GetLastWriteTime is a FILETIME, so a freshly stored object must convert to a time within
        // the last minute.
        Assert.True(DateTime.FromFileTimeUtc((long)obj.GetLastWriteTime()) > DateTime.UtcNow.AddMinutes(-1));
        obj.SetInt32(1, 43);
        // Loading over the unsaved write of 43 discards it, which is why IsDirty reads false
        // again.
        obj.Load(FlagSet(), t);
        Assert.True(obj.IsAvailableLoaded());
        Assert.False(obj.IsDirty());
        person.Dispose();
        Assert.True(domain.Open(out Person unknown, new ObjectId(1, 77), t) < 0);
        // After a failed Open, the domain keeps the failing id and its HRESULT; ObjectId(1, 77)
        // reports h = 77.
        domain.GetLastError(out var failed, out var hr);
        Assert.Equal((77UL, unchecked((int)0x80070490)), (failed.h, hr));
        domain.DestroyTransaction(t);
    }

    /// <summary>a native flag set of class ids 4 and 9, as the engine lays it out</summary>
    static unsafe UBitFlagSet FlagSet()
    {
        // A header and its two singles share one zeroed block, and set + 1 points just past the
        // header, where the singles start.
        var set = (_MitaTo.BitFlagSet*)NativeMemory.AllocZeroed((nuint)(sizeof(_MitaTo.BitFlagSet) + 2 * sizeof(_MitaTo.BitFlagSetSingle)));
        set->ulCount = 2;
        ((_MitaTo.BitFlagSetSingle*)(set + 1))[0].ulClassId = 4;
        ((_MitaTo.BitFlagSetSingle*)(set + 1))[1].ulClassId = 9;
        // The wrapper takes the raw pointer; the large set below shows that its Dispose frees that
        // memory.
        return new UBitFlagSet(new IntPtr(set));
    }

    [Fact]
    public unsafe void FlagSetIsWalkedAndLookedUp()
    {
        var set = FlagSet();
        var ids = new System.Collections.Generic.List<uint>();
        // First, IsValid and Next walk the singles in memory order, giving 4 then 9.
        for (var single = set.First(); set.IsValid(single); single = single.Next()) ids.Add(single.GetClassId());
        Assert.Equal(new uint[] { 4, 9 }, ids);
        // Get looks up by class id, and 5 is not in the set.
        Assert.Null(set.Get(5));
        set.Get(9).Set(200);
        Assert.True(set.Get(9).Check(200));
        // Copy is deep: clearing bit 200 in the original leaves it set in the copy.
        var copy = UBitFlagSet.Copy(set);
        set.Get(9).Clear(200);
        Assert.False(set.Get(9).Check(200));
        Assert.True(copy.Get(9).Check(200));
        // A single's Copy takes the bits of another single, here moving bit 200 from the copy's
        // class 9 into class 4.
        set.Get(4).Copy(copy.Get(9));
        Assert.True(set.Get(4).Check(200));
        // a set too large for the heap's arenas lives in its own mapping until Dispose frees it
        var large = (_MitaTo.BitFlagSet*)NativeMemory.AllocZeroed((nuint)(sizeof(_MitaTo.BitFlagSet) + (1 << 21) * sizeof(_MitaTo.BitFlagSetSingle)));
        large->ulCount = 1 << 21;
        // hblkhd is glibc's count of bytes held in separately mapped blocks; freeing the large set
        // must drop it by at least the singles' size.
        var mapped = mallinfo2().hblkhd;
        new UBitFlagSet(new IntPtr(large)).Dispose();
        Assert.True(mallinfo2().hblkhd + (1 << 21) * (nuint)sizeof(_MitaTo.BitFlagSetSingle) <= mapped);
    }

    /// <summary>
    /// Mirrors glibc's mallinfo2 field by field; it is returned by value, so the order and count of
    /// the ten fields must match.
    /// </summary>
    struct MallInfo2 { public nuint arena, ordblks, smblks, hblks, hblkhd, usmblks, fsmblks, uordblks, fordblks, keepcost; }
    [DllImport("libc")] static extern MallInfo2 mallinfo2();

    [Fact]
    public void WaitObjectRunsWhatWasQueued()
    {
        var wait = domain.CreateWaitObject();
        domain.Open(out Person person, new ObjectId(3, 1), wait);
        var obj = person.GetObject();
        obj.SetBool(1, true);
        // Storing through a wait object only queues the write, so the object stays dirty until
        // ExecuteWait runs it.
        obj.Store(wait);
        Assert.True(obj.IsDirty());
        // ownsHandle is false, so disposing the event leaves the domain's handle open for
        // DestroyWaitObject.
        using var handle = new ManualResetEvent(false) { SafeWaitHandle = new SafeWaitHandle(domain.WaitableHandle(wait), false) };
        Assert.False(handle.WaitOne(0));
        Assert.Equal(0, domain.ExecuteWait(wait));
        Assert.True(handle.WaitOne(0));
        Assert.False(obj.IsDirty());
        Assert.Equal(0, domain.ExecuteResult(wait));
        person.Dispose();
        domain.DestroyWaitObject(wait);
    }

    [Fact]
    public void DomainIsHandedOutWhileConnected()
    {
        // GetDomain answers only while a connection to this address and port is open.
        Assert.Null(domain.GetDomain("127.0.0.1", 9401));
        var connection = Connection.Create();
        Assert.Equal(0, API.Connect(connection, "127.0.0.1", 9401, new stcConnectionOptions(), out var configuration, out var control));
        Assert.Same(domain.m_DomainStoragePtr.puDomain, domain.GetDomain("127.0.0.1", 9401));
        configuration.Dispose();
        control.Dispose();
        // The configuration and control objects are disposed before their connection is destroyed.
        Connection.Destroy(connection);
        Assert.Null(domain.GetDomain("127.0.0.1", 9401));
    }

    [Fact]
    public void StructFormatRoundTrips()
    {
        var format = (WStructFormat)Attribute.GetCustomAttribute(typeof(Record), typeof(WStructFormat));
        var native = format.ManagedToNative(new Record { lAge = -5, usKind = 7, dScore = 2.5, strName = "Ann", bActive = true });
        var back = new Record();
        format.NativeToManaged(back, native);
        Assert.Equal((-5, (ushort)7, 2.5, "Ann", true), (back.lAge, back.usKind, back.dScore, back.strName, back.bActive));
        // NativeToManaged has already copied the string out, so the native block can be freed
        // afterwards.
        format.FreeNative(native);
    }
}
