/*
 * Implements Set-DomainInfo: for each record it reads the current settings of the domain with the
 * given GUID through the connection's configuration, replaces only their name, and writes the
 * whole settings object back. Because the read comes first, the object written back carries the
 * domain's other current settings as the read returned them. A failing read writes a PowerShell
 * error and skips the write.
 */
using System;
using System.Runtime.InteropServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Management.Automation.Host;

namespace MitaTo.Tools
{
    /// <summary>
    /// Only Name is settable besides the keys.
    /// </summary>
    [CmdletAttribute(VerbsCommon.Set, "DomainInfo")]
    [OutputType(typeof(void))]
    public class SetDomainInfo : PSCmdlet
    {
        /// <summary>
        /// Mandatory, bound at position 0.
        /// </summary>
        Connection pConnection;
        /// <summary>
        /// This is not a string or a collection, so the attribute rejects only a null connection.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get { return pConnection; }
            set { pConnection = value; }
        }

        /// <summary>
        /// Mandatory; an all-zero Guid is not rejected.
        /// </summary>
        System.Guid guidDomainId;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public System.Guid DomainGuid
        {
            get { return guidDomainId; }
            set { guidDomainId = value; }
        }
        /// <summary>
        /// Optional; it stays "" if omitted, while an explicitly passed empty value fails
        /// validation.
        /// </summary>
        string strName = "";
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public string Name
        {
            get { return strName; }
            set { strName = value; }
            
        }

        #region 处理
        protected override void ProcessRecord()
        {
            stcDomainSettings pSettings;
            // CmdletHelper.Failed turns a negative HRESULT into a non-terminating error and
            // returns true, so this record ends here and the next pipeline record is still
            // processed.
            if (CmdletHelper.Failed(this, pConnection.pConfiguration.GetDomainInfo(guidDomainId, out pSettings), "GetDomainInfo"))
            {
                return;
            }
            // The assignment is unconditional, so when Name is omitted the domain's name becomes
            // the default empty string.
            pSettings.strName = strName;
            // The write's HRESULT is only reported as an error; the cmdlet outputs nothing whether
            // it succeeds or fails.
            CmdletHelper.Failed(this, pConnection.pConfiguration.SetDomainInfo(pSettings), "SetDomainInfo");
        }
        #endregion
    }
}
