/*
 * Removes one server entry through the connection's configuration, naming it by domain GUID,
 * StorageId and ServerId. It takes the same three key values as Add-ServerInfo but none of its
 * Type, Address or Port. The result code goes to CmdletHelper.Failed and nothing is output.
 */
using System;
using System.Management.Automation;

namespace MitaTo.Tools
{
    /// <summary>
    /// Only Connection and DomainGuid are mandatory; both ids default to 0.
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "ServerInfo")]
    [OutputType(typeof(void))]
    public class RemoveServerInfo : PSCmdlet
    {
        #region 参数域
        /// <summary>
        /// Must come from Open-Connection, whose Connect call fills pConfiguration.
        /// </summary>
        private Connection pConnection;
        private Guid guidDomainId;
        private ushort usStorageId = 0;
        private ushort usServerId = 0;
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
        /// Guid.Empty passes validation because Guid is a value type.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory=true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid DomainGuid
        {
            get { return guidDomainId; }
            set { guidDomainId = value; }
        }
        /// <summary>
        /// StorageId and ServerId stay 0 when not bound.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ushort StorageId
        {
            get { return usStorageId; }
            set { usStorageId = value; }
        }
        /// <summary>
        /// The second id after the domain. StorageId and ServerId are each passed to the call as
        /// separate arguments.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ushort ServerId
        {
            get { return usServerId; }
            set { usServerId = value; }
        }
        #endregion

        #region 处理
        /// <summary>
        /// Unbound ids go to the call as 0. What an id of 0 selects is decided by the
        /// configuration's RemoveServerInfo, not here.
        /// </summary>
        protected override void ProcessRecord()
        {
            CmdletHelper.Failed(this, pConnection.pConfiguration.RemoveServerInfo(guidDomainId, usStorageId, usServerId), "RemoveServerInfo");
        }
        #endregion
    }
}
