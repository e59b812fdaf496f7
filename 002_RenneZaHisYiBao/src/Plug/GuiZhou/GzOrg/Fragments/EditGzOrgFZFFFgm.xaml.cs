/*
 * Holds a modal dialog and the view model behind a patient registration form. When the view model
 * is built, it loads lookup dictionaries for certificate type, gender and a flag from GzOrgDict,
 * plus a sorted illness list from the local HIS cache. InitView then copies data from the
 * ybPatient field into the bound properties and sets defaults, so ybPatient must be assigned
 * before InitView is called. Every property is kept in the base class value store through
 * GetValue/GetString and SetValue. CommandAddImage appends each chosen jpg file to ImagePaths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Config;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common.HisCache;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    /// <summary>
	/// EditGzOrgFZFFFgm.xaml 的交互逻辑
	/// </summary>
	public partial class EditGzOrgFZFFFgm  : DialogFragmentModal
    {
	
		public EditGzOrgFZFFFgm()
		{
            // Loads the XAML-defined layout; named elements from the markup exist only after this
            // call.
            InitializeComponent();
        }
    }
    /// <summary>
    /// Bindable state for the registration dialog; the lookup dictionaries and lists are filled in
    /// the constructor, and the patient-derived fields are filled by InitView.
    /// </summary>
    public class EditGzOrgCXZJRegisterFgmVM : ModalViewModel
    {
        /// <summary>
        /// Plain field, not a bound property: it is read only by InitView, which dereferences it
        /// without a null check.
        /// </summary>
        public YBPatient ybPatient;
        public EditGzOrgCXZJRegisterFgmVM()
        {
            

            // The dictionaries are loaded here, before InitView runs, because InitView reads
            // opspFlagDict to choose its default.
            psnCertTypeDict = GzOrgDict.DICT["psnCertType"];
            gendDict = GzOrgDict.DICT["gend"];
            opspFlagDict = GzOrgDict.DICT["opspFlag"];
           
            // Sorts shorter ICD10Code values first and breaks ties by shorter ICD10Name. For
            // example, "A01" comes before "A01.001". Concatenating with "" and the "" default make
            // a missing code or name count as length 0. If the cache returns null, IllnessDatas
            // stays null.
            IllnessDatas = HisLocalCacheUtil.FindIllnessDatas()?.OrderBy(c => (((dynamic)c).ICD10Code + "").Length).ThenBy(c => DynamicUtil.TryGetDynamicData((dynamic)c, "ICD10Name", "").ToString().Length).ToList();
            // Starts empty so that CommandAddImage can call Add without first checking for null.
            ImagePaths = new System.Collections.ObjectModel.ObservableCollection<ImageView>();

            
        }

        /// <summary>
        /// Like every property below, this has no backing field: values are read and written
        /// through the base class store with GetValue and SetValue.
        /// </summary>
        public Dictionary<string, string> psnCertTypeDict
        {
            get
            {
                return GetValue<Dictionary<string, string>>();
            }
            set
            {
                SetValue(value);
            }
        }
        public Dictionary<string, string> gendDict
        {
            get
            {
                return GetValue<Dictionary<string, string>>();
            }
            set
            {
                SetValue(value);
            }
        }

        public Dictionary<string, string> opspFlagDict
        {
            get
            {
                return GetValue<Dictionary<string, string>>();
            }
            set
            {
                SetValue(value);
            }
        }

        public List<object> IllnessDatas
        {
            get
            {
                return GetValue<List<object>>();
            }
            set
            {
                SetValue(value);
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<ImageView> ImagePaths
        {
            get
            {
                return GetValue<System.Collections.ObjectModel.ObservableCollection<ImageView>>();
            }
            set
            {
                SetValue(value);
            }
        }

        public String trtDclaDetlSn
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }

        public String psnNo
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }

        public String psnCertType
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }

        public String certno
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }

        public String psnName
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }

        public String gend
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }

        public String age
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }

        public String tel
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }

        public String address
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }

        public String familyName
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }

        public String familyContact
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }

        public String insuAdmdvs
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// Nullable so the date picker can be left empty; InitView fills only begndate and leaves
        /// enddate as it is.
        /// </summary>
        public DateTime? begndate
        {
            get
            {
                return GetValue<DateTime?>();
            }
            set
            {
                SetValue(value);
            }
        }

        public DateTime? enddate
        {
            get
            {
                return GetValue<DateTime?>();
            }
            set
            {
                SetValue(value);
            }
        }

        public String diagCode
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }

        public String opspFlag
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }

        public String memo
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }

		/// <summary>
		/// Call after ybPatient is set. It overwrites any values already entered in the identity
		/// and contact fields.
		/// </summary>
		public void InitView()
		{
			psnNo = ybPatient.Id;
			psnCertType = ybPatient.IDType;
			certno = ybPatient.IDNo;
			psnName = ybPatient.Name;

			gend = ybPatient.Sex;
			age = ybPatient.Age;
			// Phone and family fields are cleared to empty strings rather than taken from the
			// patient, which wipes anything left from an earlier use.
			tel = "";
			address = ybPatient.Address;
			familyName = "";
			familyContact = "";

			// Uses the current local time, including the time of day, not only the date.
			begndate = DateTime.Now;

           
            // Defaults to the first entry that the dictionary enumeration yields. First() throws
            // InvalidOperationException if opspFlagDict is empty.
            opspFlag = opspFlagDict.First().Key.ToString();
            
		}

        /// <summary>
        /// Each read of this getter builds a new ActionCommand, so the command keeps no state
        /// between uses.
        /// </summary>
        public ICommand CommandAddImage
        {
            get
            {
                return new ActionCommand((param) =>
                {
                    var openFileDialog = new Microsoft.Win32.OpenFileDialog();
                    // Only .jpg files are offered in the dialog.
                    openFileDialog.Filter = "jpg文件(*.jpg)|*.jpg";
                    // ShowDialog returns bool?, and comparing with true treats both cancel (false)
                    // and null as no selection.
                    if (openFileDialog.ShowDialog() == true)
                    {
                        var item = new ImageView();
                        item.ImagePath = openFileDialog.FileName;
                        // Nothing checks for duplicates, so picking the same file twice adds two
                        // items.
                        ImagePaths.Add(item);
                    }
                });
            }
        }
    }


}
