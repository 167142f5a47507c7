/*
 * Tests the storage, control, schema, recovery and server-info cmdlets through Shell. The
 * constructor connects $c on port 9201, creates domain $dom and picks a storage GUID $s that the
 * tests bring into use with Set-StorageInfo. Failures are checked by the HRESULT text in the error
 * messages.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace MitaTo.Tests;

/// <summary>storages, control, schema, recovery and server infos, run by cmdlet name</summary>
public class StorageTests : IDisposable
{
    readonly Shell shell = new Shell();

    public StorageTests() => shell.Run(@"$c = Open-Connection 127.0.0.1 -ServerPort 9201
        $dom = [guid]::NewGuid(); $s = [guid]::NewGuid()
        Create-Domain $c -DomainGuid $dom -Name D");

    public void Dispose() => shell.Dispose();

    [Fact]
    public void StorageInfoKeepsWhatWasSetAndTheDefaults()
    {
        shell.Run("Set-StorageInfo $c -DomainGuid $dom -StorageGuid $s -Name S1 -LogDataPoolLength 3 -MaxPartCount 7");
        var info = (stcStorageSettings)shell.Run("Get-StorageInfo $c -DomainGuid $dom -StorageGuid $s").Single().BaseObject;
        Assert.Equal(("S1", 3u, 7u), (info.strName, info.ulLogDataPoolLength, info.ulMaxPartCount));
        // These fields were never set and come back as defaults: shift 9, 1048576 (1 MiB) log
        // blocks, an 8388608 (8 MiB) data limit and one event thread.
        Assert.Equal((9, 1048576u, 8388608u, 1u), (info.ubtSecureBlockShift, info.ulLogDataBlockSize, info.ulMaxStorageDataSize, info.ulEventThreadCount));
        // Setting info on a disabled storage does not enable it again.
        shell.Run("Disable-Storage $c -DomainGuid $dom -StorageGuid $s; Set-StorageInfo $c -DomainGuid $dom -StorageGuid $s -Name S2");
        Assert.Equal(false, shell.Run("Is-StorageEnabled $c -DomainGuid $dom -StorageGuid $s").Single().BaseObject);
        shell.Run("Enable-Storage $c -DomainGuid $dom -StorageGuid $s");
        Assert.Equal(true, shell.Run("Is-StorageEnabled $c -DomainGuid $dom -StorageGuid $s").Single().BaseObject);
        Assert.Contains("SetStorageInfo failed with HRESULT 0x80070490", shell.Fails("Set-StorageInfo $c -DomainGuid ([guid]::NewGuid()) -StorageGuid $s"));
        Assert.Contains("0x80070490", shell.Fails("Get-StorageInfo $c -DomainGuid $dom -StorageGuid ([guid]::NewGuid())"));
    }

    [Fact]
    public void StartStopAndRecoveryWaitForTheServer()
    {
        // Set-StorageInfo with no settings makes $s usable; a started storage reports status 1.
        shell.Run("Set-StorageInfo $c -DomainGuid $dom -StorageGuid $s; Start-Storage $c -DomainGuid $dom -StorageGuid $s");
        Assert.Equal(1u, shell.Run("Get-StorageStatus $c -DomainGuid $dom -StorageGuid $s").Single().BaseObject);
        // A second start fails, and so does RecoveryAll while a storage runs; recovery succeeds
        // once it is stopped.
        Assert.Contains("StartStorage failed with HRESULT 0x80070420", shell.Fails("Start-Storage $c -DomainGuid $dom -StorageGuid $s"));
        Assert.Contains("RecoveryAll failed with HRESULT 0x80070420", shell.Fails("Do-RecoveryAll $c"));
        shell.Run("Stop-Storage $c -DomainGuid $dom -StorageGuid $s");
        Assert.Equal(0u, shell.Run("Get-StorageStatus $c -DomainGuid $dom -StorageGuid $s").Single().BaseObject);
        shell.Run("Do-RecoveryAll $c");
        // Stopping an already stopped storage fails.
        Assert.Contains("StopStorage failed with HRESULT 0x80070426", shell.Fails("Stop-Storage $c -DomainGuid $dom -StorageGuid $s"));
        shell.Run("Disable-Storage $c -DomainGuid $dom -StorageGuid $s");
        // A disabled storage cannot be started.
        Assert.Contains("0x80070422", shell.Fails("Start-Storage $c -DomainGuid $dom -StorageGuid $s"));
    }

    [Fact]
    public void ExtendSchemaReadsAnExistingFile()
    {
        // GetTempFileName creates an empty file, so the schema call succeeds for any existing
        // file, even an empty one.
        var file = Path.GetTempFileName();
        shell.Run($"Extend-Schema $c -DomainGuid $dom -BdtdPath '{file}'");
        Assert.Contains("ExtendSchema failed with HRESULT 0x80070002", shell.Fails($"Extend-Schema $c -DomainGuid $dom -BdtdPath '{file}.missing'"));
        Assert.Contains("0x80070490", shell.Fails($"Extend-Schema $c -DomainGuid ([guid]::NewGuid()) -BdtdPath '{file}'"));
    }

    [Fact]
    public void ServerInfosAreKeptByStorageAndServerId()
    {
        shell.Run("Add-ServerInfo $c -DomainGuid $dom -StorageId 1 -ServerId 2 -Type 1 -Address host1 -Port 5");
        // The key is the storage id and server id; the same pair is refused even without a port.
        Assert.Contains("AddServerInfo failed with HRESULT 0x800700B7", shell.Fails("Add-ServerInfo $c -DomainGuid $dom -StorageId 1 -ServerId 2 -Type 1 -Address host1"));
        shell.Run("Remove-ServerInfo $c -DomainGuid $dom -StorageId 1 -ServerId 2");
        Assert.Contains("RemoveServerInfo failed with HRESULT 0x80070490", shell.Fails("Remove-ServerInfo $c -DomainGuid $dom -StorageId 1 -ServerId 2"));
        // Both calls omit StorageId, so Remove-AllServerInfo clears server 3, and the later
        // removal finds nothing.
        shell.Run("Add-ServerInfo $c -DomainGuid $dom -ServerId 3 -Type 1 -Address host2; Remove-AllServerInfo $c -DomainGuid $dom");
        Assert.Contains("0x80070490", shell.Fails("Remove-ServerInfo $c -DomainGuid $dom -ServerId 3"));
    }
}
