using BribeFen.TDataDriver;
using System.Runtime.CompilerServices;

namespace BribeFen.Model {
	/// <summary>
	/// A base model for data-binding.
	/// </summary>
	public class TBindableModelBase : TNameCodeModelBase, IDataNodeDataBinding {
		/// <summary>
		/// Gets a value indicating whether the model contains a property with the specified key.
		/// </summary>
		/// <param name="key">The key to be checked.</param>
		/// <returns>true if contains the specified key; false otherwise.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ContainsKey(string key) => KeyValues.ContainsKey(key);

		/// <summary>
		/// Sets the specified property to the specified value.
		/// </summary>
		/// <param name="key">The name of the property used for data-binding.</param>
		/// <param name="value">The property value which will be assigned to.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetValue(string key, object value) => base.SetValue(value, key);

		/// <summary>
		/// The (value, key) form the property setters write. Without it a string value binds to
		/// SetValue(key, value) above and lands under its own text as the key.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void SetValue(string value, string propertyName) => base.SetValue(value, propertyName);

		/// <summary>
		/// Gets the specified property's value.
		/// </summary>
		/// <param name="key">The name of the property used for data-binding.</param>
		/// <returns>The property value</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public object GetValue(string key) => base.GetValue(key);
	}
}
