/*
 * Holds one base user record for a modal dialog. Every property keeps its value in the keyed store
 * of the ModalViewModel base class, using the property's own name as the key. SetData fills the
 * eight record fields from a dynamically typed source object and turns the two time strings into
 * nullable DateTime values. GetData copies the same eight fields back out into a new
 * ExpandoObject. The VMDict object is created once, in the constructor, and is kept apart from the
 * record fields, so neither SetData nor GetData touches it.
 */
using System;
using System.Dynamic;

using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;

using System.Windows;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    public class EditBaseUserFgmVM : ModalViewModel
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EditBaseUserFgmVM()
        {
            // Each instance gets its own dictionary object; it goes through the setter, so it
            // lands under the same key the getter reads.
            VMDict = new EditBaseUserFgmVMDict();
        }

        /// <summary>
        /// 基础信息
        /// </summary>
        public EditBaseUserFgmVMDict VMDict
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The getter and the setter must use the same key string; renaming one alone would
                // split the value into two entries.
                return (EditBaseUserFgmVMDict)this.GetValue("VMDict");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "VMDict");
            }
        }

        public string HOSPITAL_CODE
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString("HOSPITAL_CODE");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "HOSPITAL_CODE");
            }
        }

        public string ID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString("ID");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "ID");
            }
        }

        public string ORG_CODE
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString("ORG_CODE");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "ORG_CODE");
            }
        }

        public string DEPT_CODE
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString("DEPT_CODE");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "DEPT_CODE");
            }
        }

        public string LOGIN_NAME
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString("LOGIN_NAME");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "LOGIN_NAME");
            }
        }

        public string USER_TYPE_CODE
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString("USER_TYPE_CODE");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "USER_TYPE_CODE");
            }
        }


        public DateTime? CREATE_TIME
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The cast needs the stored value to be a DateTime, a DateTime? or null; any other
                // stored type throws InvalidCastException.
                return (DateTime?)this.GetValue("CREATE_TIME");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "CREATE_TIME");
            }
        }

        public DateTime? UPLOAD_TIME
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (DateTime?)this.GetValue("UPLOAD_TIME");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "UPLOAD_TIME");
            }
        }







        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetData(dynamic data)
        {
            // Each member is read through dynamic binding, so a source object that lacks one of
            // these members makes the runtime binder throw.
            this.HOSPITAL_CODE = data.HOSPITAL_CODE;
            this.ID = data.ID;
            this.ORG_CODE = data.ORG_CODE;
            this.DEPT_CODE = data.DEPT_CODE;
            this.LOGIN_NAME = data.LOGIN_NAME;
            this.USER_TYPE_CODE = data.USER_TYPE_CODE;
            // A null or empty string becomes null; any other text goes to DateTime.Parse, which
            // uses the current culture and throws FormatException if the text cannot be parsed.
            this.CREATE_TIME = string.IsNullOrEmpty(data.CREATE_TIME) ? null : DateTime.Parse(data.CREATE_TIME);
            this.UPLOAD_TIME = string.IsNullOrEmpty(data.UPLOAD_TIME) ? null : DateTime.Parse(data.UPLOAD_TIME);

        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public dynamic GetData()
        {
            dynamic expo = new ExpandoObject();
            expo.HOSPITAL_CODE = this.HOSPITAL_CODE;
            expo.ID = this.ID;
            expo.ORG_CODE = this.ORG_CODE;
            expo.DEPT_CODE = this.DEPT_CODE;
            expo.LOGIN_NAME = this.LOGIN_NAME;
            expo.USER_TYPE_CODE = this.USER_TYPE_CODE;
            // The times are returned as DateTime? values, not as strings, so GetData's output is
            // not the same shape as the input SetData expects.
            expo.CREATE_TIME = this.CREATE_TIME;
            expo.UPLOAD_TIME = this.UPLOAD_TIME;

            // The ExpandoObject is new on every call, so changing it does not change this view
            // model.
            return expo;
        }



    }
}
