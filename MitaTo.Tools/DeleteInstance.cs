/*
 * Deletes a named instance through API.DeleteInstance, which needs no Connection, and reports the
 * result code through CmdletHelper.Failed. Nothing is output.
 */
using System.Management.Automation;

namespace MitaTo.Tools
{
    [OutputType(typeof(void))]
    [Cmdlet("Delete", "Instance")]
    public class DeleteInstance : PSCmdlet
    {
        #region 参数域
        private string strName;
        #endregion

        #region 参数属性
        /// <summary>
        /// Mandatory; the first unnamed argument and pipeline input both bind to Name.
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
        /// Runs once per piped string, so piping several names deletes each in turn.
        /// </summary>
        protected override void ProcessRecord()
        {
            CmdletHelper.Failed(this, API.DeleteInstance(strName), "DeleteInstance");
        }
        #endregion
    }
}
