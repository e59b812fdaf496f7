/*
 * Describes one piece of base equipment, such as its type, its interface and port settings, its
 * start and end signs, and its maker and version. Every property is a string or an int, and the
 * value is kept by the base class DbAttributeBaseModel under a string key rather than in a field
 * of this class. Each getter reads through GetString or GetInt, and each setter writes through
 * SetValue, both keyed by the property's own name via nameof, so the C# name and the stored key
 * always match. Every property is marked JsonProperty, so Newtonsoft.Json serializes through these
 * accessors and so through the base class.
 */
using Newtonsoft.Json;
using System;
using System.Text;


namespace RenneZa.Lis.Models.Db {
    /// <summary>
    /// Declares no fields of its own, so an instance's whole state is whatever the inherited base
    /// holds under the property names below.
    /// </summary>
    public class DbBaseEquipInfo: DbAttributeBaseModel {
		
		
        [JsonProperty]
        public String Id {
            get => base.GetString(nameof(Id));
            // The key comes from nameof, so renaming this or any sibling property also renames its
            // stored key, and values already held or looked up under the old name would no longer
            // match.
            set => SetValue(value, nameof(Id));
        }

        [JsonProperty]
        public String Name {
            get => base.GetString(nameof(Name));
            set => SetValue(value, nameof(Name));
        }

        [JsonProperty]
        public String TypeId {
            get => base.GetString(nameof(TypeId));
            set => SetValue(value, nameof(TypeId));
        }

        [JsonProperty]
        public String TypeName {
            get => base.GetString(nameof(TypeName));
            set => SetValue(value, nameof(TypeName));
        }

        [JsonProperty]
        public String InterfaceParam {
            get => base.GetString(nameof(InterfaceParam));
            set => SetValue(value, nameof(InterfaceParam));
        }

        [JsonProperty]
        public String PortOrPath {
            get => base.GetString(nameof(PortOrPath));
            set => SetValue(value, nameof(PortOrPath));
        }

        [JsonProperty]
        public String InterfaceType {
            get => base.GetString(nameof(InterfaceType));
            set => SetValue(value, nameof(InterfaceType));
        }

        [JsonProperty]
        public String CommunicationSpeed {
            get => base.GetString(nameof(CommunicationSpeed));
            set => SetValue(value, nameof(CommunicationSpeed));
        }

        [JsonProperty]
        public String StartSign {
            get => base.GetString(nameof(StartSign));
            set => SetValue(value, nameof(StartSign));
        }

        [JsonProperty]
        public String EndSign {
            get => base.GetString(nameof(EndSign));
            set => SetValue(value, nameof(EndSign));
        }

        [JsonProperty]
        public String Manufacturer {
            get => base.GetString(nameof(Manufacturer));
            set => SetValue(value, nameof(Manufacturer));
        }

        [JsonProperty]
        public String ProductAddress {
            get => base.GetString(nameof(ProductAddress));
            set => SetValue(value, nameof(ProductAddress));
        }

        [JsonProperty]
        public String ProductVersion {
            get => base.GetString(nameof(ProductVersion));
            set => SetValue(value, nameof(ProductVersion));
        }

        [JsonProperty]
        public String Remark {
            get => base.GetString(nameof(Remark));
            set => SetValue(value, nameof(Remark));
        }

        [JsonProperty]
        public int IsUse {
            get => base.GetInt(nameof(IsUse));
            set => SetValue(value, nameof(IsUse));
        }
		
		/// <summary>
		/// IsSaveAtDb carries IntTypeValue, yet it is typed and read as a string through GetString,
		/// unlike IsUse just above, which is a real int read through GetInt.
		/// </summary>
		[IntTypeValue]
        [JsonProperty]
        public String IsSaveAtDb {
            get => base.GetString(nameof(IsSaveAtDb));
            set => SetValue(value, nameof(IsSaveAtDb));
        }
		
		[JsonProperty]
        public String DecodeCode {
            get => base.GetString(nameof(DecodeCode));
            set => SetValue(value, nameof(DecodeCode));
        }


    }
}
