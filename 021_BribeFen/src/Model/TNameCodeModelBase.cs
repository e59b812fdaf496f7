using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace BribeFen.Model {
	/// <summary>
	/// A pre-defined data model for model with Name and Code property.
	/// </summary>
	public class TNameCodeModelBase : TModelBase {
		/// <summary>
		/// Gets or sets Name property.
		/// </summary>
		[JsonProperty("name")]
		public string Name {
			// Each accessor stores under its own member name through CallerMemberName, so the
			// dictionary keys are "Name", "Code" and "Tag", not the lower-case JSON names.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetString(); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetValue(value); }
		}

		/// <summary>
		/// Gets or sets Code property.
		/// </summary>
		[JsonProperty("code")]
		public string Code {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetString(); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetValue(value); }
		}

		/// <summary>
		/// Gets or sets Tag property.
		/// </summary>
		[JsonProperty("tag")]
		public string Tag {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetString(); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetValue(value); }
		}
	}
}
