/*
 * Lists the names returned by API.EnumInstance; the cmdlet takes no parameters.
 */
using System;
using System.Management.Automation;

namespace MitaTo.Tools
{
    [Cmdlet("Enum", "Instance")]
    [OutputType(typeof(string[]))]
    public class EnumInstance : PSCmdlet
    {
        #region 处理
        protected override void ProcessRecord()
        {
            string[] astrName;
            if (!CmdletHelper.Failed(this, API.EnumInstance(out astrName), "EnumInstance"))
            {
                // The true argument enumerates the array, so each name reaches the pipeline as its
                // own string; a failed call writes nothing.
                WriteObject(astrName, true);
            }
        }
        #endregion
    }
}
