/*
 * Defines the Create-Domain cmdlet. It turns a domain GUID, an optional name and an enable switch
 * into an stcDomainSettings record. The record goes to the CreateDomain call on the connection's
 * pConfiguration, and the result is passed to CmdletHelper.Failed. Join-Domain builds its record
 * the same way and differs only in which configuration call receives it.
 */
using System;
using System.Runtime.InteropServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Management.Automation.Host;

namespace MitaTo.Tools
{
    [CmdletAttribute("Create", "Domain")]
    [OutputType(typeof(void))]
    public class CreateDomain : PSCmdlet
    {
        Connection pConnection;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get { return pConnection; }
            set { pConnection = value; }
        }

        System.Guid guidDomainId;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public System.Guid DomainGuid
        {
            get { return guidDomainId; }
            set { guidDomainId = value; }
        }
        string strName = "";
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public string Name
        {
            get { return strName; }
            set { strName = value; }
            
        }
        /// <summary>
        /// Defaults to true, so the domain is sent enabled unless -Enable:$false is given.
        /// </summary>
        Boolean bEnable = true;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Boolean Enable
        {
            get { return bEnable; }
            set { bEnable = value; }
        }

        #region 处理
        protected override void ProcessRecord()
        {
            stcDomainSettings pSettings = new stcDomainSettings();
            pSettings.guidId = guidDomainId;
            pSettings.strName = strName;
            // The flags end up as exactly CmdletHelper.ulFlagEnabled or 0, and no other bits are
            // set here. For example, -Enable:$false yields ulFlags = 0.
            pSettings.ulFlags = bEnable ? CmdletHelper.ulFlagEnabled : 0;
            CmdletHelper.Failed(this, pConnection.pConfiguration.CreateDomain(pSettings), "CreateDomain");
        }
        #endregion
    }
}
