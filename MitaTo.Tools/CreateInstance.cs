using System.Management.Automation;

namespace MitaTo.Tools
{
    [OutputType(typeof(void))]
    [Cmdlet("Create", "Instance")]
    public class CreateInstance : PSCmdlet
    {
        #region 参数域
        private string strName;
        #endregion

        #region 参数属性
        /// <summary>
        /// Mandatory, so PowerShell prompts for Name when it is not bound; the first unnamed
        /// argument also binds here.
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string Name
        {
            get { return strName; }
            set { strName = value; }
        }
        #endregion

        #region 处理
        protected override void ProcessRecord()
        {
            CmdletHelper.Failed(this, API.CreateInstance(strName), "CreateInstance");
        }
        #endregion
    }
}
