/*
 * Adds one server entry to a domain over an open connection. PowerShell binds the parameters into
 * the fields. ProcessRecord then packs Type, Address and Port into an stcServerInfo and passes it
 * to the AddServerInfo call on the connection's configuration, together with the domain GUID,
 * StorageId and ServerId. The returned code goes to CmdletHelper.Failed, and nothing is written to
 * the pipeline.
 */
using System;
using System.Management.Automation;


namespace MitaTo.Tools
{
    /// <summary>
    /// DomainGuid, Type and Address are mandatory; StorageId, ServerId and Port default to 0.
    /// </summary>
    [Cmdlet(VerbsCommon.Add, "ServerInfo")]
    [OutputType(typeof(void))]
    public class AddServerInfo: PSCmdlet
    {
        #region 参数域
        /// <summary>
        /// Must be a Connection from Open-Connection, whose Connect call fills the pConfiguration
        /// used in ProcessRecord.
        /// </summary>
        private Connection pConnection;
        /// <summary>
        /// Key of the domain the entry is added under. It is not placed in the stcServerInfo but
        /// passed to the call as its own argument.
        /// </summary>
        private Guid guidDomainId;
        private ushort usStorageId = 0;
        private ushort usServerId = 0;
        private ushort usType;
        private string strAddress;
        private ushort usPort = 0;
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
        /// Guid is a value type, so validation does not reject Guid.Empty.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid DomainGuid
        {
            get { return guidDomainId; }
            set { guidDomainId = value; }
        }

        /// <summary>
        /// Optional, and stays 0 when not bound.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ushort StorageId
        {
            get { return usStorageId; }
            set { usStorageId = value; }
        }

        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ushort ServerId
        {
            get { return usServerId; }
            set { usServerId = value; }
        }

        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ushort Type
        {
            get { return usType; }
            set { usType = value; }
        }

        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public string Address
        {
            get { return strAddress; }
            set { strAddress = value; }
        }

        /// <summary>
        /// Port stays 0 when not bound; 0 passes validation.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ushort Port
        {
            get { return usPort; }
            set { usPort = value; }
        }
        #endregion

        #region 处理
        /// <summary>
        /// Runs once per pipeline input and issues one AddServerInfo call each time.
        /// </summary>
        protected override void ProcessRecord()
        {
            // Only usType, strAddress and usPort are set on the record. StorageId and ServerId
            // travel as separate arguments to the call.
            stcServerInfo pServerInfo = new stcServerInfo();
            pServerInfo.usType = usType;
            // The address goes in as the typed string, without the IP parsing that
            // Insert-Binding's Endpoint applies.
            pServerInfo.strAddress = strAddress;
            pServerInfo.usPort = usPort;
            CmdletHelper.Failed(this, pConnection.pConfiguration.AddServerInfo(guidDomainId, usStorageId, usServerId, pServerInfo), "AddServerInfo");
        }
        #endregion
    }
}
