/*
 * Exposes one record of export job data as typed properties over the key-value store inherited
 * from DictionaryModel. Each getter reads the entry under a fixed upper-case key, and each setter
 * writes to that same key. The class therefore keeps no state of its own, and every read reflects
 * the latest write to that key. Numeric and date getters unbox the stored object directly to a
 * nullable type, while text fields go through GetString and the one non-nullable id goes through
 * GetLong. Json.NET serializes the properties under their C# names, and the three date properties
 * are routed through JavaDateTimeConvert.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Two naming schemes live side by side and must be kept apart. JSON uses the property name
    /// (ProcessOrder), while storage uses the column-style key string (PROCESS_ORDER). Renaming a
    /// property changes the JSON shape but not where the value is stored, and editing a key string
    /// moves the stored value without touching the JSON.
    /// </summary>
    public class SysExportSchema01 : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary>
        /// A bare JsonProperty makes Json.NET include the property under its own member name, here
        /// ProcessOrder, whatever member serialization mode the base class uses. Every property in
        /// this class carries one, so all of them take part in serialization.
        /// </summary>
        [JsonProperty]
        public decimal? ProcessOrder
        {
            // Casting an object to decimal? unboxes only a boxed decimal or null; it never
            // converts. If the entry under PROCESS_ORDER held a boxed long such as 5L, this getter
            // would throw InvalidCastException. Whoever fills this key must therefore store a
            // decimal.
            get { return (decimal?)GetValue("PROCESS_ORDER"); }
            // SetValue takes the value first and the key second. A decimal? with a value boxes as
            // a plain decimal and an empty one boxes as null, so anything written through this
            // setter unboxes cleanly in the getter above.
            set { SetValue(value, "PROCESS_ORDER"); }
        }

        [JsonProperty]
        public long? Duplicate
        {
            // The same exact-type rule applies with long. An int or a decimal stored under
            // DUPLICATE makes this getter throw, even when the number would fit in a long.
            get { return (long?)GetValue("DUPLICATE"); }
            set { SetValue(value, "DUPLICATE"); }
        }

        [JsonProperty]
        public long DumpFileid
        {
            // This is the only property typed as a non-nullable long and read through GetLong
            // instead of a cast. What a missing or null entry yields is therefore decided by
            // GetLong, not by an unboxing cast.
            get { return GetLong("DUMP_FILEID"); }
            // The setter boxes a plain long, so a value written here is never null, and this
            // property offers no way to clear the entry.
            set { SetValue(value, "DUMP_FILEID"); }
        }

        [JsonProperty]
        public decimal? DumpPosition
        {
            // DumpPosition unboxes as decimal, while the neighbouring DumpLength and
            // DumpOrigLength unbox as long. Code that fills these keys must use the type each
            // getter expects, for example 4096m under DUMP_POSITION but 4096L under DUMP_LENGTH.
            get { return (decimal?)GetValue("DUMP_POSITION"); }
            set { SetValue(value, "DUMP_POSITION"); }
        }

        [JsonProperty]
        public long? DumpLength
        {
            get { return (long?)GetValue("DUMP_LENGTH"); }
            set { SetValue(value, "DUMP_LENGTH"); }
        }

        [JsonProperty]
        public long? DumpOrigLength
        {
            get { return (long?)GetValue("DUMP_ORIG_LENGTH"); }
            set { SetValue(value, "DUMP_ORIG_LENGTH"); }
        }

        [JsonProperty]
        public decimal? DumpAllocation
        {
            get { return (decimal?)GetValue("DUMP_ALLOCATION"); }
            set { SetValue(value, "DUMP_ALLOCATION"); }
        }

        [JsonProperty]
        public long? CompletedRows
        {
            get { return (long?)GetValue("COMPLETED_ROWS"); }
            set { SetValue(value, "COMPLETED_ROWS"); }
        }

        [JsonProperty]
        public long? ErrorCount
        {
            get { return (long?)GetValue("ERROR_COUNT"); }
            set { SetValue(value, "ERROR_COUNT"); }
        }

        [JsonProperty]
        public long? ElapsedTime
        {
            get { return (long?)GetValue("ELAPSED_TIME"); }
            set { SetValue(value, "ELAPSED_TIME"); }
        }

        [JsonProperty]
        public string ObjectTypePath
        {
            // Text fields read through GetString rather than an inline cast, so how a non-string
            // entry is handled is decided there, not in this getter.
            get { return GetString("OBJECT_TYPE_PATH"); }
            set { SetValue(value, "OBJECT_TYPE_PATH"); }
        }

        [JsonProperty]
        public long? ObjectPathSeqno
        {
            get { return (long?)GetValue("OBJECT_PATH_SEQNO"); }
            set { SetValue(value, "OBJECT_PATH_SEQNO"); }
        }

        [JsonProperty]
        public string ObjectType
        {
            get { return GetString("OBJECT_TYPE"); }
            set { SetValue(value, "OBJECT_TYPE"); }
        }

        [JsonProperty]
        public string InProgress
        {
            get { return GetString("IN_PROGRESS"); }
            set { SetValue(value, "IN_PROGRESS"); }
        }

        [JsonProperty]
        public string ObjectName
        {
            get { return GetString("OBJECT_NAME"); }
            set { SetValue(value, "OBJECT_NAME"); }
        }

        [JsonProperty]
        public string ObjectLongName
        {
            get { return GetString("OBJECT_LONG_NAME"); }
            set { SetValue(value, "OBJECT_LONG_NAME"); }
        }

        [JsonProperty]
        public string ObjectSchema
        {
            get { return GetString("OBJECT_SCHEMA"); }
            set { SetValue(value, "OBJECT_SCHEMA"); }
        }

        [JsonProperty]
        public string OriginalObjectSchema
        {
            get { return GetString("ORIGINAL_OBJECT_SCHEMA"); }
            set { SetValue(value, "ORIGINAL_OBJECT_SCHEMA"); }
        }

        [JsonProperty]
        public string OriginalObjectName
        {
            get { return GetString("ORIGINAL_OBJECT_NAME"); }
            set { SetValue(value, "ORIGINAL_OBJECT_NAME"); }
        }

        [JsonProperty]
        public string PartitionName
        {
            get { return GetString("PARTITION_NAME"); }
            set { SetValue(value, "PARTITION_NAME"); }
        }

        [JsonProperty]
        public string SubpartitionName
        {
            get { return GetString("SUBPARTITION_NAME"); }
            set { SetValue(value, "SUBPARTITION_NAME"); }
        }

        [JsonProperty]
        public long? DataobjNum
        {
            get { return (long?)GetValue("DATAOBJ_NUM"); }
            set { SetValue(value, "DATAOBJ_NUM"); }
        }

        [JsonProperty]
        public long? Flags
        {
            get { return (long?)GetValue("FLAGS"); }
            set { SetValue(value, "FLAGS"); }
        }

        [JsonProperty]
        public long? Property
        {
            get { return (long?)GetValue("PROPERTY"); }
            set { SetValue(value, "PROPERTY"); }
        }

        [JsonProperty]
        public long? Trigflag
        {
            get { return (long?)GetValue("TRIGFLAG"); }
            set { SetValue(value, "TRIGFLAG"); }
        }

        [JsonProperty]
        public long? CreationLevel
        {
            get { return (long?)GetValue("CREATION_LEVEL"); }
            set { SetValue(value, "CREATION_LEVEL"); }
        }

        /// <summary>
        /// JSON conversion of this property goes through JavaDateTimeConvert instead of Json.NET's
        /// default date handling. The storage side is unaffected and still expects a boxed DateTime
        /// or null.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? CompletionTime
        {
            // Casting to DateTime? unboxes only a boxed DateTime or null. A string or a
            // DateTimeOffset stored under COMPLETION_TIME would throw InvalidCastException here.
            get { return (DateTime?)GetValue("COMPLETION_TIME"); }
            set { SetValue(value, "COMPLETION_TIME"); }
        }

        [JsonProperty]
        public string ObjectTablespace
        {
            get { return GetString("OBJECT_TABLESPACE"); }
            set { SetValue(value, "OBJECT_TABLESPACE"); }
        }

        [JsonProperty]
        public decimal? SizeEstimate
        {
            get { return (decimal?)GetValue("SIZE_ESTIMATE"); }
            set { SetValue(value, "SIZE_ESTIMATE"); }
        }

        [JsonProperty]
        public long? ObjectRow
        {
            get { return (long?)GetValue("OBJECT_ROW"); }
            set { SetValue(value, "OBJECT_ROW"); }
        }

        [JsonProperty]
        public string ProcessingState
        {
            get { return GetString("PROCESSING_STATE"); }
            set { SetValue(value, "PROCESSING_STATE"); }
        }

        [JsonProperty]
        public string ProcessingStatus
        {
            get { return GetString("PROCESSING_STATUS"); }
            set { SetValue(value, "PROCESSING_STATUS"); }
        }

        [JsonProperty]
        public decimal? BaseProcessOrder
        {
            get { return (decimal?)GetValue("BASE_PROCESS_ORDER"); }
            set { SetValue(value, "BASE_PROCESS_ORDER"); }
        }

        [JsonProperty]
        public string BaseObjectType
        {
            get { return GetString("BASE_OBJECT_TYPE"); }
            set { SetValue(value, "BASE_OBJECT_TYPE"); }
        }

        [JsonProperty]
        public string BaseObjectName
        {
            get { return GetString("BASE_OBJECT_NAME"); }
            set { SetValue(value, "BASE_OBJECT_NAME"); }
        }

        [JsonProperty]
        public string BaseObjectSchema
        {
            get { return GetString("BASE_OBJECT_SCHEMA"); }
            set { SetValue(value, "BASE_OBJECT_SCHEMA"); }
        }

        [JsonProperty]
        public long? AncestorProcessOrder
        {
            // ProcessOrder, BaseProcessOrder and ParentProcessOrder unbox as decimal, but this
            // property and DomainProcessOrder unbox as long. Copying between the two groups needs
            // an explicit conversion such as (long?)ParentProcessOrder, which truncates 3.7 to 3
            // and throws OverflowException outside the long range.
            get { return (long?)GetValue("ANCESTOR_PROCESS_ORDER"); }
            set { SetValue(value, "ANCESTOR_PROCESS_ORDER"); }
        }

        [JsonProperty]
        public long? DomainProcessOrder
        {
            get { return (long?)GetValue("DOMAIN_PROCESS_ORDER"); }
            set { SetValue(value, "DOMAIN_PROCESS_ORDER"); }
        }

        [JsonProperty]
        public long? Parallelization
        {
            get { return (long?)GetValue("PARALLELIZATION"); }
            set { SetValue(value, "PARALLELIZATION"); }
        }

        [JsonProperty]
        public long? UnloadMethod
        {
            get { return (long?)GetValue("UNLOAD_METHOD"); }
            set { SetValue(value, "UNLOAD_METHOD"); }
        }

        [JsonProperty]
        public long? LoadMethod
        {
            get { return (long?)GetValue("LOAD_METHOD"); }
            set { SetValue(value, "LOAD_METHOD"); }
        }

        [JsonProperty]
        public long? Granules
        {
            get { return (long?)GetValue("GRANULES"); }
            set { SetValue(value, "GRANULES"); }
        }

        [JsonProperty]
        public long? Scn
        {
            get { return (long?)GetValue("SCN"); }
            set { SetValue(value, "SCN"); }
        }

        [JsonProperty]
        public string Grantor
        {
            get { return GetString("GRANTOR"); }
            set { SetValue(value, "GRANTOR"); }
        }

        [JsonProperty]
        public string XmlClob
        {
            get { return GetString("XML_CLOB"); }
            set { SetValue(value, "XML_CLOB"); }
        }

        [JsonProperty]
        public decimal? ParentProcessOrder
        {
            // This property shares the decimal? type with ProcessOrder and BaseProcessOrder, so
            // values among these three compare with == directly. Comparing one of them against
            // AncestorProcessOrder or DomainProcessOrder lifts the long side to decimal
            // implicitly. A null on either side makes the comparison false rather than throwing.
            get { return (decimal?)GetValue("PARENT_PROCESS_ORDER"); }
            set { SetValue(value, "PARENT_PROCESS_ORDER"); }
        }

        [JsonProperty]
        public string Name
        {
            get { return GetString("NAME"); }
            set { SetValue(value, "NAME"); }
        }

        [JsonProperty]
        public string ValueT
        {
            get { return GetString("VALUE_T"); }
            set { SetValue(value, "VALUE_T"); }
        }

        [JsonProperty]
        public long? ValueN
        {
            // VALUE_T is read as text and VALUE_N by unboxing a long. A numeric value placed under
            // VALUE_N must be boxed as long: an int, a decimal or a numeric string there throws
            // InvalidCastException.
            get { return (long?)GetValue("VALUE_N"); }
            set { SetValue(value, "VALUE_N"); }
        }

        [JsonProperty]
        public long? IsDefault
        {
            get { return (long?)GetValue("IS_DEFAULT"); }
            set { SetValue(value, "IS_DEFAULT"); }
        }

        [JsonProperty]
        public long? FileType
        {
            get { return (long?)GetValue("FILE_TYPE"); }
            set { SetValue(value, "FILE_TYPE"); }
        }

        [JsonProperty]
        public string UserDirectory
        {
            get { return GetString("USER_DIRECTORY"); }
            set { SetValue(value, "USER_DIRECTORY"); }
        }

        [JsonProperty]
        public string UserFileName
        {
            get { return GetString("USER_FILE_NAME"); }
            set { SetValue(value, "USER_FILE_NAME"); }
        }

        [JsonProperty]
        public string FileName
        {
            get { return GetString("FILE_NAME"); }
            set { SetValue(value, "FILE_NAME"); }
        }

        [JsonProperty]
        public long? ExtendSize
        {
            get { return (long?)GetValue("EXTEND_SIZE"); }
            set { SetValue(value, "EXTEND_SIZE"); }
        }

        [JsonProperty]
        public long? FileMaxSize
        {
            get { return (long?)GetValue("FILE_MAX_SIZE"); }
            set { SetValue(value, "FILE_MAX_SIZE"); }
        }

        [JsonProperty]
        public string ProcessName
        {
            get { return GetString("PROCESS_NAME"); }
            set { SetValue(value, "PROCESS_NAME"); }
        }
        /// <summary>
        /// This is the second of the three date properties on JavaDateTimeConvert. It follows the
        /// same JSON and unboxing rules as CompletionTime.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? LastUpdate
        {
            get { return (DateTime?)GetValue("LAST_UPDATE"); }
            set { SetValue(value, "LAST_UPDATE"); }
        }

        [JsonProperty]
        public string WorkItem
        {
            get { return GetString("WORK_ITEM"); }
            set { SetValue(value, "WORK_ITEM"); }
        }

        [JsonProperty]
        public long? ObjectNumber
        {
            get { return (long?)GetValue("OBJECT_NUMBER"); }
            set { SetValue(value, "OBJECT_NUMBER"); }
        }

        [JsonProperty]
        public long? CompletedBytes
        {
            get { return (long?)GetValue("COMPLETED_BYTES"); }
            set { SetValue(value, "COMPLETED_BYTES"); }
        }

        /// <summary>
        /// CompletedBytes and TotalBytes both unbox as long, so a progress ratio needs a cast
        /// before dividing. With 512 and 2048, long division gives 0, while (double)512 / 2048
        /// gives 0.25. A TotalBytes of 0 throws DivideByZeroException in long division, and a null
        /// in either operand makes the lifted result null.
        /// </summary>
        [JsonProperty]
        public long? TotalBytes
        {
            get { return (long?)GetValue("TOTAL_BYTES"); }
            set { SetValue(value, "TOTAL_BYTES"); }
        }

        [JsonProperty]
        public long? MetadataIo
        {
            get { return (long?)GetValue("METADATA_IO"); }
            set { SetValue(value, "METADATA_IO"); }
        }

        [JsonProperty]
        public long? DataIo
        {
            get { return (long?)GetValue("DATA_IO"); }
            set { SetValue(value, "DATA_IO"); }
        }

        [JsonProperty]
        public long? CumulativeTime
        {
            get { return (long?)GetValue("CUMULATIVE_TIME"); }
            set { SetValue(value, "CUMULATIVE_TIME"); }
        }

        [JsonProperty]
        public long? PacketNumber
        {
            get { return (long?)GetValue("PACKET_NUMBER"); }
            set { SetValue(value, "PACKET_NUMBER"); }
        }

        [JsonProperty]
        public long? InstanceId
        {
            get { return (long?)GetValue("INSTANCE_ID"); }
            set { SetValue(value, "INSTANCE_ID"); }
        }

        [JsonProperty]
        public string OldValue
        {
            get { return GetString("OLD_VALUE"); }
            set { SetValue(value, "OLD_VALUE"); }
        }

        [JsonProperty]
        public long? Seed
        {
            get { return (long?)GetValue("SEED"); }
            set { SetValue(value, "SEED"); }
        }

        [JsonProperty]
        public long? LastFile
        {
            get { return (long?)GetValue("LAST_FILE"); }
            set { SetValue(value, "LAST_FILE"); }
        }

        [JsonProperty]
        public string UserName
        {
            get { return GetString("USER_NAME"); }
            set { SetValue(value, "USER_NAME"); }
        }

        [JsonProperty]
        public string Operation
        {
            get { return GetString("OPERATION"); }
            set { SetValue(value, "OPERATION"); }
        }

        [JsonProperty]
        public string JobMode
        {
            get { return GetString("JOB_MODE"); }
            set { SetValue(value, "JOB_MODE"); }
        }

        [JsonProperty]
        public long? QueueTabnum
        {
            get { return (long?)GetValue("QUEUE_TABNUM"); }
            set { SetValue(value, "QUEUE_TABNUM"); }
        }

        [JsonProperty]
        public string ControlQueue
        {
            get { return GetString("CONTROL_QUEUE"); }
            set { SetValue(value, "CONTROL_QUEUE"); }
        }

        [JsonProperty]
        public string StatusQueue
        {
            get { return GetString("STATUS_QUEUE"); }
            set { SetValue(value, "STATUS_QUEUE"); }
        }

        [JsonProperty]
        public string RemoteLink
        {
            get { return GetString("REMOTE_LINK"); }
            set { SetValue(value, "REMOTE_LINK"); }
        }

        [JsonProperty]
        public long? Version
        {
            // VERSION unboxes as long, while JOB_VERSION and DB_VERSION are read as text. A value
            // moved between these keys must be converted to the type each getter expects.
            get { return (long?)GetValue("VERSION"); }
            set { SetValue(value, "VERSION"); }
        }

        [JsonProperty]
        public string JobVersion
        {
            get { return GetString("JOB_VERSION"); }
            set { SetValue(value, "JOB_VERSION"); }
        }

        [JsonProperty]
        public string DbVersion
        {
            get { return GetString("DB_VERSION"); }
            set { SetValue(value, "DB_VERSION"); }
        }

        [JsonProperty]
        public string Timezone
        {
            get { return GetString("TIMEZONE"); }
            set { SetValue(value, "TIMEZONE"); }
        }

        [JsonProperty]
        public string State
        {
            get { return GetString("STATE"); }
            set { SetValue(value, "STATE"); }
        }

        [JsonProperty]
        public long? Phase
        {
            get { return (long?)GetValue("PHASE"); }
            set { SetValue(value, "PHASE"); }
        }

        [JsonProperty]
        public string Guid
        {
            get { return GetString("GUID"); }
            set { SetValue(value, "GUID"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? StartTime
        {
            // This is the third date property on JavaDateTimeConvert. Like CompletionTime and
            // LastUpdate, it throws InvalidCastException if START_TIME holds anything but a
            // DateTime or null.
            get { return (DateTime?)GetValue("START_TIME"); }
            set { SetValue(value, "START_TIME"); }
        }

        [JsonProperty]
        public long? BlockSize
        {
            get { return (long?)GetValue("BLOCK_SIZE"); }
            set { SetValue(value, "BLOCK_SIZE"); }
        }

        [JsonProperty]
        public long? MetadataBufferSize
        {
            get { return (long?)GetValue("METADATA_BUFFER_SIZE"); }
            set { SetValue(value, "METADATA_BUFFER_SIZE"); }
        }

        [JsonProperty]
        public long? DataBufferSize
        {
            get { return (long?)GetValue("DATA_BUFFER_SIZE"); }
            set { SetValue(value, "DATA_BUFFER_SIZE"); }
        }

        [JsonProperty]
        public long? Degree
        {
            get { return (long?)GetValue("DEGREE"); }
            set { SetValue(value, "DEGREE"); }
        }

        [JsonProperty]
        public string Platform
        {
            get { return GetString("PLATFORM"); }
            set { SetValue(value, "PLATFORM"); }
        }

        [JsonProperty]
        public long? AbortStep
        {
            get { return (long?)GetValue("ABORT_STEP"); }
            set { SetValue(value, "ABORT_STEP"); }
        }

        [JsonProperty]
        public string Instance
        {
            get { return GetString("INSTANCE"); }
            set { SetValue(value, "INSTANCE"); }
        }

        [JsonProperty]
        public long? ClusterOk
        {
            get { return (long?)GetValue("CLUSTER_OK"); }
            set { SetValue(value, "CLUSTER_OK"); }
        }

        [JsonProperty]
        public string ServiceName
        {
            get { return GetString("SERVICE_NAME"); }
            set { SetValue(value, "SERVICE_NAME"); }
        }

        [JsonProperty]
        public string ObjectIntOid
        {
            // To add a column, add another property pair with its own key string in both the
            // getter and the setter. The two key strings must match exactly, because a typo in one
            // silently reads or writes a different entry. The getter's cast must also match the
            // exact type stored under that key.
            get { return GetString("OBJECT_INT_OID"); }
            set { SetValue(value, "OBJECT_INT_OID"); }
        }
    }
}
