/*
 * Passes a security descriptor string to the SetConfigSecurity call on the connection's
 * configuration and reports the result code through CmdletHelper.Failed. The string is forwarded
 * as given without parsing, and nothing is output.
 */
using System.Management.Automation;
namespace MitaTo.Tools
{
    [Cmdlet(VerbsCommon.Set, "ConfigSecurity")]
    [OutputType(typeof(void))]
    public class SetConfigSecurity : PSCmdlet
    {
        #region 参数域
        /// <summary>
        /// Must come from Open-Connection, whose Connect call fills pConfiguration.
        /// </summary>
        private Connection pConnection;
        private string strSecurityDescriptor;
        #endregion

        #region 参数属性
        /// <summary>
        /// Position 0 lets the connection be given as the first unnamed argument.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get { return pConnection; }
            set { pConnection = value; }
        }
        /// <summary>
        /// An empty or null descriptor string is rejected at binding.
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
        /// Unlike Set-Security, this call sends no Type and carries only the descriptor.
        /// </summary>
        protected override void ProcessRecord()
        {
            CmdletHelper.Failed(this, pConnection.pConfiguration.SetConfigSecurity(strSecurityDescriptor), "SetConfigSecurity");
        }
        #endregion
    }
}
