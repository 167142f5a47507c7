/*
 * Checks value behaviour that needs no server: how ObjectId prints, parses and orders; how a link
 * sorts its class ids; the subset rule of IsOfType; and how many cmdlets the module exports.
 */
using System.Linq;
using MitaTo;
using MitaToAccess;
using Xunit;

namespace MitaTo.Tests;

public class BuildTests
{
    [Fact]
    public void ObjectIdPrintsParsesAndOrders()
    {
        var id = new ObjectId(1, 0x2A);
        // h prints first, then l, each as 16 lowercase hex digits.
        Assert.Equal("000000000000002a0000000000000001", id.ToString());
        var back = ObjectId.Parse(id.ToString());
        Assert.Equal((1UL, 0x2AUL), (back.l, back.h));
        Assert.Equal(0, id.Compare(back));
        Assert.Equal(1, new ObjectId(5, 7).Compare(new ObjectId(3, 7)));
        // h is compared first, so h = 1 sorts below h = 2 even though its l of 9 is larger.
        Assert.Equal(-1, new ObjectId(9, 1).Compare(new ObjectId(0, 2)));
        Assert.Equal(1, ObjectId.INVALID_OBJECTID.Compare(new ObjectId(ulong.MaxValue - 1, ulong.MaxValue)));
    }

    [Fact]
    public void ObjectLinkSortsACopyOfItsClassIds()
    {
        var ids = new uint[] { 9, 2, 5, 2 };
        var link = new stcObjectLink(new ObjectId(1, 1), ids);
        Assert.Equal(new uint[] { 2, 2, 5, 9 }, link.aulClassId);
        // The link sorts its own copy and keeps duplicates; the caller's array is untouched.
        Assert.Equal(new uint[] { 9, 2, 5, 2 }, ids);
    }

    [Fact]
    public void IsOfTypeNeedsEveryTypeIdInTheQuery()
    {
        Assert.True(WObject.IsOfType(new uint[] { 2, 5 }, new uint[] { 1, 2, 5, 9 }));
        Assert.False(WObject.IsOfType(new uint[] { 3 }, new uint[] { 1, 2, 5, 9 }));
        // A null query is never of any type.
        Assert.False(WObject.IsOfType(null, new uint[] { 1 }));
    }

    [Fact]
    public void ModuleImportsWithItsCmdlets()
    {
        using var shell = new Shell();
        var names = shell.Run("Get-Command -Module MitaTo | ForEach-Object Name").Select(o => o.ToString()).ToList();
        // This exact count must change whenever a cmdlet is added or removed.
        Assert.Equal(49, names.Count);
        Assert.Contains("Open-Connection", names);
        Assert.Contains("Do-RecoveryAll", names);
    }
}
