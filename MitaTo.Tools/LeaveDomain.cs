/*
 * Asks the connection's configuration to leave one domain and passes only its identifier. Unlike
 * Join-Domain, no name or flags are sent.
 */
using System;
using System.Runtime.InteropServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Management.Automation.Host;

namespace MitaTo.Tools
{
    /// <summary>
    /// Takes only the connection and the domain identifier.
    /// </summary>
    [CmdletAttribute("Leave", "Domain")]
    [OutputType(typeof(void))]
    public class LeaveDomain : PSCmdlet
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
        /// Mandatory; Guid.Empty still passes validation.
        /// </summary>
        System.Guid guidDomainId;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public System.Guid DomainGuid
        {
            get { return guidDomainId; }
            set { guidDomainId = value; }
        }

        #region 处理
        /// <summary>
        /// Runs once per bound input, so piping several domain identifiers issues one LeaveDomain
        /// call for each.
        /// </summary>
        protected override void ProcessRecord()
        {
            // The outcome goes to CmdletHelper.Failed, and its result is discarded because nothing
            // follows. No object is written to the pipeline on either success or failure.
            CmdletHelper.Failed(this, pConnection.pConfiguration.LeaveDomain(guidDomainId), "LeaveDomain");
        }
        #endregion
    }
}
