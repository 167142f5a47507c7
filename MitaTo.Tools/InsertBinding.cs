/*
 * Builds a binding record from the bound parameters and passes it to InsertBinding on the
 * Connection's configuration. Endpoint encodes the address and port, and RemoveBinding uses the
 * same method, so both cmdlets encode an endpoint the same way. The certificate hash is decoded
 * from hex into a fixed 32-byte field, while the key size and option values are copied unchanged.
 * Malformed address or hash input ends the record with an InvalidArgument error before anything is
 * sent.
 */
using System;
using System.Management.Automation;

namespace MitaTo.Tools
{
    [Cmdlet("Insert", "Binding")]
    [OutputType(typeof(void))]
    public class InsertBinding : PSCmdlet
    {
        #region 参数体域
        private Connection pConnection;
        private ushort usServiceType;
        private string strAddress;
        private ushort usPort;
        /// <summary>
        /// HostName is an empty string rather than null when it is not bound.
        /// </summary>
        private string strHostName = "";
        private string strCertHash;
        /// <summary>
        /// KeySize and the three option values stay 0 unless they are bound, and that 0 is sent as
        /// is.
        /// </summary>
        private uint ulKeySize;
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

        #region 处理
        protected override void ProcessRecord()
        {
            stcBinding pBinding;
            try
            {
                pBinding = Endpoint(usServiceType, strAddress, usPort, strHostName);
                // The hash field is always a zeroed 32-byte array, even when no CertHash is given.
                pBinding.pCertHash = new byte[32];
                if (strCertHash != null)
                {
                    // Convert.FromHexString throws FormatException for an odd number of digits or
                    // a non-hex character, and the catch below handles it.
                    byte[] abtHash = Convert.FromHexString(strCertHash);
                    if (abtHash.Length > 32)
                    {
                        throw new FormatException("CertHash holds more than 256 bits.");
                    }
                    // A shorter hash fills the front of the field and the rest stays zero: 40 hex
                    // digits give 20 bytes in positions 0 to 19, leaving positions 20 to 31 at
                    // zero.
                    abtHash.CopyTo(pBinding.pCertHash, 0);
                }
            }
            catch (FormatException e)
            {
                WriteError(new ErrorRecord(e, "InsertBinding", ErrorCategory.InvalidArgument, null));
                // The return is required because pBinding is not definitely assigned after a
                // failed Endpoint call, and it also keeps a partial binding from being sent.
                return;
            }
            pBinding.ulKeySize = ulKeySize;
            pBinding.ulKeyExchangeOptions = ulKeyExchangeOptions;
            pBinding.ulAuthenticationOptions = ulAuthenticationOptions;
            pBinding.ulLoginOptions = ulLoginOptions;
            CmdletHelper.Failed(this, pConnection.pConfiguration.InsertBinding(pBinding), "InsertBinding");
        }

        /// <summary>
        /// A binding's endpoint: the address as IPv6 (an IPv4 address mapped) and the port, both in
        /// network byte order. An address that is not an IP address throws FormatException.
        /// </summary>
        internal static stcBinding Endpoint(ushort p_usServiceType, string p_strAddress, ushort p_usPort, string p_strHostName)
        {
            byte[] abtAddress = System.Net.IPAddress.Parse(p_strAddress).MapToIPv6().GetAddressBytes();
            stcBinding pBinding = new stcBinding();
            pBinding.usServiceType = p_usServiceType;
            // Each ulong is read in the machine's byte order, so in memory the two values keep the
            // 16 address bytes in their network order, bytes 0 to 7 followed by 8 to 15.
            pBinding.aullAddress = new ulong[] { BitConverter.ToUInt64(abtAddress, 0), BitConverter.ToUInt64(abtAddress, 8) };
            // The casts keep the 16-bit pattern, so ports above 32767 survive; on a little-endian
            // host, 443 (0x01BB) is stored as 0xBB01.
            pBinding.usPort = (ushort)System.Net.IPAddress.HostToNetworkOrder((short)p_usPort);
            pBinding.strHostName = p_strHostName;
            return pBinding;
        }
        #endregion
    }
}
