/*
 * Resets a named instance through API.ResetInstance, which needs no Connection, and reports the
 * result code through CmdletHelper.Failed. Nothing is output.
 */
using System.Management.Automation;

namespace MitaTo.Tools
{
    [Cmdlet(VerbsCommon.Reset, "Instance")]
    [OutputType(typeof(void))]
    public class ResetInstance : PSCmdlet
    {
        #region 参数域
        private string strName;
        #endregion

        #region 参数属性
        /// <summary>
        /// Mandatory; PowerShell prompts if no name arrives by argument or pipeline.
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string Name
        {
            get { return strName; }
            set { strName = value; }
        }
        #endregion

        #region 处理
        /// <summary>
        /// Runs once per piped name, so several instances can be reset in one pipeline.
        /// </summary>
        protected override void ProcessRecord()
        {
            CmdletHelper.Failed(this, API.ResetInstance(strName), "ResetInstance");
        }
        #endregion
    }
}
