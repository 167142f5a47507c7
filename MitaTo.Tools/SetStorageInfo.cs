/*
 * Defines PowerShell cmdlets that manage storage units through a Connection object.
 * Set-StorageInfo builds a full settings record from its parameters and constructor defaults and
 * writes it through pConnection.pConfiguration. Get-StorageInfo and Is-StorageEnabled read that
 * record, and Enable-Storage and Disable-Storage read it and write it back with only the enabled
 * flag changed. Start-Storage, Stop-Storage, Get-StorageStatus and Do-RecoveryAll go through
 * pConnection.pControl instead; the start, stop and recovery calls wait on a waiter object only
 * after the request itself passes. Each call's return code goes to CmdletHelper.Failed with an
 * operation label.
 */
using System;
using System.Management.Automation;

namespace MitaTo.Tools
{
    /// <summary>
    /// Every parameter of this cmdlet can bind from the pipeline, either by type or by property
    /// name. Parameters that are not supplied keep the defaults set in the constructor.
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "StorageInfo")]
    [OutputType(typeof(void))]
    public class SetStorageInfo : PSCmdlet
    {
        /// <summary>
        /// The fields sit behind the properties so that the constructor can set defaults before
        /// PowerShell binds any parameters.
        /// </summary>
        Connection pConnection;
        /// <summary>
        /// ValidateNotNullOrEmpty makes binding reject a null Connection, and Mandatory makes
        /// PowerShell require one, so ProcessRecord dereferences pConnection without its own check.
        /// Position 0 lets it be the first unnamed argument, and the same pattern is repeated on
        /// the Connection parameter of every cmdlet in this file.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(Position=0, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get
            {
                return pConnection;
            }
            set
            {
                pConnection = value;
            }
        }
        
        /// <summary>
        /// Used both as the key for the lookup of the current flags and as pSettings.guidId, so the
        /// record whose flags are read and the record written are the same storage.
        /// </summary>
        Guid guidStorageId;
        /// <summary>
        /// ValidateNotNullOrEmpty rejects null, empty strings and empty collections. On a Guid or
        /// numeric value type it has no null to reject.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory=true, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true)]
        public Guid StorageGuid
        {
            get
            {
                return guidStorageId;
            }
            set
            {
                guidStorageId = value;
            }
        }

        /// <summary>
        /// The domain Guid scopes both the lookup and the write, but unlike the storage Guid it is
        /// not placed in the settings record; it travels as a separate first argument to
        /// GetStorageInfo and SetStorageInfo.
        /// </summary>
        Guid guidDomainId;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory=true, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true)]
        public Guid DomainGuid
        {
            get
            {
                return guidDomainId;
            }
            set
            {
                guidDomainId = value;
            }
        }

        /// <summary>
        /// Copied to pSettings.strName on every call, so when Name is left out an existing storage
        /// is sent the empty string as its name rather than the name it already has.
        /// </summary>
        String strName;
        /// <summary>
        /// Without this parameter the name stays the empty string set in the constructor. Passing
        /// an empty string explicitly is rejected by the validation attribute.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public String Name
        {
            get
            {
                return strName;
            }
            set
            {
                strName = value;
            }
        }

        /// <summary>
        /// Default 9 comes from the constructor; whatever value binds is copied to
        /// pSettings.ubtSecureBlockShift with no further check in this class.
        /// </summary>
        Byte ubtSecureBlockShift;
        /// <summary>
        /// As a Byte this parameter only takes 0 to 255. PowerShell reports a binding error for a
        /// larger number rather than wrapping it.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Byte SecureBlockShift
        {
            get
            {
                return ubtSecureBlockShift;
            }
            set
            {
                ubtSecureBlockShift = value;
            }
        }

        UInt32 ulLogDataPoolLength;
        /// <summary>
        /// A UInt32 parameter accepts 0 through 4294967295, and ValidateNotNullOrEmpty does not
        /// reject zero, so 0 reaches the settings record unchanged; this holds for every UInt32
        /// parameter of this cmdlet.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public UInt32 LogDataPoolLength
        {
            get
            {
                return ulLogDataPoolLength;
            }
            set
            {
                ulLogDataPoolLength = value;
            }
        }

        /// <summary>
        /// This field has no parameter, so it always keeps the value 0 assigned in the constructor.
        /// </summary>
        UInt32 ulLogDataReplicationPoolLength;

        /// <summary>
        /// The default of 1024 * 1024 is 1048576.
        /// </summary>
        UInt32 ulLogDataBlockSize;
        /// <summary>
        /// Any UInt32 value is forwarded as given; this class does not relate the block size to the
        /// pool length or require any particular shape of number.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public UInt32 LogDataBlockSize
        {
            get
            {
                return ulLogDataBlockSize;
            }
            set
            {
                ulLogDataBlockSize = value;
            }
        }

        /// <summary>
        /// Min and Max pairs are not compared with each other in this class. The defaults keep each
        /// minimum at or below its maximum, for example 32 to 8192.
        /// </summary>
        UInt32 ulMinStorageElementCount;
        /// <summary>
        /// Each Min, Max and Delta property binds on its own; supplying one does not adjust its
        /// partner.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public UInt32 MinStorageElementCount
        {
            get
            {
                return ulMinStorageElementCount;
            }
            set
            {
                ulMinStorageElementCount = value;
            }
        }

        /// <summary>
        /// With the defaults the maximum is 256 times the minimum, since 8192 / 32 = 256. Supplying
        /// only one side leaves the other at its default, so passing MinStorageElementCount 10000
        /// sends a minimum above the default maximum of 8192.
        /// </summary>
        UInt32 ulMaxStorageElementCount;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public UInt32 MaxStorageElementCount
        {
            get
            {
                return ulMaxStorageElementCount;
            }
            set
            {
                ulMaxStorageElementCount = value;
            }
        }

        /// <summary>
        /// The size defaults form a range from 4096 to 8388608, with a delta of 131072. As a worked
        /// number, 8388608 is 8 * 1048576 and 131072 is 128 * 1024.
        /// </summary>
        UInt32 ulMinStorageDataSize;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public UInt32 MinStorageDataSize
        {
            get
            {
                return ulMinStorageDataSize;
            }
            set
            {
                ulMinStorageDataSize = value;
            }
        }

        /// <summary>
        /// With the defaults 8388608 / 4096 is 2048 and 8388608 / 131072 is 64, so the default
        /// maximum is a whole multiple of both the minimum and the delta.
        /// </summary>
        UInt32 ulMaxStorageDataSize;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public UInt32 MaxStorageDataSize
        {
            get
            {
                return ulMaxStorageDataSize;
            }
            set
            {
                ulMaxStorageDataSize = value;
            }
        }

        /// <summary>
        /// The delta is copied into its own field of the settings record; this class never adds it
        /// to the minimum or compares it with the maximum.
        /// </summary>
        UInt32 ulDeltaStorageDataSize;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public UInt32 DeltaStorageDataSize
        {
            get
            {
                return ulDeltaStorageDataSize;
            }
            set
            {
                ulDeltaStorageDataSize = value;
            }
        }

        /// <summary>
        /// The part object count defaults to the range 0 to 64.
        /// </summary>
        UInt32 ulMinPartObjectCount;
        /// <summary>
        /// Defaults to 0, which both UInt32 binding and ValidateNotNullOrEmpty accept, so an
        /// explicit 0 and an omitted parameter send the same value.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public UInt32 MinPartObjectCount
        {
            get
            {
                return ulMinPartObjectCount;
            }
            set
            {
                ulMinPartObjectCount = value;
            }
        }

        UInt32 ulMaxPartObjectCount;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public UInt32 MaxPartObjectCount
        {
            get
            {
                return ulMaxPartObjectCount;
            }
            set
            {
                ulMaxPartObjectCount = value;
            }
        }

        /// <summary>
        /// Defaults to 120000. No unit conversion happens here; the number is copied straight into
        /// pSettings.ulCacheHalfLife.
        /// </summary>
        UInt32 ulCacheHalfLife;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public UInt32 CacheHalfLife
        {
            get
            {
                return ulCacheHalfLife;
            }
            set
            {
                ulCacheHalfLife = value;
            }
        }

        /// <summary>
        /// The storage count defaults to the range 0 to 4 with a delta of 1.
        /// </summary>
        UInt32 ulMinStorageCount;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public UInt32 MinStorageCount
        {
            get
            {
                return ulMinStorageCount;
            }
            set
            {
                ulMinStorageCount = value;
            }
        }

        UInt32 ulMaxStorageCount;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public UInt32 MaxStorageCount
        {
            get
            {
                return ulMaxStorageCount;
            }
            set
            {
                ulMaxStorageCount = value;
            }
        }

        UInt32 ulDeltaStorageCount;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public UInt32 DeltaStorageCount
        {
            get
            {
                return ulDeltaStorageCount;
            }
            set
            {
                ulDeltaStorageCount = value;
            }
        }

        /// <summary>
        /// The part count defaults to the range 0 to 2 with a delta of 1.
        /// </summary>
        UInt32 ulMinPartCount;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public UInt32 MinPartCount
        {
            get
            {
                return ulMinPartCount;
            }
            set
            {
                ulMinPartCount = value;
            }
        }

        UInt32 ulMaxPartCount;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public UInt32 MaxPartCount
        {
            get
            {
                return ulMaxPartCount;
            }
            set
            {
                ulMaxPartCount = value;
            }
        }

        UInt32 ulDeltaPartCount;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public UInt32 DeltaPartCount
        {
            get
            {
                return ulDeltaPartCount;
            }
            set
            {
                ulDeltaPartCount = value;
            }
        }

        /// <summary>
        /// Defaults to 1; as with the other counts, an explicit 0 passes binding and is forwarded
        /// unchanged.
        /// </summary>
        UInt32 ulWriteDownThreadCount;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public UInt32 WriteDownThreadCount
        {
            get
            {
                return ulWriteDownThreadCount;
            }
            set
            {
                ulWriteDownThreadCount = value;
            }
        }

        /// <summary>
        /// Defaults to 8 and, like every numeric parameter here, is sent even when not supplied,
        /// because ProcessRecord copies all fields.
        /// </summary>
        UInt32 ulMaxIncompleteTransaction;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public UInt32 MaxIncompleteTransaction
        {
            get
            {
                return ulMaxIncompleteTransaction;
            }
            set
            {
                ulMaxIncompleteTransaction = value;
            }
        }

        /// <summary>
        /// This field has no parameter, so it always keeps the value 0 assigned in the constructor.
        /// </summary>
        UInt32 ulReplicationThreadCount;

        /// <summary>
        /// Defaults to 1. Of the three thread-count fields in this class, only this one and the
        /// write-down count have parameters; the replication thread count is fixed by the
        /// constructor.
        /// </summary>
        UInt32 ulEventThreadCount;
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public UInt32 EventThreadCount
        {
            get
            {
                return ulEventThreadCount;
            }
            set
            {
                ulEventThreadCount = value;
            }
        }

        /// <summary>
        /// Defaults are assigned here because PowerShell creates the cmdlet object before binding,
        /// so any parameter left unbound keeps these values. Changing a default changes what every
        /// call sends when that parameter is left out.
        /// </summary>
        public SetStorageInfo()
            : base()
        {
            // Name starts as the empty string, not null.
            strName = "";
            // The constructor writes the fields directly instead of through the properties, so no
            // validation attribute runs on these defaults; they are accepted as written.
            ubtSecureBlockShift = 9;
            ulLogDataPoolLength = 1;
            ulLogDataReplicationPoolLength = 0;
            // 1024 * 1024 gives 1048576.
            ulLogDataBlockSize = 1024 * 1024;
            ulMinStorageElementCount = 32;
            ulMaxStorageElementCount = 8192;
            ulMinStorageDataSize = 4096;
            // 8388608 equals 8 * 1048576.
            ulMaxStorageDataSize = 8388608;
            // 131072 equals 128 * 1024.
            ulDeltaStorageDataSize = 131072;
            ulMinPartObjectCount = 0;
            ulMaxPartObjectCount = 64;
            ulCacheHalfLife = 120000;
            ulMinStorageCount = 0;
            ulMaxStorageCount = 4;
            ulDeltaStorageCount = 1;
            ulMinPartCount = 0;
            ulMaxPartCount = 2;
            ulDeltaPartCount = 1;
            ulWriteDownThreadCount = 1;
            ulMaxIncompleteTransaction = 8;
            ulReplicationThreadCount = 0;
            ulEventThreadCount = 1;
        }

        #region 处理
        /// <summary>
        /// Runs once per input record when values come from the pipeline, so each piped object
        /// causes one lookup and one write using whatever parameters are bound at that moment.
        /// </summary>
        protected override void ProcessRecord()
        {
            // A fresh settings object is built for every record, so nothing carries over from a
            // previous record's lookup; any member not assigned below keeps the value its
            // construction gives it.
            stcStorageSettings pSettings = new stcStorageSettings();
            pSettings.guidId = guidStorageId;
            pSettings.strName = strName;
            // A new storage starts enabled; an existing one keeps its flags.
            stcStorageSettings pCurrent;
            // The lookup's return is only compared with zero. Any negative code selects
            // CmdletHelper.ulFlagEnabled and pCurrent is not read, while zero or a positive code
            // takes pCurrent.ulFlags as stored.
            pSettings.ulFlags = pConnection.pConfiguration.GetStorageInfo(guidDomainId, guidStorageId, out pCurrent) < 0 ? CmdletHelper.ulFlagEnabled : pCurrent.ulFlags;
            // Every member from here on comes from a parameter or a constructor default, never
            // from pCurrent, so an omitted parameter sends its default instead of the value the
            // storage already holds.
            pSettings.ubtSecureBlockShift = ubtSecureBlockShift;
            pSettings.ulLogDataPoolLength = ulLogDataPoolLength;
            pSettings.ulLogDataReplicationPoolLength = ulLogDataReplicationPoolLength;
            pSettings.ulLogDataBlockSize = ulLogDataBlockSize;
            pSettings.ulMinStorageElementCount = ulMinStorageElementCount;
            pSettings.ulMaxStorageElementCount = ulMaxStorageElementCount;
            pSettings.ulMinStorageDataSize = ulMinStorageDataSize;
            pSettings.ulMaxStorageDataSize = ulMaxStorageDataSize;
            pSettings.ulDeltaStorageDataSize = ulDeltaStorageDataSize;
            pSettings.ulMinPartObjectCount = ulMinPartObjectCount;
            pSettings.ulMaxPartObjectCount = ulMaxPartObjectCount;
            pSettings.ulCacheHalfLife = ulCacheHalfLife;
            pSettings.ulMinStorageCount = ulMinStorageCount;
            pSettings.ulMaxStorageCount = ulMaxStorageCount;
            pSettings.ulDeltaStorageCount = ulDeltaStorageCount;
            pSettings.ulMinPartCount = ulMinPartCount;
            pSettings.ulMaxPartCount = ulMaxPartCount;
            pSettings.ulDeltaPartCount = ulDeltaPartCount;
            pSettings.ulWriteDownThreadCount = ulWriteDownThreadCount;
            pSettings.ulMaxIncompleteTransaction = ulMaxIncompleteTransaction;
            pSettings.ulReplicationThreadCount = ulReplicationThreadCount;
            pSettings.ulEventThreadCount = ulEventThreadCount;
            // The write's return code goes to CmdletHelper.Failed under the label
            // "SetStorageInfo"; the boolean it returns is not used, and nothing is written to the
            // pipeline either way.
            CmdletHelper.Failed(this, pConnection.pConfiguration.SetStorageInfo(guidDomainId, pSettings), "SetStorageInfo");
        }
        #endregion
    }
    /// <summary>
    /// This cmdlet needs a connection and both a storage Guid and a domain Guid. The same three
    /// inputs are used by the enable, disable, start, stop and status cmdlets below.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "StorageInfo")]
    [OutputType(typeof(void))]
    public class GetStorageInfo : PSCmdlet
    {
        Connection pConnection;
        [ValidateNotNullOrEmpty]
        [Parameter(Position=0, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get
            {
                return pConnection;
            }
            set
            {
                pConnection = value;
            }
        }

        /// <summary>
        /// Together with the domain Guid this selects the single record that GetStorageInfo reads.
        /// </summary>
        Guid guidStorageId;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory=true, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true)]
        public Guid StorageGuid
        {
            get
            {
                return guidStorageId;
            }
            set
            {
                guidStorageId = value;
            }
        }

        Guid guidDomainId;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory=true, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true)]
        public Guid DomainGuid
        {
            get
            {
                return guidDomainId;
            }
            set
            {
                guidDomainId = value;
            }
        }

        #region 处理
        protected override void ProcessRecord()
        {
            // Declared without a value because the out argument below must be assigned by
            // GetStorageInfo before it can be read.
            stcStorageSettings pSettings;
            // pSettings is emitted only when CmdletHelper.Failed returns false for the lookup's
            // code; on the other path nothing is written, so a failed lookup produces no output
            // object.
            if (!CmdletHelper.Failed(this, pConnection.pConfiguration.GetStorageInfo(guidDomainId, guidStorageId, out pSettings), "GetStorageInfo"))
            {
                // The whole settings record goes to the pipeline, including ulFlags, so its
                // members are available to later commands.
                WriteObject(pSettings);
            }
        }
        #endregion
    }
    /// <summary>
    /// This cmdlet takes the same connection, storage Guid and domain Guid parameters as
    /// Get-StorageInfo.
    /// </summary>
    [Cmdlet("Is", "StorageEnabled")]
    [OutputType(typeof(void))]
    public class IsStorageEnabled : PSCmdlet
    {
        Connection pConnection;
        [ValidateNotNullOrEmpty]
        [Parameter(Position=0, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get
            {
                return pConnection;
            }
            set
            {
                pConnection = value;
            }
        }        
        
        Guid guidStorageId;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory=true, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true)]
        public Guid StorageGuid
        {
            get
            {
                return guidStorageId;
            }
            set
            {
                guidStorageId = value;
            }
        }

        Guid guidDomainId;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory=true, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true)]
        public Guid DomainGuid
        {
            get
            {
                return guidDomainId;
            }
            set
            {
                guidDomainId = value;
            }
        }

        #region 处理
        /// <summary>
        /// Same lookup as Get-StorageInfo, but only a boolean derived from ulFlags is emitted, not
        /// the settings record.
        /// </summary>
        protected override void ProcessRecord()
        {
            stcStorageSettings pSettings;
            // The failure label here is "GetStorageInfo", so a failed lookup is reported under
            // that name rather than this cmdlet's.
            if (!CmdletHelper.Failed(this, pConnection.pConfiguration.GetStorageInfo(guidDomainId, guidStorageId, out pSettings), "GetStorageInfo"))
            {
                // Masks ulFlags with CmdletHelper.ulFlagEnabled: a nonzero result writes true and
                // zero writes false. Bits of ulFlags outside that mask do not affect the answer.
                WriteObject((pSettings.ulFlags & CmdletHelper.ulFlagEnabled) != 0);
            }
        }
        #endregion
    }
    /// <summary>
    /// Enable-Storage changes only the enabled flag of an existing storage record and writes back
    /// every other setting exactly as it was read.
    /// </summary>
    [Cmdlet(VerbsLifecycle.Enable, "Storage")]
    [OutputType(typeof(void))]
    public class EnableStorage : PSCmdlet
    {
        Connection pConnection;
        [ValidateNotNullOrEmpty]
        [Parameter(Position=0, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get
            {
                return pConnection;
            }
            set
            {
                pConnection = value;
            }
        }
        
        Guid guidStorageId;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory=true, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true)]
        public Guid StorageGuid
        {
            get
            {
                return guidStorageId;
            }
            set
            {
                guidStorageId = value;
            }
        }

        Guid guidDomainId;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory=true, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true)]
        public Guid DomainGuid
        {
            get
            {
                return guidDomainId;
            }
            set
            {
                guidDomainId = value;
            }
        }


        #region 处理
        protected override void ProcessRecord()
        {
            stcStorageSettings pSettings;
            // The current record is read first so the write-back keeps all stored settings; when
            // Failed returns true for the read, the method returns and SetStorageInfo is never
            // called with an unfilled pSettings.
            if (CmdletHelper.Failed(this, pConnection.pConfiguration.GetStorageInfo(guidDomainId, guidStorageId, out pSettings), "GetStorageInfo"))
            {
                return;
            }
            // OR sets the bits of CmdletHelper.ulFlagEnabled and leaves every other bit of ulFlags
            // as read. Enabling an already enabled storage still performs the write below.
            pSettings.ulFlags |= CmdletHelper.ulFlagEnabled;
            CmdletHelper.Failed(this, pConnection.pConfiguration.SetStorageInfo(guidDomainId, pSettings), "SetStorageInfo");
        }
        #endregion
    }
    /// <summary>
    /// Disable-Storage follows the same read-modify-write steps as Enable-Storage, clearing the
    /// enabled flag instead of setting it.
    /// </summary>
    [Cmdlet(VerbsLifecycle.Disable, "Storage")]
    [OutputType(typeof(void))]
    public class DisableStorage : PSCmdlet
    {
        Connection pConnection;
        [ValidateNotNullOrEmpty]
        [Parameter(Position=0, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get
            {
                return pConnection;
            }
            set
            {
                pConnection = value;
            }
        }
        
        Guid guidStorageId;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory=true, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true)]
        public Guid StorageGuid
        {
            get
            {
                return guidStorageId;
            }
            set
            {
                guidStorageId = value;
            }
        }

        Guid guidDomainId;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory=true, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true)]
        public Guid DomainGuid
        {
            get
            {
                return guidDomainId;
            }
            set
            {
                guidDomainId = value;
            }
        }

        #region 处理
        protected override void ProcessRecord()
        {
            stcStorageSettings pSettings;
            // A failed read stops the method here, so no write is attempted with a record that was
            // never filled.
            if (CmdletHelper.Failed(this, pConnection.pConfiguration.GetStorageInfo(guidDomainId, guidStorageId, out pSettings), "GetStorageInfo"))
            {
                return;
            }
            // AND with the complement clears only the bits of CmdletHelper.ulFlagEnabled. If they
            // are already clear, ulFlags is unchanged, but the write still happens.
            pSettings.ulFlags &= ~CmdletHelper.ulFlagEnabled;
            CmdletHelper.Failed(this, pConnection.pConfiguration.SetStorageInfo(guidDomainId, pSettings), "SetStorageInfo");
        }
        #endregion
    }
    /// <summary>
    /// Start-Storage works through pConnection.pControl rather than the configuration object and
    /// does not touch the settings record.
    /// </summary>
    [Cmdlet(VerbsLifecycle.Start, "Storage")]
    [OutputType(typeof(void))]
    public class StartStorage : PSCmdlet
    {
        Connection pConnection;
        [ValidateNotNullOrEmpty]
        [Parameter(Position=0, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get
            {
                return pConnection;
            }
            set
            {
                pConnection = value;
            }
        }
        
        Guid guidStorageId;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory=true, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true)]
        public Guid StorageGuid
        {
            get
            {
                return guidStorageId;
            }
            set
            {
                guidStorageId = value;
            }
        }

        Guid guidDomainId;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory=true, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true)]
        public Guid DomainGuid
        {
            get
            {
                return guidDomainId;
            }
            set
            {
                guidDomainId = value;
            }
        }


        #region 处理
        protected override void ProcessRecord()
        {
            // A new waiter is created for each record and handed to StartStorage; Wait is called
            // only when the request's return code passes CmdletHelper.Failed, so a rejected
            // request never waits.
            CTaskWaiter pWaiter = new CTaskWaiter();
            if (!CmdletHelper.Failed(this, pConnection.pControl.StartStorage(guidDomainId, guidStorageId, pWaiter), "StartStorage"))
            {
                // The wait's own return code is checked under the same "StartStorage" label, so a
                // failure of the request and a failure while waiting are reported with one name.
                CmdletHelper.Failed(this, pWaiter.Wait(), "StartStorage");
            }
        }
        #endregion
    }
    [Cmdlet(VerbsLifecycle.Stop, "Storage")]
    [OutputType(typeof(void))]
    public class StopStorage : PSCmdlet
    {
        Connection pConnection;
        [ValidateNotNullOrEmpty]
        [Parameter(Position=0, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get
            {
                return pConnection;
            }
            set
            {
                pConnection = value;
            }
        }
        
        Guid guidStorageId;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory=true, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true)]
        public Guid StorageGuid
        {
            get
            {
                return guidStorageId;
            }
            set
            {
                guidStorageId = value;
            }
        }

        Guid guidDomainId;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory=true, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true)]
        public Guid DomainGuid
        {
            get
            {
                return guidDomainId;
            }
            set
            {
                guidDomainId = value;
            }
        }

        #region 处理
        protected override void ProcessRecord()
        {
            // Same request-then-wait order as Start-Storage, with StopStorage as the request and
            // "StopStorage" as the label on both checks.
            CTaskWaiter pWaiter = new CTaskWaiter();
            if (!CmdletHelper.Failed(this, pConnection.pControl.StopStorage(guidDomainId, guidStorageId, pWaiter), "StopStorage"))
            {
                CmdletHelper.Failed(this, pWaiter.Wait(), "StopStorage");
            }
        }
        #endregion
    }
    /// <summary>
    /// Get-StorageStatus reads a status number through pConnection.pControl instead of reading the
    /// settings record.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "StorageStatus")]
    [OutputType(typeof(void))]
    public class GetStorageStatus : PSCmdlet
    {
        Connection pConnection;
        [ValidateNotNullOrEmpty]
        [Parameter(Position=0, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get
            {
                return pConnection;
            }
            set
            {
                pConnection = value;
            }
        }
        
        Guid guidStorageId;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory=true, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true)]
        public Guid StorageGuid
        {
            get
            {
                return guidStorageId;
            }
            set
            {
                guidStorageId = value;
            }
        }

        Guid guidDomainId;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory=true, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true)]
        public Guid DomainGuid
        {
            get
            {
                return guidDomainId;
            }
            set
            {
                guidDomainId = value;
            }
        }

        #region 处理
        protected override void ProcessRecord()
        {
            // An out argument, so GetStorageStatus must assign it before it is read below.
            uint ulStatus;
            if (!CmdletHelper.Failed(this, pConnection.pControl.GetStorageStatus(guidDomainId, guidStorageId, out ulStatus), "GetStorageStatus"))
            {
                // ulStatus is written as the raw uint only when the call passes
                // CmdletHelper.Failed; no decoding of its value happens here.
                WriteObject(ulStatus);
            }
        }
        #endregion
    }
    /// <summary>
    /// This cmdlet is scoped to a domain only, with no storage Guid. It needs the path to the
    /// definition file, and that path must not be null or empty.
    /// </summary>
    [Cmdlet("Extend", "Schema")]
    [OutputType(typeof(void))]
    public class ExtendSchema : PSCmdlet
    {
        Connection pConnection;
        [ValidateNotNullOrEmpty]
        [Parameter(Position=0, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get
            {
                return pConnection;
            }
            set
            {
                pConnection = value;
            }
        }
        
        Guid guidDomainId;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory=true, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true)]
        public Guid DomainGuid
        {
            get
            {
                return guidDomainId;
            }
            set
            {
                guidDomainId = value;
            }
        }

        /// <summary>
        /// The path string is passed on as given. No check here resolves it or tests whether the
        /// file exists.
        /// </summary>
        String strBdtdPath;
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory=true, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true)]
        public String BdtdPath
        {
            get
            {
                return strBdtdPath;
            }
            set
            {
                strBdtdPath = value;
            }
        }

        #region 处理
        protected override void ProcessRecord()
        {
            // The domain Guid and the path go in one call; its return code is checked under
            // "ExtendSchema", and nothing is written to the pipeline.
            CmdletHelper.Failed(this, pConnection.pConfiguration.ExtendSchema(guidDomainId, strBdtdPath), "ExtendSchema");
        }
        #endregion
    }
    /// <summary>
    /// The only input is the connection, so this cmdlet works on all storage reachable through it
    /// rather than on one storage unit or domain.
    /// </summary>
    [Cmdlet("Do", "RecoveryAll")]
    [OutputType(typeof(void))]
    public class DoRecoveryAll : PSCmdlet
    {
        Connection pConnection;
        /// <summary>
        /// Position 0 lets the connection be given positionally or piped in.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(Position=0,Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get
            {
                return pConnection;
            }
            set
            {
                pConnection = value;
            }
        }

        #region 处理
        protected override void ProcessRecord()
        {
            // Uses CRecoveryWaiter rather than CTaskWaiter, but the same order holds: Wait runs
            // only when RecoveryAll's return code passes CmdletHelper.Failed, and both checks use
            // the "RecoveryAll" label.
            CRecoveryWaiter pWaiter = new CRecoveryWaiter();
            if (!CmdletHelper.Failed(this, pConnection.pControl.RecoveryAll(pWaiter), "RecoveryAll"))
            {
                CmdletHelper.Failed(this, pWaiter.Wait(), "RecoveryAll");
            }
        }
        #endregion
    }
}
