/*
 * Defines the Create-Disk cmdlet. It builds an stcStorageDiskCreate from a cluster shift plus the
 * same open settings Attach-Disk uses, and passes it to the CreateDisk call on the connection's
 * pConfiguration. The class also holds the static DiskOpen helper that Attach-Disk and
 * Set-DiskInfo call. The mapping from cmdlet parameters to stcStorageDiskOpen and its nested
 * stcStorageDiskSettings therefore lives in one place. Changing DiskOpen's parameter order or
 * field mapping changes what all three cmdlets send.
 */
using System;
using System.Runtime.InteropServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Management.Automation.Host;
using System.IO;

namespace MitaTo.Tools
{
    [CmdletAttribute("Create", "Disk")]
    [OutputType(typeof(void))]
    public class CreateDisk : PSCmdlet
    {
        Connection pConnection;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get { return pConnection; }
            set { pConnection = value; }
        }
        
        System.Guid guidDiskId;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public System.Guid DiskGuid
        {
            get { return guidDiskId; }
            set { guidDiskId = value; }
        }

        string strPath;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public string Path
        {
            get { return strPath; }
            set { strPath = value; }
        }

        /// <summary>
        /// The cluster shift is the one value specific to creation. It is set on the outer create
        /// record rather than inside the open settings, and defaults to 0.
        /// </summary>
        ushort usClusterShift = 0;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ushort ClusterShift
        {
            get { return usClusterShift; }
            set { usClusterShift = value; }
        }

        ushort usDiskType = 0;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ushort DiskType
        {
            get { return usDiskType; }
            set { usDiskType = value; }
        }

        uint ulMaxActiveIo = 1;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public uint MaxActiveIo
        {
            get { return ulMaxActiveIo; }
            set { ulMaxActiveIo = value; }
        }

        ulong ullIdleBlockSize = 1024UL * 1024;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ulong IdleBlockSize
        {
            get { return ullIdleBlockSize; }
            set { ullIdleBlockSize = value; }
        }

        ulong ullCacheSizeMin = 8UL * 1024 * 1024;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ulong CacheSizeMin
        {
            get { return ullCacheSizeMin; }
            set { ullCacheSizeMin = value; }
        }

        ulong ullCacheSizeMax = 256UL * 1024 * 1024;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ulong CacheSizeMax
        {
            get { return ullCacheSizeMax; }
            set { ullCacheSizeMax = value; }
        }

        /// <summary>
        /// Defaults to ulong.MaxValue, the same default the other disk cmdlets use.
        /// </summary>
        ulong ullCacheSizeDelta = ulong.MaxValue;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ulong CacheSizeDelta
        {
            get { return ullCacheSizeDelta; }
            set { ullCacheSizeDelta = value; }
        }

        uint ulCacheHalfLife = 120000;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public uint CacheHalfLife
        {
            get { return ulCacheHalfLife; }
            set { ulCacheHalfLife = value; }
        }

        ushort usFragmentingStep = 2;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ushort FragmentingStep
        {
            get { return usFragmentingStep; }
            set { usFragmentingStep = value; }
        }

        ushort usFragmentingMaxSteps = 9;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ushort FragmentingMaxSteps
        {
            get { return usFragmentingMaxSteps; }
            set { usFragmentingMaxSteps = value; }
        }

        ushort usFragmentingLength = 8;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ushort FragmentingLength
        {
            get { return usFragmentingLength; }
            set { usFragmentingLength = value; }
        }

        #region 处理
        /// <summary>
        /// Fills the create record in two steps: the cluster shift directly, then Open from
        /// DiskOpen using this cmdlet's own fields.
        /// </summary>
        protected override void ProcessRecord()
        {
            stcStorageDiskCreate pDisk = new stcStorageDiskCreate();
            pDisk.usClusterShift = usClusterShift;
            // DiskOpen is called unqualified here because it is a member of this class;
            // Attach-Disk and Set-DiskInfo reach it as CreateDisk.DiskOpen.
            pDisk.Open = DiskOpen(guidDiskId, strPath, usDiskType, ulMaxActiveIo, ullIdleBlockSize, ullCacheSizeMin, ullCacheSizeMax, ullCacheSizeDelta, ulCacheHalfLife, usFragmentingStep, usFragmentingMaxSteps, usFragmentingLength);
            // The result goes to CmdletHelper.Failed tagged "CreateDisk"; no object is written to
            // the pipeline.
            CmdletHelper.Failed(this, pConnection.pConfiguration.CreateDisk(pDisk), "CreateDisk");
        }

        /// <summary>
        /// The open settings that Create-, Attach- and Set-DiskInfo carry to the server.
        /// </summary>
        internal static stcStorageDiskOpen DiskOpen(Guid p_guidDiskId, string p_strPath, ushort p_usDiskType, uint p_ulMaxActiveIo, ulong p_ullIdleBlockSize, ulong p_ullCacheSizeMin, ulong p_ullCacheSizeMax, ulong p_ullCacheSizeDelta, uint p_ulCacheHalfLife, ushort p_usFragmentingStep, ushort p_usFragmentingMaxSteps, ushort p_usFragmentingLength)
        {
            // A new record is created on every call. Identity, path, type, active-I/O and
            // idle-block values are set on this outer record.
            stcStorageDiskOpen pOpen = new stcStorageDiskOpen();
            pOpen.guidId = p_guidDiskId;
            pOpen.strPath = p_strPath;
            pOpen.usDiskType = p_usDiskType;
            pOpen.ulMaxActiveIo = p_ulMaxActiveIo;
            pOpen.ullIdleBlockSize = p_ullIdleBlockSize;
            // The cache and fragmenting values live in a nested settings record, which is created
            // here before its fields are filled.
            pOpen.Settings = new stcStorageDiskSettings();
            pOpen.Settings.ullCacheSizeMin = p_ullCacheSizeMin;
            pOpen.Settings.ullCacheSizeMax = p_ullCacheSizeMax;
            pOpen.Settings.ullCacheSizeDelta = p_ullCacheSizeDelta;
            pOpen.Settings.ulCacheHalfLife = p_ulCacheHalfLife;
            pOpen.Settings.usFragmentingStep = p_usFragmentingStep;
            pOpen.Settings.usFragmentingMaxSteps = p_usFragmentingMaxSteps;
            pOpen.Settings.usFragmentingLength = p_usFragmentingLength;
            return pOpen;
        }
        #endregion
    }
}
