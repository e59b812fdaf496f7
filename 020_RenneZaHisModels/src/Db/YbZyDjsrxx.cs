/*
 * Declares a serializable record with eleven string properties and no fields of its own. Each
 * getter calls GetString() and each setter calls SetValue(value) on the inherited DictionaryModel,
 * so all state lives in the base class's storage. No key is passed to those calls, so the base
 * class decides which entry a call touches. The NoInlining attribute on every accessor keeps each
 * one a separate method rather than folded into its caller.
 */
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// No backing fields are declared here, so copying, clearing or comparing an instance depends
    /// entirely on the DictionaryModel storage rather than on anything in this class.
    /// </summary>
    public class YbZyDjsrxx : DictionaryModel
    {

        /// <summary>
        /// JsonProperty is given no name, so the JSON key comes from the property name unless the
        /// serializer's contract resolver changes it; renaming this or any sibling property changes
        /// the serialized form.
        /// </summary>
        [JsonProperty]
        public string Zylsh
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string HospitalCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string Grbm
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string YlType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string Code
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }


        [JsonProperty]
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }


        [JsonProperty]
        public string Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }



        [JsonProperty]
        public string YbDjlsh
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string GroupId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string GroupName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        /// <summary>
        /// ValueCode sits beside Value and Code, but nothing in this class ties the three together;
        /// any pairing between them is kept by whatever code fills the record.
        /// </summary>
        [JsonProperty]
        public string ValueCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }
    }
}
