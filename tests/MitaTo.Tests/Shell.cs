using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;

namespace MitaTo.Tests;

/// <summary>a runspace that imports the built module, as pwsh does after Import-Module</summary>
public sealed class Shell : IDisposable
{
    readonly Runspace runspace;

    public Shell()
    {
        var state = InitialSessionState.CreateDefault2();
        runspace = RunspaceFactory.CreateRunspace(state);
        runspace.Open();
        Run($"Import-Module '{typeof(MitaTo.Tools.Connection).Assembly.Location}' -DisableNameChecking");
    }

    /// <summary>runs a script; a PowerShell error fails with its message</summary>
    public Collection<PSObject> Run(string script)
    {
        using var ps = PowerShell.Create(runspace);
        var result = ps.AddScript(script).Invoke();
        if (ps.Streams.Error.Count > 0)
            throw new InvalidOperationException(string.Join("\n", ps.Streams.Error.Select(e => e.ToString())));
        return result;
    }

    /// <summary>runs a script that must write an error, and gives its text</summary>
    public string Fails(string script)
    {
        try { Run(script); }
        catch (Exception e) { return e.Message; }
        throw new Xunit.Sdk.XunitException("no error from: " + script);
    }

    public void Dispose() => runspace.Dispose();
}
