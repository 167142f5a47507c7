/*
 * Removes a binding from a Connection's configuration, identified by address, port and host name.
 * InsertBinding.Endpoint encodes the endpoint, so it has the same form that Insert-Binding sends.
 * An address that does not parse ends the record with an InvalidArgument error, and nothing is
 * sent.
 */
using System;
using System.Management.Automation;

namespace MitaTo.Tools
{
    [Cmdlet(VerbsCommon.Remove, "Binding")]
    [OutputType(typeof(void))]
    public class RemoveBinding : PSCmdlet
    {
        #region 参数体域
        private Connection pConnection;
        private ushort usType;
        private string strAddress;
        private ushort usPort;
        /// <summary>
        /// As in Insert-Binding, HostName is empty rather than null when it is not bound.
        /// </summary>
        private string strHostName = "";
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
        #endregion

        #region 处理
        protected override void ProcessRecord()
        {
            stcBinding pBinding;
            try
            {
                // Unlike Insert-Binding, this fills only the endpoint fields; the hash, key size
                // and option fields are not set here.
                pBinding = InsertBinding.Endpoint(usType, strAddress, usPort, strHostName);
            }
            catch (FormatException e)
            {
                WriteError(new ErrorRecord(e, "RemoveBinding", ErrorCategory.InvalidArgument, null));
                // The return is needed because pBinding has no value after a failed Endpoint call.
                return;
            }
            CmdletHelper.Failed(this, pConnection.pConfiguration.RemoveBinding(pBinding), "RemoveBinding");
        }
        #endregion
    }
}
