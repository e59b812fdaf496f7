/*
 * Keeps validation messages per property name in a dictionary and exposes them through
 * INotifyDataErrorInfo. Property setters report results through the Validate overloads, which call
 * SetError or ClearError. Every change to the dictionary ends in OnError, which raises
 * ErrorsChanged only while validation is enabled. The parameterless Validate clears all entries,
 * then writes each settable ValidateAttribute property back to itself so its setter runs again,
 * and finally reads HasErrors. While validation is disabled, ErrorMessage, Errors and GetErrors
 * report nothing, but HasErrors still counts the stored messages.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace RenneZa.Common.Model
{
    /// <summary>
    /// 验证模型
    /// </summary>
    public class ValidateModel:NotifyModel,INotifyDataErrorInfo
    {
        /// <summary>
        /// 是否存在错误
        /// </summary>
        public bool HasErrors
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Flattens every stored list, so a key that maps to an empty array counts as no
                // error. This getter does not check IsValidateEnabled.
                return (from eler in errors.Values
                        from ele2 in eler
                        select ele2).Count() > 0;
            }
        }
        //可用验证
        private readonly Dictionary<string, IEnumerable<string>> errors = new Dictionary<string, IEnumerable<string>>();
        /// <summary>
        /// Starts as true, so errors are reported unless a caller turns validation off.
        /// </summary>
        private bool isValidateEnabled = true;
        /// <summary>
        /// 是否可用验证
        /// </summary>
        public bool IsValidateEnabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isValidateEnabled; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isValidateEnabled = value; }
        }
        /// <summary>
        /// 异常改变事件
        /// </summary>
        public event System.EventHandler<System.ComponentModel.DataErrorsChangedEventArgs> ErrorsChanged;
        /// <summary>
        /// 获取消息
        /// </summary>
        public string ErrorMessage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (IsValidateEnabled == false)
                {
                    return null;
                }
                // Gives the first message in dictionary enumeration order, or null when every list
                // is empty.
                return (from eler in errors.Values
                        from ele2 in eler
                        select ele2).FirstOrDefault();
            }
        }
        /// <summary>
        /// 错误信息
        /// </summary>
        public IEnumerable<string> Errors
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (IsValidateEnabled == false)
                {
                    // Returns an empty array rather than null so callers can enumerate the result
                    // without a check.
                    return new string[] { };
                }
                // The query is lazy and reads the dictionary only when enumerated, so it sees
                // later changes. Changing the dictionary while the result is being enumerated
                // throws.
                return from eler in errors
                       from ele2 in eler.Value
                       select ele2;
            }
        }
        /// <summary>
        /// 获取异常
        /// </summary>
        /// <param name="propertyName">属性名</param>
        /// <returns>异常集合</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable GetErrors(string propertyName)
        {
            if(IsValidateEnabled==false)
            {
                return null;
            }
            // A null or blank name asks for entity-level errors, and this answers with every
            // message. An unknown name gives null.
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                return Errors;
            }
            else if (errors.TryGetValue(propertyName, out IEnumerable<string> validateRs))
            {
                return validateRs;
            }
            return null;
        }
        /// <summary>
        /// 验证并报告结果
        /// </summary>
        /// <returns>true:通过:false:不通过</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool Validate()
        {
            // The clear comes before the enabled check, so calling Validate while disabled still
            // empties the stored errors, but raises no events.
            ClearError(null);
            if(IsValidateEnabled==false)
            {
                return true;
            }
            //属性信息
            PropertyInfo[] props = GetType().GetProperties();
            foreach (PropertyInfo propSelf in props)
            {
                // Only properties that declare ValidateAttribute themselves (inherit false) and
                // have a setter are checked. Writing back the current value re-runs any validation
                // inside the setter.
                if (propSelf.IsDefined(typeof(ValidateAttribute), false)
                    && propSelf.SetMethod != null)
                {
                    //校验
                    propSelf.SetValue(this, propSelf.GetValue(this));
                }
            }
            return !HasErrors;
        }
        /// <summary>
        /// 校验
        /// </summary>
        /// <param name="valid">通过</param>
        /// <param name="error">错误信息</param>
        /// <param name="propertyName">属性名</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Validate(bool valid, string error, [CallerMemberName]string propertyName = null)
        {
            // A pass removes the property's entry. A failure replaces its whole list with this
            // single message.
            if (valid)
            {
                ClearError(propertyName);
            }
            else
            {
                SetError(propertyName, error);
            }
        }
        /// <summary>
        /// 校验
        /// </summary>
        /// <param name="valid">通过</param>
        /// <param name="error">错误（不给时为"输入有误"）</param>
        /// <param name="propertyName">属性名</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Validate(System.Func<bool> valid, string error = "输入有误", [CallerMemberName]string propertyName = null)
        {
            // The delegate is called exactly once. The default message is used when the caller
            // gives none.
            if (valid())
            {
                ClearError(propertyName);
            }
            else
            {
                SetError(propertyName, error);
            }
        }
        /// <summary>
        /// 校验
        /// </summary>
        /// <param name="validates">校验验器</param>
        /// <param name="propertyName">属性名</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Validate(System.Func<string>[] validates, [CallerMemberName]string propertyName = null)
        {
            // Each validator returns null for a pass or a message for a failure. For example,
            // validators that return null, "必填" and null store ["必填"]. If all pass, an empty array
            // is stored rather than the key being removed.
            SetError(propertyName, validates.Select(v => v()).Where(e => e != null).ToArray());
        }
        /// <summary>
        /// 校验
        /// </summary>
        /// <param name="validates">校验验器</param>
        /// <param name="propertyName">属性名</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Validate(System.Func<IEnumerable<string>>[] validates, [CallerMemberName]string propertyName = null)
        {
            // Each validator must return a sequence, not null. The sequences are concatenated and
            // null elements are dropped.
            SetError(propertyName, validates.SelectMany(v => v()).Where(e => e != null).ToArray());
        }
        /// <summary>
        /// 设置错误
        /// </summary>
        /// <param name="propertyName">属性名</param>
        /// <param name="errors">错误</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetError(string propertyName, params string[] errors)
        {
            // Remove followed by Add replaces any existing entry. propertyName must not be null,
            // because Dictionary.Add throws on a null key. The params array is stored as given.
            this.errors.Remove(propertyName);
            this.errors.Add(propertyName, errors);
            OnError(propertyName);
        }
        /// <summary>
        /// 增加一个错误
        /// </summary>
        /// <param name="error"></param>
        /// <param name="propertyName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void AddError(string error, [CallerMemberName]string propertyName = null)
        {
            // Existing messages are read through GetErrors and copied into a new list. With ["A"]
            // stored, AddError("B") gives ["A","B"]. While validation is disabled GetErrors
            // returns null, so the result is just ["B"].
            List<string> errorCur = new List<string>(GetErrors(propertyName) as IEnumerable<string> ?? new string[] { });
            errors.Remove(propertyName);
            errorCur.Add(error);
            errors.Add(propertyName, errorCur);
            OnError(propertyName);
        }
        /// <summary>
        /// 清除错误
        /// </summary>
        /// <param name="propertyName">属性名</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearError(string propertyName=null)
        {
            // Null means every property. An empty string is treated as an ordinary key.
            if(propertyName!=null)
            {
                errors.Remove(propertyName);
                // Raises the event even when no entry existed for the name.
                OnError(propertyName);
            }
            else
            {
                // Iterates over a copy of the keys, because the recursive call removes entries and
                // changing a dictionary during enumeration throws.
                foreach(string propertyCur in new List<string>(errors.Keys))
                {
                    ClearError(propertyCur);
                }
            }
        }
        /// <summary>
        /// 错误
        /// </summary>
        /// <param name="propertyName">属性名</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void OnError(string propertyName)
        {
            // Disabling validation mutes notifications but leaves the dictionary updates in place.
            if(IsValidateEnabled)
            {
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// 获取错误属性
        /// </summary>
        /// <returns>属性名集</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetErrorProperties()
        {
            // Returns a snapshot copy of the keys. This includes properties whose stored list is
            // empty.
            return new List<string>(errors.Keys);
        }
    }
}
