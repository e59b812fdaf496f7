/*
 * Carries a document's stored body together with its page layout as a dictionary-backed model
 * whose properties are keyed by their own names. The layout covers paper code, orientation, four
 * margins, header and footer margins, ids and content, and the starting page number. The body sits
 * in Content as Base64 text, and GetContent turns it back into a readable string by decoding the
 * Base64 and reading the bytes as UTF-8.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db;

public class CaseContent:DictionaryModel
{
    [JsonProperty] public long PatientId { get=>GetLong(nameof(PatientId));set=>SetValue(value, nameof(PatientId)); }
    [JsonProperty] public int DocId { get=>GetInt(nameof(DocId));set=>SetValue(value, nameof(DocId)); }
    [JsonProperty] public string Content  { get=>GetString(nameof(Content));set=>SetValue(value, nameof(Content)); }
    [JsonProperty] public string PaperCode  { get=>GetString(nameof(PaperCode));set=>SetValue(value, nameof(PaperCode)); }
    [JsonProperty] public int  PrintOrientation { get=>GetInt(nameof(PrintOrientation));set=>SetValue(value, nameof(PrintOrientation)); }
    [JsonProperty] public int  Left { get=>GetInt(nameof(Left));set=>SetValue(value, nameof(Left)); }
    [JsonProperty] public int  Bottom { get=>GetInt(nameof(Bottom));set=>SetValue(value, nameof(Bottom)); }
    [JsonProperty] public int  Top { get=>GetInt(nameof(Top));set=>SetValue(value, nameof(Top)); }
    [JsonProperty] public int  Right { get=>GetInt(nameof(Right));set=>SetValue(value, nameof(Right)); }
    [JsonProperty] public int  MarginHeader { get=>GetInt(nameof(MarginHeader));set=>SetValue(value, nameof(MarginHeader)); }
    [JsonProperty] public int  MarginFooter { get=>GetInt(nameof(MarginFooter));set=>SetValue(value, nameof(MarginFooter)); }
    [JsonProperty] public string  HeaderId { get=>GetString(nameof(HeaderId));set=>SetValue(value, nameof(HeaderId)); }
    [JsonProperty] public string  HeaderContent { get=>GetString(nameof(HeaderContent));set=>SetValue(value, nameof(HeaderContent)); }
    [JsonProperty] public string  FooterId { get=>GetString(nameof(FooterId));set=>SetValue(value, nameof(FooterId)); }
    [JsonProperty] public string  FooterContent { get=>GetString(nameof(FooterContent));set=>SetValue(value, nameof(FooterContent)); }
    [JsonProperty] public int  StartPageNo { get=>GetInt(nameof(StartPageNo));set=>SetValue(value, nameof(StartPageNo)); }
    [JsonProperty] public string HospCode { get=>GetString(nameof(HospCode));set=>SetValue(value, nameof(HospCode)); }
    
    [JsonProperty] public string DocStructured { get=>GetString(nameof(DocStructured));set=>SetValue(value, nameof(DocStructured)); }
    /// <summary>
    /// IsZip uses JavaBoolConvert for JSON and reads its raw entry by cast, so the stored entry
    /// must be null or a boxed bool.
    /// </summary>
    [JsonConverter(typeof(JavaBoolConvert))]
    [JsonProperty] public bool? IsZip { get=>(bool?)GetValue(nameof(IsZip));set=>SetValue(value, nameof(IsZip)); }
    
    [JsonProperty] public string FileId { get=>GetString(nameof(FileId));set=>SetValue(value, nameof(FileId)); }

    /// <summary>
    /// For example, a Content of "aGk=" decodes to the bytes 0x68 0x69 and returns "hi".
    /// </summary>
    public string GetContent()
    {
        // Both null and empty Content give an empty string, so this method never returns null.
        if (string.IsNullOrEmpty(Content))
        {
            return "";
        }
        // Convert.FromBase64String throws FormatException when Content is not valid Base64, and
        // nothing here catches it.
        return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(Content));
    }
}
