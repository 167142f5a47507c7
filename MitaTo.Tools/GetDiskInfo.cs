/*
 * Defines the Get-DiskInfo cmdlet. It asks the connection's pConfiguration for the
 * stcStorageDiskOpen record of one disk GUID and writes that record to the pipeline. This is the
 * same record type that Attach-Disk and Set-DiskInfo send.
 */
using System;
using System.Runtime.InteropServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Management.Automation.Host;

namespace MitaTo.Tools
{
    [CmdletAttribute(VerbsCommon.Get, "DiskInfo")]
    [OutputType(typeof(void))]
    public class GetDiskInfo : PSCmdlet
    {
        Connection pConnection;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get { return pConnection; }
            set { pConnection = value; }
        }
        
        System.Guid guidDiskId;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public System.Guid DiskGuid
        {
            get { return guidDiskId; }
            set { guidDiskId = value; }
        }

        #region 处理
        protected override void ProcessRecord()
        {
            stcStorageDiskOpen pDisk;
            // pDisk is written only when CmdletHelper.Failed returns false. Otherwise the out
            // value is dropped and nothing reaches the pipeline for this record.
            if (!CmdletHelper.Failed(this, pConnection.pConfiguration.GetDiskInfo(guidDiskId, out pDisk), "GetDiskInfo"))
            {
                WriteObject(pDisk);
            }
        }
        #endregion
    }
}
