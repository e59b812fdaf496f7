/*
 * Holds one mapping title record as a set of string properties kept in a DictionaryModel. Each
 * property reads and writes through GetString and SetValue. Most properties call these without a
 * key. SecondaryId, TertiaryId and ExtraField0 to ExtraField19 pass explicit keys, so their stored
 * names differ from their property names. Any code that reads or fills the underlying dictionary
 * directly must use those keys.
 */
namespace RenneZa.BribeFen.Fragments.TMapping
{
    using System.Text;

    using RenneZa.Common.Model;

    /// <summary>
    /// Every property is a string stored in the DictionaryModel base, and none keeps a backing
    /// field of its own.
    /// </summary>
    public class TMappingModelTitle : DictionaryModel
    {
        /// <summary>
        /// Adds no initial values; each key is set only when its property setter is called.
        /// </summary>
        public TMappingModelTitle()
        {
        }

        /// <summary>
        /// BaseId, BaseId1 and BaseId2 use the keyless form, unlike SecondaryId and TertiaryId
        /// below.
        /// </summary>
        public string BaseId { get => this.GetString(); set => this.SetValue(value); }
        
        public string BaseId1 { get => this.GetString(); set => this.SetValue(value); }

        public string BaseId2 { get => this.GetString(); set => this.SetValue(value); }

        public string BaseName { get => this.GetString(); set => this.SetValue(value); }

        public string Id { get => this.GetString(); set => this.SetValue(value); }

        /// <summary>
        /// Stored under the key "Id1", so direct dictionary access must use "Id1" and not
        /// "SecondaryId".
        /// </summary>
        public string SecondaryId { get => this.GetString("Id1"); set => this.SetValue(value, "Id1"); }

        /// <summary>
        /// Stored under "Id2", with the same rule as SecondaryId.
        /// </summary>
        public string TertiaryId { get => this.GetString("Id2"); set => this.SetValue(value, "Id2"); }

        public string Name { get => this.GetString(); set => this.SetValue(value); }

        public string UserId { get => this.GetString(); set => this.SetValue(value); }

        public string UserName { get => this.GetString(); set => this.SetValue(value); }

        /// <summary>
        /// Dates and the upload status are kept as plain strings; no parsing or format check
        /// happens here.
        /// </summary>
        public string OpDate { get => this.GetString(); set => this.SetValue(value); }

        public string UploadUserId { get => this.GetString(); set => this.SetValue(value); }

        public string UploadUserName { get => this.GetString(); set => this.SetValue(value); }

        public string UploadDate { get => this.GetString(); set => this.SetValue(value); }

        public string UploadStatus { get => this.GetString(); set => this.SetValue(value); }

        public string UploadId { get => this.GetString(); set => this.SetValue(value); }

        /// <summary>
        /// ExtraField0 to ExtraField19 map one to one onto the keys "F0" to "F19". For example,
        /// ExtraField7 reads and writes "F7".
        /// </summary>
        public string ExtraField0 { get => this.GetString("F0"); set => this.SetValue(value, "F0"); }

        public string ExtraField1 { get => this.GetString("F1"); set => this.SetValue(value, "F1"); }

        public string ExtraField2 { get => this.GetString("F2"); set => this.SetValue(value, "F2"); }

        public string ExtraField3 { get => this.GetString("F3"); set => this.SetValue(value, "F3"); }

        public string ExtraField4 { get => this.GetString("F4"); set => this.SetValue(value, "F4"); }

        public string ExtraField5 { get => this.GetString("F5"); set => this.SetValue(value, "F5"); }

        public string ExtraField6 { get => this.GetString("F6"); set => this.SetValue(value, "F6"); }

        public string ExtraField7 { get => this.GetString("F7"); set => this.SetValue(value, "F7"); }

        public string ExtraField8 { get => this.GetString("F8"); set => this.SetValue(value, "F8"); }

        public string ExtraField9 { get => this.GetString("F9"); set => this.SetValue(value, "F9"); }

        public string ExtraField10 { get => this.GetString("F10"); set => this.SetValue(value, "F10"); }

        public string ExtraField11 { get => this.GetString("F11"); set => this.SetValue(value, "F11"); }

        public string ExtraField12 { get => this.GetString("F12"); set => this.SetValue(value, "F12"); }

        public string ExtraField13 { get => this.GetString("F13"); set => this.SetValue(value, "F13"); }

        public string ExtraField14 { get => this.GetString("F14"); set => this.SetValue(value, "F14"); }

        public string ExtraField15 { get => this.GetString("F15"); set => this.SetValue(value, "F15"); }

        public string ExtraField16 { get => this.GetString("F16"); set => this.SetValue(value, "F16"); }

        public string ExtraField17 { get => this.GetString("F17"); set => this.SetValue(value, "F17"); }

        public string ExtraField18 { get => this.GetString("F18"); set => this.SetValue(value, "F18"); }

        /// <summary>
        /// This is the last extra slot. There is no ExtraField20, so a value stored under "F20" has
        /// no property here.
        /// </summary>
        public string ExtraField19 { get => this.GetString("F19"); set => this.SetValue(value, "F19"); }
    }
}
