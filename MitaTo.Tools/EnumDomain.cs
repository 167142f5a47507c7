/*
 * Lists the domains on a connection: EnumDomain fills an array of domain settings, which is
 * written out only if the call is not reported as failed.
 */
using System;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Management.Automation.Host;

namespace MitaTo.Tools
{
    /// <summary>
    /// Takes only a connection; nothing filters the listing.
    /// </summary>
    [CmdletAttribute("Enum", "Domain")]
    [OutputType(typeof(void))]
    public class EnumDomain : PSCmdlet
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
            stcDomainSettings[] apSettings;
            // The outcome check comes first, so the out array is read only after a successful
            // call.
            if (!CmdletHelper.Failed(this, pConnection.pConfiguration.EnumDomain(out apSettings), "EnumDomain"))
            {
                // Passing true enumerates the array and emits one settings object per domain; an
                // empty array emits nothing.
                WriteObject(apSettings, true);
            }
        }
        #endregion
    }
}
