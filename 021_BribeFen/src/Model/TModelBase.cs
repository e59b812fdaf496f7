/*
 * Keeps every property value in one dictionary keyed by property name, so a derived class declares
 * a property by calling a typed getter or setter from its accessor, and CallerMemberName supplies
 * the accessor's own name as the key. All typed accessors funnel into the virtual GetValue and
 * SetValue, and SetValue decides whether PropertyChanged is raised. The constructor must create
 * the dictionary before any get or set, because none of the readers check it for null.
 */
using System.ComponentModel;
using System.Dynamic;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System;

namespace BribeFen.Model {
    /// <summary>
    /// Provides a reference implementation of <see cref="INotifyPropertyChanged"/> interface
    /// </summary>
    /// <example>
    /// <code>
    /// public string MyProperty
    /// {
    ///     get {
    ///         return GetString();
    ///     }
    ///     set {
    ///         SetString(value);
    ///     }
    /// }
    /// </code>
    /// </example>
    public class TModelBase : DynamicObject, INotifyPropertyChanged {
		#region Property QueryProperties
		/// <summary>
		/// Backing delegate for PropertyChanged; OnPropertyChanged reads it once through the
		/// null-conditional call, so an empty subscriber list raises nothing.
		/// </summary>
		PropertyChangedEventHandler propertyChanged;
		/// <summary>
		/// Replaced only through the protected KeyValues setter; GetValue, SetValue and TryGetValue
		/// use it without a null check, so it must never be set to null.
		/// </summary>
		Dictionary<string, object> keyValues;
		#endregion

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged {
			// Synchronized locks on this instance, so concurrent subscribe and unsubscribe calls
			// cannot lose a handler while combining the delegate.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { propertyChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { propertyChanged -= value; }
		}

		/// <summary>
		/// Called when a property value changes.
		/// </summary>
		/// <param name="propertyName">The name of the property.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = "") {
			(propertyChanged)?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Gets a dictionary containing the current property values.
		/// </summary>
		public Dictionary<string, object> KeyValues {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return keyValues; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			protected set { keyValues = value; }
		}

		/// <summary>
		/// Gets the specified property value.
		/// </summary>
		/// <param name="propertyName">The name of the property.</param>
		/// <returns>The property value.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual object GetValue([CallerMemberName]string propertyName = "") {
			// A missing key and a key stored with null both yield null, so callers cannot tell an
			// unset property from one set to null.
			if(KeyValues.TryGetValue(propertyName, out object value))
				return value;
			return null;
		}

		/// <summary>
		/// Sets the specified property value.
		/// </summary>
		/// <param name="value">The property value.</param>
		/// <param name="propertyName">The name of the property.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void SetValue(object value, [CallerMemberName]string propertyName = "") {
			// The old value comes through the virtual GetValue, so an override changes what the
			// new value is compared against.
			var oldValue = GetValue(propertyName);
			// The value is stored even when it equals the old one; only the notification is
			// skipped.
			KeyValues[propertyName] = value;
			// object.Equals compares boxed values by content: setting an int 5 over a stored 5
			// raises nothing, while the first non-null set always raises, because the old value
			// was null.
			if(!object.Equals(oldValue, value))
				OnPropertyChanged(propertyName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected string GetString([CallerMemberName]string propertyName = "") => GetValue(propertyName) as string;

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void SetString(string value, [CallerMemberName]string propertyName = "") => SetValue(value, propertyName);

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected bool GetBool([CallerMemberName]string propertyName = "") => (GetValue(propertyName) as bool?) ?? false;

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected bool GetBool(bool defaultion, [CallerMemberName]string propertyName = "") => (GetValue(propertyName) as bool?) ?? defaultion;

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void SetBool(bool value, [CallerMemberName]string propertyName = "") => SetValue(value, propertyName);

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected int GetInt([CallerMemberName]string propertyName = "") => (GetValue(propertyName) as int?) ?? 0;

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected int GetInt(int defaultValue, [CallerMemberName]string propertyName = "") => (GetValue(propertyName) as int?) ?? defaultValue;

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void SetInt(int value, [CallerMemberName]string propertyName = "") => SetValue(value, propertyName);

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected long GetLong([CallerMemberName]string propertyName = "") => (GetValue(propertyName) as long?) ?? 0;

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void SetLong(long value, [CallerMemberName]string propertyName = "") => SetValue(value, propertyName);

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected float GetFloat([CallerMemberName]string propertyName = "") => (GetValue(propertyName) as float?) ?? 0;

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void SetFloat(float value, [CallerMemberName]string propertyName = "") => SetValue(value, propertyName);

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected double GetDouble([CallerMemberName]string propertyName = "") => (GetValue(propertyName) as double?) ?? 0;

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void SetDouble(double value, [CallerMemberName]string propertyName = "") => SetValue(value, propertyName);

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected decimal GetDecimal([CallerMemberName]string propertyName = "") => (GetValue(propertyName) as decimal?) ?? 0;

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void SetDecimal(decimal value, [CallerMemberName]string propertyName = "") => SetValue(value, propertyName);

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected DateTime GetDateTime([CallerMemberName]string propertyName = "") => (GetValue(propertyName) as DateTime?) ?? DateTime.MinValue;

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected DateTime GetDateTime(DateTime defaultValue, [CallerMemberName]string propertyName = "") => (GetValue(propertyName) as DateTime?) ?? defaultValue;

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void SetDateTime(DateTime value, [CallerMemberName]string propertyName = "") => SetValue(value, propertyName);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TValue TryGetValue<TValue>(TValue defaultValue, [CallerMemberName]string propertyName = "") {
			// A missing key returns the caller's default without touching the stored types.
			if(!KeyValues.TryGetValue(propertyName, out object value))
				return defaultValue;
			// The is pattern fails for a stored null, so null falls through to the default.
			if(value is TValue v)
				return v;
			// Only int gets a text fallback: a stored string "42" or a long 7 is parsed from
			// ToString() into 42 or 7, while "4.2" fails the parse and returns the default.
			if(value != null && typeof(TValue) == typeof(int) && int.TryParse(value.ToString(), out int intValue))
				return (TValue)(object)intValue;
			return defaultValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TModelBase() {
			// Runs before any derived constructor body, so subclasses can assign properties in
			// their own constructors.
			this.keyValues = new Dictionary<string, object>();
		}
	}
}
