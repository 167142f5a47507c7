/*
 * Defines the Detach-Disk cmdlet. It needs only a connection and a disk GUID, and forwards the
 * GUID to the DetachDisk call on the connection's pConfiguration. The result is passed to
 * CmdletHelper.Failed under the name "DetachDisk". Unlike Attach-Disk, it builds no open settings.
 */
using System;
using System.Runtime.InteropServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Management.Automation.Host;

namespace MitaTo.Tools
{
    [CmdletAttribute("Detach", "Disk")]
    [OutputType(typeof(void))]
    public class DetachDisk : PSCmdlet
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
        /// <summary>
        /// Runs once per pipeline record, so piping several disk GUIDs detaches each of them in
        /// turn.
        /// </summary>
        protected override void ProcessRecord()
        {
            CmdletHelper.Failed(this, pConnection.pConfiguration.DetachDisk(guidDiskId), "DetachDisk");
        }
        #endregion
    }
}
