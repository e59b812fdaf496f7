using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace RenneZa.Common.Model
{
    public partial class DictionaryModel
    {
        /// <summary>
        /// Column keys shared by the dictionary models.
        /// </summary>
        public const string ID = "ID";
        public const string NAME = "NAME";
        public const string PYCODE = "PYCODE";
        public const string WBCODE = "WBCODE";
        public const string HOSP_CODE = "HOSP_CODE";
        public const string IDX = "IDX";
        public const string IS_ENABLE = "IS_ENABLE";
        public const string DEPT_ID = "DEPT_ID";
        public const string REMARK = "REMARK";
        public const string USER_ID = "USER_ID";
        public const string UPDATE_TIME = "UPDATE_TIME";

        /// <summary>
        /// The stored value when it is a T, else default(T); nothing is stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected T GetValue<T>([CallerMemberName] string propertyName = "")
        {
            return GetValue(propertyName) is T value ? value : default(T);
        }

        /// <summary>
        /// Gives every property of the derived model its entry in KeyValues, written through its
        /// own accessors with the value it reads now.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void InitProperty()
        {
            StoreProperties(false);
        }

        /// <summary>
        /// As InitProperty, but a property with a DefaultValueAttribute gets that value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void LoadDefaultValue()
        {
            StoreProperties(true);
        }

        private void StoreProperties(bool useDefaultAttribute)
        {
            foreach (PropertyInfo prop in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!prop.DeclaringType.IsSubclassOf(typeof(DictionaryModel)) || prop.GetIndexParameters().Length > 0
                    || prop.GetGetMethod() == null || prop.GetSetMethod() == null)
                {
                    continue;
                }
                DefaultValueAttribute defaultValue = useDefaultAttribute ? prop.GetCustomAttribute<DefaultValueAttribute>() : null;
                try
                {
                    prop.SetValue(this, defaultValue != null ? defaultValue.Value : prop.GetValue(this));
                }
                catch (TargetInvocationException)
                {
                    // An accessor that cannot take its own empty value keeps no entry.
                }
            }
        }
    }
}
