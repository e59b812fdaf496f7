/*
 * Stores a model's property values in one string-keyed dictionary, so a property can be written as
 * a getter and setter that call the typed Get/Set helpers, with the property name supplied by
 * CallerMemberName. Every write goes through SetValue, which stores the value and raises
 * PropertyChanged only when it differs from the old one. Every read goes through the virtual
 * GetValue, which yields null for a missing key. The same dictionary backs dynamic member access,
 * so `model.Anything = x` creates a key that the typed helpers can later read. Validation uses it
 * too: the first property found with errors after Validate gets a companion "<name>IsFocused"
 * entry set to true.
 */
using System;
using System.Runtime.CompilerServices;
using System.Dynamic;
using System.Collections.Generic;

namespace RenneZa.Common.Model
{
    public partial class DictionaryModel : ValidateModel
    {
        /// <summary>
        /// Backing store for every value, keyed by property name or by the name given to a helper
        /// or dynamic member; values are boxed, so a key holds whatever type was last written to
        /// it.
        /// </summary>
        private Dictionary<string, object> dw;
        /// <summary>
        /// Set by OnError once a property with errors has claimed focus and cleared by Validate, so
        /// at most one property gets its IsFocused flag between calls to Validate.
        /// </summary>
        protected bool isFocused;

        /// <summary>
        /// Returns the dictionary itself, so callers that change it directly bypass SetValue and
        /// raise no PropertyChanged; subclasses may swap it through the protected setter.
        /// </summary>
        public Dictionary<string, object> KeyValues
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this.dw;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected set {
                this.dw = value;
            }
        }
        /// <summary>
        /// Virtual so a subclass can change where values come from; SetValue, the typed getters and
        /// TryGetMember all read through it. A missing key and a key holding null both return null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual object GetValue([CallerMemberName] string propertyName = "")
        {
            object new_value;

            if (KeyValues.TryGetValue(propertyName, out new_value))
                return new_value;
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void SetValue(object value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "", [CallerMemberName] string callerName = "")
        {
            // The old value is read before the write so the comparison sees the previous state;
            // object.Equals compares boxed values by value, so writing 5 over a stored 5 raises
            // nothing.
            object old_value = GetValue(propertyName);
            // The value is stored even when unchanged, so after any write the key is present.
            KeyValues[propertyName] = value;

            if (!object.Equals(old_value, value))
            {
                // Example: SetValue(v, "NameText") called from a setter named Name with a new
                // value raises PropertyChanged for NameText and then for Name.
                OnPropertyChanged(propertyName);
                // A setter that stores its value under another key also announces its own name,
                // which is the one its bindings listen to.
                if (!string.IsNullOrEmpty(callerName) && callerName != propertyName)
                    OnPropertyChanged(callerName);
            }
        }

        /// <summary>
        /// Returns the stored value only if it already is a T. A null, missing or differently typed
        /// value is replaced by defaultFunc's result, which is written back through SetValue.
        /// Example: with "Items" absent, GetValue(() =&gt; new List&lt;int&gt;()) stores the new
        /// list under Items and returns it, and later calls return that same list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected T GetValue<T>(Func<T> defaultFunc, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            object new_value = GetValue(propertyName);

            if (new_value is T)
                return (T)new_value;

            // Without a factory nothing is stored and default(T) is returned, so the next read
            // takes this path again.
            if (defaultFunc == null)
                return default(T);
            T defaultValue = defaultFunc();
            // Passing the property name as the caller name as well keeps SetValue from raising a
            // second event.
            SetValue(defaultValue,propertyName, propertyName);
            return defaultValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string GetString([CallerMemberName]string propertyName = "")
        {
            // Returns null for a missing key and for any value that is not a string; no ToString
            // conversion is made.
            return GetValue(propertyName) as string;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetString(string value,[CallerMemberName]string propertyName = "", [CallerMemberName] string callerName = "")
        {
            SetValue(value,propertyName, callerName);
        }

        /// <summary>
        /// The `as bool?` test accepts only a boxed bool, so a missing, null or other value reads
        /// as false. The numeric getters below use the same pattern and do no conversion: a value
        /// stored with SetInt and read with GetLong under the same key yields 0, because a boxed
        /// int is not a long?.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool GetBool([CallerMemberName]string propertyName = "")
        {
            return (GetValue(propertyName) as bool?).GetValueOrDefault();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool GetBool(bool defaultion, [CallerMemberName]string propertyName = "")
        {
            // The default applies only when the key holds no bool; a stored false is returned as
            // false.
            return (GetValue(propertyName) as bool?).GetValueOrDefault(defaultion);
        }
        /// <summary>
        /// Each typed setter boxes its value and passes both names on to SetValue, so the stored
        /// type is fixed by whichever setter wrote it last.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetBool(bool value,[CallerMemberName]string propertyName = "", [CallerMemberName] string callerName = "")
        {
            SetValue(value,propertyName, callerName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected int GetInt([CallerMemberName]string propertyName = "")
        {
            return (GetValue(propertyName) as int?).GetValueOrDefault();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected int GetInt(int defaultValue, [CallerMemberName]string propertyName = "")
        {
            return (GetValue(propertyName) as int?).GetValueOrDefault(defaultValue);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetInt(int value,[CallerMemberName]string propertyName = "", [CallerMemberName] string callerName = "")
        {
            SetValue(value,propertyName, callerName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected long GetLong([CallerMemberName]string propertyName = "")
        {
            return (GetValue(propertyName) as long?).GetValueOrDefault();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetLong(long value,[CallerMemberName]string propertyName = "", [CallerMemberName] string callerName = "")
        {
            SetValue(value,propertyName, callerName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected float GetFloat([CallerMemberName]string propertyName = "")
        {
            return (GetValue(propertyName) as float?).GetValueOrDefault();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetFloat(float value,[CallerMemberName]string propertyName = "", [CallerMemberName] string callerName = "")
        {
            SetValue(value,propertyName, callerName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected double GetDouble([CallerMemberName]string propertyName = "")
        {
            return (GetValue(propertyName) as double?).GetValueOrDefault();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetDouble(double value,[CallerMemberName]string propertyName = "", [CallerMemberName] string callerName = "")
        {
            SetValue(value,propertyName, callerName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected decimal GetDecimal([CallerMemberName]string propertyName = "")
        {
            return (GetValue(propertyName) as decimal?).GetValueOrDefault();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetDecimal(decimal value,[CallerMemberName]string propertyName = "", [CallerMemberName] string callerName = "")
        {
            SetValue(value,propertyName, callerName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected DateTime GetDateTime([CallerMemberName]string propertyName = "")
        {
            DateTime? value = GetValue(propertyName) as DateTime?;

            // A missing or non-DateTime value reads as DateTime.MinValue, the same value as
            // default(DateTime).
            if (!value.HasValue)
                return DateTime.MinValue;

            return (DateTime)value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected DateTime GetDateTime(DateTime defaultValue, [CallerMemberName]string propertyName = "")
        {
            return (GetValue(propertyName) as DateTime?).GetValueOrDefault(defaultValue);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetDateTime(DateTime value,[CallerMemberName]string propertyName = "", [CallerMemberName] string callerName = "")
        {
            SetValue(value,propertyName, callerName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Validate()
        {
            // Clearing the flag before the base validation lets the first property reported with
            // errors in this run claim focus again.
            this.isFocused = false;
            return base.Validate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {

            // Only keys already in the dictionary are served here; any other name is passed to the
            // base class instead of being answered from the dictionary.
            if (KeyValues.ContainsKey(binder.Name))
            {
                result = GetValue(binder.Name);
                return true;
            }

            return base.TryGetMember(binder, out result);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            // Every dynamic assignment succeeds and creates or overwrites the key named after the
            // member, with the usual change check in SetValue.
            SetValue(value, binder.Name, binder.Name);
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnError(string propertyName)
        {
            // Focus is given only while validation is enabled and no property has taken it since
            // the last Validate. The errors are counted by copying them into a list, so an empty
            // error list does not take focus.
            if (IsValidateEnabled && !isFocused)
            {

                IEnumerable<string> errors = GetErrors(propertyName) as IEnumerable<string>;

                if (errors != null && new List<string>(errors).Count > 0)
                {
                    this.isFocused = true;
                    // Example: a failing property Name sets NameIsFocused to true. If that key
                    // already holds true from an earlier run, SetValue sees no change and raises
                    // nothing.
                    SetValue(true, propertyName + "IsFocused", propertyName + "IsFocused");
                }
            }

            // The base handling runs in every case, after any focus flag has been set.
            base.OnError(propertyName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DictionaryModel()
        {
            // Each instance gets its own empty dictionary here, so GetValue and the dynamic
            // members work before any value is set.
            this.dw = new Dictionary<string, object>();
        }
       
    }    
}
