/*
 * Defines the Attach-Disk cmdlet. It takes a connection, a disk GUID, a path and optional tuning
 * values, and packs them into one stcStorageDiskOpen record through CreateDisk.DiskOpen. That
 * record goes to the AttachDisk call on the connection's pConfiguration. Every backing field
 * starts with an initializer, so values left off the command line still reach the record. The
 * call's result is passed to CmdletHelper.Failed with the name "AttachDisk", and nothing is
 * written to the pipeline.
 */
using System;
using System.Runtime.InteropServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Management.Automation.Host;
using System.IO;

namespace MitaTo.Tools
{
    [CmdletAttribute("Attach", "Disk")]
    [OutputType(typeof(void))]
    public class AttachDisk : PSCmdlet
    {
        /// <summary>
        /// Supplies pConfiguration in ProcessRecord. Mandatory with Position 0 means it must be
        /// bound, and it can be given first without its parameter name.
        /// </summary>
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
        /// Optional values from here down keep these initializers when the caller omits them. They
        /// match the defaults in CreateDisk and SetDiskInfo, so the three cmdlets build identical
        /// open records from identical input.
        /// </summary>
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

        /// <summary>
        /// Defaults to 1024 * 1024 = 1,048,576; the UL suffix makes the multiplication happen in
        /// ulong.
        /// </summary>
        ulong ullIdleBlockSize = 1024UL * 1024;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ulong IdleBlockSize
        {
            get { return ullIdleBlockSize; }
            set { ullIdleBlockSize = value; }
        }

        /// <summary>
        /// Defaults to 8 * 1024 * 1024 = 8,388,608. With the default maximum of 256 * 1024 * 1024 =
        /// 268,435,456 below, the default range spans a factor of 32.
        /// </summary>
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
        /// Defaults to the largest ulong, 18,446,744,073,709,551,615.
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
        /// Runs once per input record, so piping several objects that carry DiskGuid and Path
        /// properties attaches each one in turn with the values bound for that record.
        /// </summary>
        protected override void ProcessRecord()
        {
            // The arguments must follow DiskOpen's parameter order exactly. Neighbours share types
            // (three ulong cache sizes, three ushort fragmenting values), so a swap would still
            // compile and send the wrong settings.
            stcStorageDiskOpen pDisk = CreateDisk.DiskOpen(guidDiskId, strPath, usDiskType, ulMaxActiveIo, ullIdleBlockSize, ullCacheSizeMin, ullCacheSizeMax, ullCacheSizeDelta, ulCacheHalfLife, usFragmentingStep, usFragmentingMaxSteps, usFragmentingLength);
            CmdletHelper.Failed(this, pConnection.pConfiguration.AttachDisk(pDisk), "AttachDisk");
        }
        #endregion
    }
}
