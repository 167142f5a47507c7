/*
 * Defines the Set-DiskInfo cmdlet. It takes a disk GUID and the tunable open settings, builds an
 * stcStorageDiskOpen through CreateDisk.DiskOpen, and passes it to the SetDiskInfo call on the
 * connection's pConfiguration. Unlike Attach-Disk it has no Path parameter, so strPath is a plain
 * field that keeps its initializer. Every record it sends therefore carries that same path value.
 * A setting that is not given falls back to the shared default, not to a value read back from the
 * disk.
 */
using System;
using System.Runtime.InteropServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Management.Automation.Host;

namespace MitaTo.Tools
{
    [CmdletAttribute(VerbsCommon.Set, "DiskInfo")]
    [OutputType(typeof(void))]
    public class SetDiskInfo : PSCmdlet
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

        /// <summary>
        /// No property exposes this field, so parameter binding never sets it; it only fills
        /// DiskOpen's path argument.
        /// </summary>
        string strPath = "";
        
        ushort usDiskType = 0;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ushort DiskType
        {
            get { return usDiskType; }
            set { usDiskType = value; }
        }

        /// <summary>
        /// Defaults match Attach-Disk and Create-Disk: 1 here, an idle block size of 1,048,576,
        /// cache bounds of 8,388,608 and 268,435,456, a delta of ulong.MaxValue, a half-life of
        /// 120000, and 2, 9 and 8 for the fragmenting values.
        /// </summary>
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
        /// Every field of the record comes from this cmdlet's fields, so any parameter the caller
        /// omits is sent with its default value.
        /// </summary>
        protected override void ProcessRecord()
        {
            // The arguments must follow DiskOpen's parameter order. Same-typed neighbours, such as
            // the three ulong cache sizes and the three ushort fragmenting values, would compile
            // if swapped.
            stcStorageDiskOpen pDisk = CreateDisk.DiskOpen(guidDiskId, strPath, usDiskType, ulMaxActiveIo, ullIdleBlockSize, ullCacheSizeMin, ullCacheSizeMax, ullCacheSizeDelta, ulCacheHalfLife, usFragmentingStep, usFragmentingMaxSteps, usFragmentingLength);
            // The result goes to CmdletHelper.Failed tagged "SetDiskInfo"; no object is written to
            // the pipeline.
            CmdletHelper.Failed(this, pConnection.pConfiguration.SetDiskInfo(pDisk), "SetDiskInfo");
        }
        #endregion
    }
}
