/*
 * Reports whether one domain is enabled by reading its settings with GetDomainInfo, testing the
 * enabled bit and writing a single Boolean to the pipeline. Nothing is changed on the server.
 */
using System;
using System.Runtime.InteropServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Management.Automation.Host;

namespace MitaTo.Tools
{
    /// <summary>
    /// Keyed by connection and domain identifier only.
    /// </summary>
    [CmdletAttribute("Is", "DomainEnabled")]
    [OutputType(typeof(void))]
    public class IsDomainEnabled : PSCmdlet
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
        /// Guid.Empty is accepted despite the validation attribute.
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
        protected override void ProcessRecord()
        {
            stcDomainSettings pSettings;
            // If the read is reported as failed, no Boolean is written at all, so callers get no
            // output rather than false.
            if (!CmdletHelper.Failed(this, pConnection.pConfiguration.GetDomainInfo(guidDomainId, out pSettings), "GetDomainInfo"))
            {
                // The mask isolates the one flag, so other bits in ulFlags, set or not, do not
                // change the answer.
                WriteObject((pSettings.ulFlags & CmdletHelper.ulFlagEnabled) != 0);
            }
        }
        #endregion
    }
}
