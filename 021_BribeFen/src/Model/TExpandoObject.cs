/*
 * Stores values under string keys, reachable as a dictionary, through the indexer, or as dynamic
 * members, all backed by one inner dictionary. Writes through the indexer or a dynamic member
 * raise PropertyChanged with the key's name; Add, Remove and Clear do not. A second dictionary
 * holds validation messages per property name. Each change to it raises ErrorsChanged, so bindings
 * can reread GetErrors and HasErrors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using BribeFen.Utils;

namespace BribeFen.Model
{
	public class TExpandoObject : DynamicObject, IDictionary<string, Object>, INotifyPropertyChanged, INotifyDataErrorInfo
	{
		private IDictionary<String, Object> _map;

		public Object this[String key]
		{
			get
			{
				// Throws KeyNotFoundException for a missing key.
				return _map[key];
			}
			set
			{
				// Assignment adds or replaces, so a new key never throws, and the notification
				// follows the write so handlers see the new value.
				_map[key] = value;
				this.OnPropertyChanged(key);
			}
		}

		public ICollection<String> Keys
		{
			get
			{
				return _map.Keys;
			}
		}

		public ICollection<Object> Values
		{
			get
			{
				return _map.Values;
			}
		}

		public int Count
		{
			get
			{
				return _map.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return _map.IsReadOnly;
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public void Add(string key, object value)
		{
			// Throws on a duplicate key and, unlike the indexer, raises no PropertyChanged.
			_map.Add(key, value);
		}

		public void Add(KeyValuePair<string, object> item)
		{
			_map.Add(item);
		}

		public void Clear()
		{
			_map.Clear();
		}

		public bool Contains(KeyValuePair<string, object> item)
		{
			return _map.Contains(item);
		}

		public bool ContainsKey(string key)
		{
			return _map.ContainsKey(key);
		}

		public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
		{
			_map.CopyTo(array, arrayIndex);
		}

		public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
		{
			return _map.GetEnumerator();
		}

		public bool Remove(string key)
		{
			return _map.Remove(key);
		}

		public bool Remove(KeyValuePair<string, object> item)
		{
			return _map.Remove(item);
		}

		public bool TryGetValue(string key, out object value)
		{
			return _map.TryGetValue(key, out value);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _map.GetEnumerator();
		}

		public override bool TryGetMember(GetMemberBinder binder, out object result)
		{
			// Returning false for an unknown name makes the dynamic member read fail instead of
			// yielding null.
			return _map.TryGetValue(binder.Name, out result);
		}

		public override bool TrySetMember(SetMemberBinder binder, object value)
		{
			// Same add-or-replace write and notification as the indexer setter; it always reports
			// success, so any member name can be assigned.
			_map[binder.Name] = value;
			this.OnPropertyChanged(binder.Name);
			return true;
		}

		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#region INotifyDataErrorInfo

		private readonly Dictionary<string, IEnumerable<string>> _errors;

		public System.Collections.IEnumerable GetErrors(string propertyName)
		{
			// Null, empty or whitespace names, and names without entries, return null rather than
			// an empty sequence.
			if (string.IsNullOrWhiteSpace(propertyName))
			{
				return null;
			}
			IEnumerable<string> hits;
			if (_errors.TryGetValue(propertyName, out hits))
			{
				return hits;
			}
			else
			{
				return null;
			}
		}

		public bool HasErrors
		{
			get
			{
				// Counts messages, not keys, so a property stored with an empty array does not
				// make HasErrors true.
				return _errors.Values.SelectMany(e => e).Any();
			}
		}

		public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
		private void OnNotifyError(string propertyName)
		{
			if (ErrorsChanged != null)
			{
				ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// エラーを追加する
		/// </summary>
		public void AddError(string propertyName, string[] errors)
		{
			if (string.IsNullOrEmpty(propertyName))
			{
				return;
			}

			// Replaces earlier messages for that property instead of appending; null or empty
			// names are ignored without raising an event.
			_errors[propertyName] = errors;
			OnNotifyError(propertyName);
		}

		/// <summary>
		/// エラーを追加する
		/// </summary>
		public void AddError(string propertyName, string error)
		{
			if (string.IsNullOrEmpty(propertyName))
			{
				return;
			}

			_errors[propertyName] = new string[] { error };
			OnNotifyError(propertyName);
		}

		/// <summary>
		/// エラーを削除する
		/// </summary>
		public void RemoveError(string propertyName)
		{
			_errors.Remove(propertyName);
			OnNotifyError(propertyName);
		}

		/// <summary>
		/// エラーを削除する
		/// </summary>
		public void ClearError()
		{
			_errors.Clear();
			// One event with an empty name stands for every property, rather than one event per
			// removed key.
			OnNotifyError("");
		}
		#endregion INotifyDataErrorInfo
		public TExpandoObject()
		{
			_map = new Dictionary<string, Object>();
			_errors = new Dictionary<string, IEnumerable<string>>();
		}
	}
}
