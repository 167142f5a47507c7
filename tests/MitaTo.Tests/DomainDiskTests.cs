/*
 * Tests the connection, instance, domain and disk cmdlets through Shell, with each test opening $c
 * on its own port. Several scripts run in one runspace, so variables set in one Run are visible in
 * the next. Failing calls are checked by the HRESULT text that Fails returns.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace MitaTo.Tests;

/// <summary>connection, instances, domains and disks, run by cmdlet name as pwsh runs them</summary>
public class DomainDiskTests : IDisposable
{
    readonly Shell shell = new Shell();

    public void Dispose() => shell.Dispose();

    [Fact]
    public void ConnectionOpensAndClosesAndNeedsAnAddress()
    {
        var c = shell.Run("$c = Open-Connection 127.0.0.1 -ServerPort 9101 -ServerName svc; $c").Single();
        Assert.IsType<MitaTo.Tools.Connection>(c.BaseObject);
        shell.Run("Close-Connection $c");
        // Without an address, Connect fails.
        Assert.Contains("Connect failed", shell.Fails("Open-Connection -ServerPort 9101"));
    }

    [Fact]
    public void InstancesAreKeptByName()
    {
        // Instances need no connection and are keyed only by name.
        shell.Run("Create-Instance A1; Create-Instance B1; Delete-Instance A1");
        var names = shell.Run("Enum-Instance").Select(o => o.ToString()).ToList();
        Assert.Contains("B1", names);
        Assert.DoesNotContain("A1", names);
        shell.Run("Reset-Instance B1");
        // The name B1 is still taken after Reset-Instance, while the deleted A1 can be neither
        // deleted nor reset again.
        Assert.Contains("0x800700B7", shell.Fails("Create-Instance B1"));
        Assert.Contains("0x80070490", shell.Fails("Delete-Instance A1"));
        Assert.Contains("0x80070490", shell.Fails("Reset-Instance A1"));
    }

    [Fact]
    public void DomainsShowWhatWasSet()
    {
        shell.Run(@"$c = Open-Connection 127.0.0.1 -ServerPort 9102
            $a = [guid]::NewGuid(); $b = [guid]::NewGuid()
            Create-Domain $c -DomainGuid $a -Name Alpha
            Create-Domain $c -DomainGuid $b -Name Beta
            Disable-Domain $c -DomainGuid $b
            Set-DomainInfo $c -DomainGuid $a -Name Gamma");
        Assert.Equal(false, shell.Run("Is-DomainEnabled $c -DomainGuid $b").Single().BaseObject);
        shell.Run("Enable-Domain $c -DomainGuid $b");
        Assert.Equal(true, shell.Run("Is-DomainEnabled $c -DomainGuid $b").Single().BaseObject);
        var info = (stcDomainSettings)shell.Run("Get-DomainInfo $c -DomainGuid $a").Single().BaseObject;
        // Set-DomainInfo renamed Alpha to Gamma; ulFlags reads 1 for this domain, which was never
        // disabled.
        Assert.Equal(("Gamma", 1u), (info.strName, info.ulFlags));
        // a second connection to the same address and port sees the same server
        var names = shell.Run("Enum-Domain (Open-Connection 127.0.0.1 -ServerPort 9102) | ForEach-Object strName");
        // Domains list in creation order, so the renamed first domain comes before Beta.
        Assert.Equal(new[] { "Gamma", "Beta" }, names.Select(o => o.ToString()));
        Assert.Contains("CreateDomain failed with HRESULT 0x800700B7", shell.Fails("Create-Domain $c -DomainGuid $a"));
        Assert.Contains("0x80070490", shell.Fails("Get-DomainInfo $c -DomainGuid ([guid]::NewGuid())"));
        // Leaving and rejoining under the same GUID takes the new name and the -Enable $false
        // setting.
        shell.Run("Leave-Domain $c -DomainGuid $a; Join-Domain $c -DomainGuid $a -Name Back -Enable $false");
        Assert.Equal(false, shell.Run("Is-DomainEnabled $c -DomainGuid $a").Single().BaseObject);
        Assert.Contains("0x80070490", shell.Fails("Leave-Domain $c -DomainGuid ([guid]::NewGuid())"));
    }

    [Fact]
    public void DisksAreFilesWithTheirSettings()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        shell.Run($@"$c = Open-Connection 127.0.0.1 -ServerPort 9103
            $d = [guid]::NewGuid()
            Create-Disk $c -DiskGuid $d -Path '{dir}/disk1' -ClusterShift 12 -MaxActiveIo 4 -CacheSizeMin 1024");
        // Create-Disk makes the backing file at the given path.
        Assert.True(File.Exists(Path.Combine(dir, "disk1")));
        var disk = (stcStorageDiskOpen)shell.Run("Enum-Disk $c").Single().BaseObject;
        // The cache maximum was never set and reads 256 MiB (256 << 20 = 268435456).
        Assert.Equal((4u, 1024UL, 256UL << 20), (disk.ulMaxActiveIo, disk.Settings.ullCacheSizeMin, disk.Settings.ullCacheSizeMax));
        Assert.Equal(16UL, shell.Run("Get-DiskStatus $c -DiskGuid $d").Single().BaseObject);
        shell.Run("Set-DiskInfo $c -DiskGuid $d -MaxActiveIo 9");
        disk = (stcStorageDiskOpen)shell.Run("Get-DiskInfo $c -DiskGuid $d").Single().BaseObject;
        // Set-DiskInfo changes only MaxActiveIo; the path stays as created.
        Assert.Equal((9u, Path.Combine(dir, "disk1")), (disk.ulMaxActiveIo, disk.strPath));
        // The GUID is taken even with a different path.
        Assert.Contains("0x800700B7", shell.Fails($"Create-Disk $c -DiskGuid $d -Path '{dir}/disk2'"));
        shell.Run($"Detach-Disk $c -DiskGuid $d");
        Assert.Empty(shell.Run("Enum-Disk $c"));
        // Attach needs an existing file; the existing disk1 attaches afterwards.
        Assert.Contains("0x80070002", shell.Fails($"Attach-Disk $c -DiskGuid $d -Path '{dir}/missing'"));
        shell.Run($"Attach-Disk $c -DiskGuid $d -Path '{dir}/disk1'");
        File.Delete(Path.Combine(dir, "disk1"));
        // Status is read from the file, so deleting it makes the call fail.
        Assert.Contains("GetDiskStatus failed with HRESULT 0x80070002", shell.Fails("Get-DiskStatus $c -DiskGuid $d"));
        Assert.Contains("0x80070490", shell.Fails("Detach-Disk $c -DiskGuid ([guid]::NewGuid())"));
    }
}
