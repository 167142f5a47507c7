/*
 * Reads the status of one disk as a 64-bit value and writes that raw number to the pipeline. It
 * goes through the connection's control interface (pControl), not the configuration interface that
 * the other cmdlets here use.
 */
using System;
using System.Runtime.InteropServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Management.Automation.Host;

namespace MitaTo.Tools
{
    /// <summary>
    /// Keyed by connection and disk identifier only.
    /// </summary>
    [CmdletAttribute(VerbsCommon.Get, "DiskStatus")]
    [OutputType(typeof(void))]
    public class GetDiskStatus : PSCmdlet
    {
        /// <summary>
        /// Mandatory, bound at position 0.
        /// </summary>
        Connection pConnection;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get { return pConnection; }
            set { pConnection = value; }
        }
        
        /// <summary>
        /// Guid.Empty is not rejected by the validation attribute.
        /// </summary>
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
            ulong ullStatus;
            // On a reported failure nothing is output, and ullStatus is read only after success.
            if (!CmdletHelper.Failed(this, pConnection.pControl.GetDiskStatus(guidDiskId, out ullStatus), "GetDiskStatus"))
            {
                // The value is emitted as a plain ulong, with no decoding of its bits.
                WriteObject(ullStatus);
            }
        }
        #endregion
    }
}
