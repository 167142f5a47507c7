/*
 * Sets the configuration binding from an address and port. Insert-Binding's Endpoint helper turns
 * the address into an stcBinding with service type 0 and an empty host name. That binding is
 * passed to SetConfigBinding on the connection's configuration, and the result code goes to
 * CmdletHelper.Failed.
 */
using System;
using System.Management.Automation;

namespace MitaTo.Tools
{
    [Cmdlet(VerbsCommon.Set, "ConfigBinding")]
    [OutputType(typeof(void))]
    public class SetConfigBinding : PSCmdlet
    {
        #region 参数域
        private Connection pConnection;
        private string strAddress;
        /// <summary>
        /// Port is optional; when it is not bound, 9012 is used.
        /// </summary>
        private ushort usPort = 9012;
        #endregion

        #region 参数属性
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

        /// <summary>
        /// Validating a value type does not reject 0, so Port 0 passes binding.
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
        protected override void ProcessRecord()
        {
            stcBinding pBinding;
            try
            {
                // Endpoint maps an IPv4 address to IPv6 and stores the port in network byte order.
                // For example, the default 9012 (0x2334) is stored as 0x3423 on a little-endian
                // host.
                pBinding = InsertBinding.Endpoint(0, strAddress, usPort, "");
            }
            catch (FormatException e)
            {
                // A non-IP address, such as a host name, throws FormatException in Endpoint. It is
                // reported here as an InvalidArgument error and the configuration call is skipped.
                WriteError(new ErrorRecord(e, "SetConfigBinding", ErrorCategory.InvalidArgument, null));
                return;
            }
            CmdletHelper.Failed(this, pConnection.pConfiguration.SetConfigBinding(pBinding), "SetConfigBinding");
        }
        #endregion
    }
}
