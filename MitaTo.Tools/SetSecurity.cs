/*
 * Sets the security descriptor of one Type by passing both values to the SetSecurity call on the
 * connection's configuration. The result code goes to CmdletHelper.Failed and nothing is output.
 * Get-Security reads a descriptor for a Type as a string.
 */
using System.Management.Automation;

namespace MitaTo.Tools
{
    /// <summary>
    /// Connection, Type and descriptor are all mandatory.
    /// </summary>
    [OutputType(typeof(void))]
    [Cmdlet(VerbsCommon.Set, "Security")]
    public class SetSecurity : PSCmdlet
    {
        #region 参数域
        /// <summary>
        /// Must come from Open-Connection, whose Connect call fills pConfiguration.
        /// </summary>
        private Connection pConnection;
        private ushort usType;
        private string strSecurityDescriptor;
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
        /// Selects which Type's descriptor is set. Any ushort value is accepted here.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ushort Type
        {
            get { return usType; }
            set { usType = value; }
        }

        /// <summary>
        /// A null or empty descriptor is rejected at binding.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public string SecurityDescriptor
        {
            get { return strSecurityDescriptor; }
            set { strSecurityDescriptor = value; }
        }
        #endregion

        #region 处理
        /// <summary>
        /// The descriptor string is forwarded as bound. There is no parsing or format check beyond
        /// the non-empty validation.
        /// </summary>
        protected override void ProcessRecord()
        {
            CmdletHelper.Failed(this, pConnection.pConfiguration.SetSecurity(usType, strSecurityDescriptor), "SetSecurity");
        }
        #endregion
    }
}
