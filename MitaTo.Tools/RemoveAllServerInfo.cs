/*
 * Removes all server entries of one domain with a single call on the connection's configuration.
 * It takes neither the StorageId nor the ServerId that Remove-ServerInfo uses. The result code
 * goes to CmdletHelper.Failed and nothing is output.
 */
using System;
using System.Management.Automation;

namespace MitaTo.Tools
{
    /// <summary>
    /// Takes only a connection and a domain GUID.
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "AllServerInfo")]
    [OutputType(typeof(void))]
    public class RemoveAllServerInfo : PSCmdlet
    {
        #region 参数域
        /// <summary>
        /// Must come from Open-Connection, whose Connect call fills pConfiguration.
        /// </summary>
        private Connection pConnection;
        private Guid guidDomainId;
        #endregion

        #region 参数属性
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get { return pConnection; }
            set { pConnection = value; }
        }

        /// <summary>
        /// Guid.Empty is not rejected by this validation.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid DomainGuid
        {
            get { return guidDomainId; }
            set { guidDomainId = value; }
        }
        #endregion

        #region 处理
        /// <summary>
        /// Issues one RemoveAllServerInfo call per pipeline input with the bound domain GUID.
        /// </summary>
        protected override void ProcessRecord()
        {
            CmdletHelper.Failed(this, pConnection.pConfiguration.RemoveAllServerInfo(guidDomainId), "RemoveAllServerInfo");
        }
        #endregion
    }
}
