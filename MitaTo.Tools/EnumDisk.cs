/*
 * Lists the disks known on a connection by asking its configuration for an array of disk open
 * settings and writing them to the pipeline.
 */
using System;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Management.Automation.Host;

namespace MitaTo.Tools
{
    /// <summary>
    /// Takes only a connection; no filter parameter exists.
    /// </summary>
    [CmdletAttribute("Enum", "Disk")]
    [OutputType(typeof(void))]
    public class EnumDisk : PSCmdlet
    {
        /// <summary>
        /// Mandatory, bound at position 0 or from the pipeline.
        /// </summary>
        Connection pConnection;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get { return pConnection; }
            set { pConnection = value; }
        }

        #region 处理
        protected override void ProcessRecord()
        {
            stcStorageDiskOpen[] apDisk;
            // Output is written only when EnumDisk is not reported as failed.
            if (!CmdletHelper.Failed(this, pConnection.pConfiguration.EnumDisk(out apDisk), "EnumDisk"))
            {
                // The true argument enumerates the array, so each disk goes down the pipeline as
                // its own object rather than as one array.
                WriteObject(apDisk, true);
            }
        }
        #endregion
    }
}
