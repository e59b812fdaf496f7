/*
 * Holds one archived case record as a dictionary-backed model. Every property reads and writes a
 * DictionaryModel entry keyed by its own name through nameof. Newtonsoft.Json serializes the
 * properties marked JsonProperty. The date properties pass through JavaDateTimeConvert on the way
 * in and out of JSON. The nullable properties cast the raw entry from GetValue instead of using a
 * typed getter, so they can hold null.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db;

public class CaseArchive : DictionaryModel
{
    /// <summary>
    /// The dictionary key is the property name itself, so renaming a property changes which entry
    /// it reads and writes.
    /// </summary>
    [JsonProperty]public long Id { get=>GetLong(nameof(Id));set=>SetValue(value, nameof(Id)); }
    [JsonProperty]public long PatientId { get=>GetLong(nameof(PatientId));set=>SetValue(value, nameof(PatientId)); }
    [JsonProperty]public string CaseCode  { get=>GetString(nameof(CaseCode));set=>SetValue(value, nameof(CaseCode)); }
    [JsonProperty]public string PatientCode  { get=>GetString(nameof(PatientCode));set=>SetValue(value, nameof(PatientCode)); }
    [JsonProperty]public string Nhpersoncode  { get=>GetString(nameof(Nhpersoncode));set=>SetValue(value, nameof(Nhpersoncode)); }
    [JsonProperty]public int  ZyTimes { get=>GetInt(nameof(ZyTimes));set=>SetValue(value, nameof(ZyTimes)); }
    [JsonProperty]public string PatientName  { get=>GetString(nameof(PatientName));set=>SetValue(value, nameof(PatientName)); }
    [JsonProperty]public  string PyCode  { get=>GetString(nameof(PyCode));set=>SetValue(value, nameof(PyCode)); }
    [JsonProperty]public  string WbCode  { get=>GetString(nameof(WbCode));set=>SetValue(value, nameof(WbCode)); }
    [JsonProperty]public int  Age { get=>GetInt(nameof(Age));set=>SetValue(value, nameof(Age)); }
    [JsonProperty]public string SexCode  { get=>GetString(nameof(SexCode));set=>SetValue(value, nameof(SexCode)); }
    [JsonProperty]public string Birthplace  { get=>GetString(nameof(Birthplace));set=>SetValue(value, nameof(Birthplace)); }
    [JsonProperty]public string EthnicGroupCode  { get=>GetString(nameof(EthnicGroupCode));set=>SetValue(value, nameof(EthnicGroupCode)); }
    [JsonProperty]public string NationalityCode  { get=>GetString(nameof(NationalityCode));set=>SetValue(value, nameof(NationalityCode)); }
    /// <summary>
    /// InDate, ChuYuanDate and UpdateTime all use JavaDateTimeConvert, so the three dates share one
    /// JSON format.
    /// </summary>
    [JsonProperty][JsonConverter(typeof(JavaDateTimeConvert))] public DateTime  InDate { get=>GetDateTime(nameof(InDate));set=>SetValue(value, nameof(InDate)); }
    [JsonConverter(typeof(JavaDateTimeConvert))]
    [JsonProperty]public DateTime ?  ChuYuanDate { 
        // The unboxing cast succeeds only when the stored entry is null or a boxed DateTime. Any
        // other stored type, such as a string, throws InvalidCastException here.
        get=>(DateTime?)GetValue(nameof(ChuYuanDate));
        set=>SetValue(value, nameof(ChuYuanDate)); }
    [JsonProperty]public string CaseTypeCode  { get=>GetString(nameof(CaseTypeCode));set=>SetValue(value, nameof(CaseTypeCode)); }
    /// <summary>
    /// This uses the same cast pattern as ChuYuanDate, so the entry must be null or a boxed long. A
    /// boxed int stored under this key would not unbox to long?.
    /// </summary>
    [JsonProperty]public long  ? ArchiveDirId  { get=>(long?)GetValue(nameof(ArchiveDirId));set=>SetValue(value, nameof(ArchiveDirId)); }
    [JsonProperty]public int Status { get=>GetInt(nameof(Status));set=>SetValue(value, nameof(Status)); }
    [JsonProperty][JsonConverter(typeof(JavaDateTimeConvert))] public DateTime UpdateTime { get=>GetDateTime(nameof(UpdateTime));set=>SetValue(value, nameof(UpdateTime)); }
    [JsonProperty]public string HospCode { get=>GetString(nameof(HospCode));set=>SetValue(value, nameof(HospCode)); }
    
    /// <summary>
    /// UserId reads its raw entry by cast, as ArchiveDirId does, so it can be null, unlike Id and
    /// PatientId.
    /// </summary>
    [JsonProperty]public long? UserId { get=>(long?)GetValue(nameof(UserId));set=>SetValue(value, nameof(UserId)); }
    [JsonProperty]public string UserName { get=>GetString(nameof(UserName));set=>SetValue(value, nameof(UserName)); }
}
