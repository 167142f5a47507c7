using System.Management.Automation;

namespace MitaTo.Tools
{
    /// <summary>
    /// Uses a custom verb; only Connection, Address and Port are mandatory.
    /// </summary>
    [Cmdlet("Insert", "Binding")]
    [OutputType(typeof(void))]
    public class InsertBinding : PSCmdlet
    {
        #region 参数体域
        private Connection pConnection;
        /// <summary>
        /// This field has no parameter property, so it always keeps its default of 0.
        /// </summary>
        private ushort usServiceType;
        private string strAddress;
        private ushort usPort;
        /// <summary>
        /// HostName defaults to an empty string when not bound.
        /// </summary>
        private string strHostName = "";
        /// <summary>
        /// CertHash stays null when not bound.
        /// </summary>
        private string strCertHash;
        private uint ulKeySize;
        /// <summary>
        /// The three option fields default to 0 unless bound.
        /// </summary>
        private uint ulKeyExchangeOptions = 0;
        private uint ulAuthenticationOptions = 0;
        private uint ulLoginOptions = 0;
        #endregion

        #region 参数体属性
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get { return pConnection; }
            set { pConnection = value; }
        }

        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public string Address
        {
            get { return strAddress; }
            set { strAddress = value; }
        }

        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ushort Port
        {
            get { return usPort; }
            set { usPort = value; }
        }

        /// <summary>
        /// Binding an empty string here fails validation, though the unbound default is already
        /// empty.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public string HostName
        {
            get { return strHostName; }
            set { strHostName = value; }
        }

        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public string CertHash
        {
            get { return strCertHash; }
            set { strCertHash = value; }
        }

        /// <summary>
        /// KeySize stays 0 when not bound; validation does not reject 0.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public uint KeySize
        {
            get { return ulKeySize; }
            set { ulKeySize = value; }
        }

        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public uint KeyExchangeOptions
        {
            get { return ulKeyExchangeOptions; }
            set { ulKeyExchangeOptions = value; }
        }

        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public uint AuthenticationOptions
        {
            get { return ulAuthenticationOptions; }
            set { ulAuthenticationOptions = value; }
        }

        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public uint LoginOptions
        {
            get { return ulLoginOptions; }
            set { ulLoginOptions = value; }
        }
        #endregion
    }
}
