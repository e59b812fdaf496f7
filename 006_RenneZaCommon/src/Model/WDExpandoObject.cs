/*
 * Acts as a dynamic property bag that is also a string-keyed dictionary, with one private map
 * behind the indexer, the IDictionary members and dynamic member access. Writes through the
 * indexer or a dynamic assignment raise PropertyChanged with the key. The IDictionary methods such
 * as Add, Remove and Clear change the map without any notification. Validation errors live in a
 * second dictionary keyed by property name; GetErrors and HasErrors read it, and AddError,
 * RemoveError and ClearError change it, each followed by ErrorsChanged.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Dynamic;
using System.ComponentModel;
using System.Collections;

namespace RenneZa.Common.Model
{
    public class WDExpandoObject : DynamicObject, IDictionary<string, Object>,INotifyPropertyChanged,INotifyDataErrorInfo
    {
        /// <summary>
        /// Holds all values; it is assigned only in the constructor.
        /// </summary>
        IDictionary<String, Object> _map;

        /// <summary>
        /// Maps a property name to its current error messages; each AddError call replaces the
        /// earlier messages rather than appending to them.
        /// </summary>
        private readonly Dictionary<string, IEnumerable<string>> _errors;

        #region Indexer
        public Object this[String key]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // A missing key throws KeyNotFoundException, unlike TryGetMember, which reports
                // failure by returning false.
                return _map[key];
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _map[key] = value;
                // Raised on every assignment, even when the same value is written again.
                OnPropertyChanged(key);
            }
        }
        #endregion

        #region IDictionary实现


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(string key, object value)
        {
            // Throws for a key that already exists, as Dictionary.Add does, and raises no
            // PropertyChanged.
            _map.Add(key, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(KeyValuePair<string, object> item)
        {
            _map.Add(item);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Clear()
        {
            // No notification is raised for the removed keys.
            _map.Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Contains(KeyValuePair<string, object> item)
        {
            return _map.Contains(item);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ContainsKey(string key)
        {
            return _map.ContainsKey(key);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
        {
            _map.CopyTo(array, arrayIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _map.GetEnumerator();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Remove(string key)
        {
            return _map.Remove(key);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Remove(KeyValuePair<string, object> item)
        {
            return _map.Remove(item);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryGetValue(string key, out object value)
        {
            return _map.TryGetValue(key, out value);
        }

        public ICollection<string> Keys
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _map.Keys; }
        }

        public ICollection<object> Values
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _map.Values; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _map.GetEnumerator();
        }

        public int Count
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _map.Count; }
        }

        public bool IsReadOnly
        {
            // Passes on the inner map's answer, which is false for the Dictionary created in the
            // constructor.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _map.IsReadOnly; }
        }

      

        #endregion

        #region 继承DynamicObject支持动态属性

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            // A name not in the map returns false, which makes the dynamic read fail at run time
            // instead of yielding null.
            return _map.TryGetValue(binder.Name,out result);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            // The assignment creates the key if needed, so any member name can be set;
            // notification follows the write.
            _map[binder.Name] = value;
            OnPropertyChanged(binder.Name);
            return true;
        }

        #endregion

        #region 通知属性的值发生了变化
        public event PropertyChangedEventHandler PropertyChanged;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #region INotifyDataErrorInfo
        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Collections.IEnumerable GetErrors(string propertyName)
        {
            // A null, empty or whitespace name returns null rather than the errors of the whole
            // object; an unknown name also returns null.
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            IEnumerable<string> errors;
            if (_errors.TryGetValue(propertyName, out errors))
                return errors;
            return null;
        }

        public bool HasErrors {
             // True only when some list holds at least one message; a property whose list is empty
             // keeps its entry but does not count.
             [MethodImpl(MethodImplOptions.NoInlining)] get { return _errors.Values.SelectMany(e => e).Any(); } }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnNotifyError(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddError(string propertyName, string[] errors)
        {
            if (string.IsNullOrEmpty(propertyName))
                return;
            // The array itself is stored, so later changes to it show through GetErrors.
            _errors[propertyName] = errors;
            OnNotifyError(propertyName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddError(string propertyName, string error)
        {
            if (string.IsNullOrEmpty(propertyName))
                return;
            _errors[propertyName] = new string[] { error };
            OnNotifyError(propertyName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveError(string propertyName)
        {
            // ErrorsChanged is raised even when the name had no errors to remove.
            _errors.Remove(propertyName);
            OnNotifyError(propertyName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearError()
        {
            _errors.Clear();
            // A single notification with an empty name is raised instead of one per removed
            // property.
            OnNotifyError("");
        }

        #endregion
        #region 构造函数
        [MethodImpl(MethodImplOptions.NoInlining)]
        public WDExpandoObject()
        {
            // Both maps start empty; _errors is readonly, so this is its only assignment.
            _map = new Dictionary<string, object>();
            _errors = new Dictionary<string, IEnumerable<string>>();
        }
        #endregion
    }
}
