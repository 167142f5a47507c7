using System;
using System.Management.Automation;

namespace MitaTo.Tools
{
    /// <summary>
    /// Declares no parameters, so it runs with no arguments.
    /// </summary>
    [Cmdlet("Enum", "Instance")]
    [OutputType(typeof(string[]))]
    public class EnumInstance : PSCmdlet
    {
    }
}
