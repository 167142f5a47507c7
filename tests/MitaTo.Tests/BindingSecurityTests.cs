/*
 * Tests the binding, security-descriptor and limit cmdlets through Shell, each test in its own
 * runspace. The constructor leaves $c there, connected to port 9301. Results arrive as PSObjects,
 * and BaseObject is unwrapped to the underlying structs. Fails returns the error text, so the
 * tests check HRESULTs in messages.
 */
using System;
using System.Linq;
using System.Net;
using Xunit;

namespace MitaTo.Tests;

/// <summary>bindings, security descriptors and limits, run by cmdlet name</summary>
public class BindingSecurityTests : IDisposable
{
    readonly Shell shell = new Shell();

    /// <summary>
    /// Every later Run in the same runspace sees $c.
    /// </summary>
    public BindingSecurityTests() => shell.Run("$c = Open-Connection 127.0.0.1 -ServerPort 9301");

    public void Dispose() => shell.Dispose();

    /// <summary>
    /// Type 0 is the binding type these tests insert into and clear.
    /// </summary>
    stcBinding[] Bindings() => shell.Run("Enum-Binding $c -Type 0").Select(o => (stcBinding)o.BaseObject).ToArray();

    [Fact]
    public void BindingsAreInsertedListedAndRemoved()
    {
        shell.Run("Insert-Binding $c -Address 127.0.0.1 -Port 9013 -CertHash ab01 -KeySize 256; Insert-Binding $c -Address ::1 -Port 9014 -HostName h");
        var bindings = Bindings();
        Assert.Equal(2, bindings.Length);
        // Each ulong of the address is turned into bytes in host order; the IPv4 address is
        // expected back in its IPv4-mapped IPv6 form.
        var bytes = bindings[0].aullAddress.SelectMany(BitConverter.GetBytes).ToArray();
        Assert.Equal(IPAddress.Parse("127.0.0.1").MapToIPv6(), new IPAddress(bytes));
        // The port is stored in network byte order, so it is swapped back before comparing; 9013
        // fits in a short.
        Assert.Equal(9013, IPAddress.NetworkToHostOrder((short)bindings[0].usPort));
        Assert.Equal(new byte[] { 0xAB, 0x01, 0 }, bindings[0].pCertHash.Take(3));
        // The hex "ab01" fills only the first two bytes of a 32-byte (256-bit) hash; the rest stay
        // zero.
        Assert.Equal((32, 256u), (bindings[0].pCertHash.Length, bindings[0].ulKeySize));
        Assert.Equal(("h", 2u), (bindings[1].strHostName, bindings[1].ulId));
        // The same address and port is refused again even without a certificate hash.
        Assert.Contains("0x800700B7", shell.Fails("Insert-Binding $c -Address 127.0.0.1 -Port 9013"));
        shell.Run("Remove-Binding $c -Address ::1 -Port 9014 -HostName h");
        Assert.Single(Bindings());
        // Failures read "<Method> failed with HRESULT 0x...".
        Assert.Contains("RemoveBinding failed with HRESULT 0x80070490", shell.Fails("Remove-Binding $c -Address ::1 -Port 9014 -HostName h"));
        shell.Run("Remove-AllBinding $c -Type 0");
        Assert.Empty(Bindings());
        // Only needs to complete without writing an error.
        shell.Run("Set-ConfigBinding $c -Address 127.0.0.1");
    }

    [Fact]
    public void BindingRefusesABadHashOrAddress()
    {
        Assert.Contains("hex", shell.Fails("Insert-Binding $c -Address 127.0.0.1 -Port 1 -CertHash xyz"));
        // 66 hex digits make 33 bytes, one more than a 256-bit hash holds.
        Assert.Contains("256 bits", shell.Fails($"Insert-Binding $c -Address 127.0.0.1 -Port 1 -CertHash {new string('a', 66)}"));
        Assert.Contains("invalid IP address", shell.Fails("Insert-Binding $c -Address nohost -Port 1"));
        // None of the refused inserts leaves a binding behind.
        Assert.Empty(Bindings());
    }

    [Fact]
    public void SecurityIsSetAndBroughtBack()
    {
        var initial = shell.Run("Get-Security $c -Type 1").Single().ToString();
        shell.Run("Set-Security $c -Type 1 -SecurityDescriptor 'D:(A;;GA;;;WD)'");
        Assert.Equal("D:(A;;GA;;;WD)", shell.Run("Get-Security $c -Type 1").Single().ToString());
        // Setting type 1 leaves type 2 at the starting value.
        Assert.Equal(initial, shell.Run("Get-Security $c -Type 2").Single().ToString());
        // Default-Security restores type 1; the config-level set and default that follow must not
        // change it.
        shell.Run("Default-Security $c -Type 1; Set-ConfigSecurity $c -SecurityDescriptor 'D:(A;;GA;;;WD)'; Default-ConfigSecurity $c");
        Assert.Equal(initial, shell.Run("Get-Security $c -Type 1").Single().ToString());
    }

    [Fact]
    public void LimitsComeBackPerType()
    {
        shell.Run("Set-MaxConnectionCount $c -Type 2 -MaxConnectionCount 7; Set-ThreadCounts $c -Type 2 -CommunicationThreadCount 3 -WorkerThreadCount 8");
        Assert.Equal(7u, shell.Run("Get-MaxConnectionCount $c -Type 2").Single().BaseObject);
        // Limits are kept per type, so type 3 does not pick up the 7 set on type 2.
        Assert.NotEqual(7u, shell.Run("Get-MaxConnectionCount $c -Type 3").Single().BaseObject);
        var counts = shell.Run("Get-ThreadCounts $c -Type 2").Single();
        Assert.Equal((3u, 8u), ((uint)counts.Properties["CommunicationThreadCount"].Value, (uint)counts.Properties["WorkerThreadCount"].Value));
        // The piped object carries type 2's counts into type 4.
        shell.Run("Get-ThreadCounts $c -Type 2 | Set-ThreadCounts $c -Type 4");
        Assert.Equal(8u, shell.Run("(Get-ThreadCounts $c -Type 4).WorkerThreadCount").Single().BaseObject);
    }
}
