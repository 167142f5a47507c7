/*
 * Disposes a Connection received by name, by position or through the pipeline, once for each input
 * object, so the output of Open-Connection can be piped straight in.
 */
using System.Management.Automation;

namespace MitaTo.Tools
{
    [Cmdlet(VerbsCommon.Close, "Connection")]
    [OutputType(typeof(void))]
    public class CloseConnection : PSCmdlet
    {
        #region 参数域
        private Connection pConnection;
        #endregion

        #region 参数属性
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public Connection Connection
        {
            get { return pConnection; }
            set { pConnection = value; }
        }
        #endregion

        #region 处理
        protected override void ProcessRecord()
        {
            // ValidateNotNullOrEmpty stops a null from binding, so pConnection is always set when
            // this runs.
            pConnection.Dispose();
        }
        #endregion
    }
}
