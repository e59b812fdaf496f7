/*
 * Packs the view model's current property values into a new ExpandoObject under flat key names and
 * returns it as dynamic, one key per assigned field.
 */
using System.Windows;
using System.Dynamic;
using RenneZa.His.Models;
using System.Runtime.CompilerServices;
namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    /// <summary>  
    ///EditVelsaToYWSHBeiAn  
    /// </summary>
    public partial class EditHuaXinYWSHBeiAnFgmVM : RenneZa.Common.Fragments.ModalViewModel
    {
		/// <summary>
		/// NoInlining keeps this method as its own call frame rather than letting the JIT merge it
		/// into callers.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining )]
		public dynamic GetData()
		{  
			// Each assignment below adds a member at runtime, so reading a key that was never
			// assigned fails through the dynamic binder.
			dynamic inputModel = new ExpandoObject();        
			// Key names don't follow property names, so match on the key, not the property.
			inputModel.PSNO = DCLA_SOUC;            
			inputModel.INSUTYPE = INSUTYPE;            
			inputModel.NO = PersonNo;                     
			inputModel.INSURESID = PSN_INSU_RLTS_ID;                        
			inputModel.RYLB = PSN_CERT_TYPE;                            
			inputModel.IDNO = CERTNO;                            
			inputModel.NAME = PSN_NAME;            
			inputModel.RYXB = GEND;            
			inputModel.NATION = NATY;            
			inputModel.BIRTH = BRDY;            
			inputModel.TEL = Telephone;            
			inputModel.ADDR = ADDR;            
			inputModel.ADMDVS = INSU_ADMDVS;            
			inputModel.BILLOPERCODE = EmployeeNumber;                           
			inputModel.BILLOPERNAME = EMP_NAME;                           
			inputModel.TRMTAREAADMDVS = MDTRTAREA_ADMDVS;                        
			inputModel.MDINSCODE = FIXMEDINS_CODE;                            
			inputModel.MDINSNAME = FIXMEDINS_NAME;            
			inputModel.NWBRECLA = HOSP_LV;            
			// Values are stored as they are, with no formatting or conversion.
			inputModel.ADMTIME = ADM_TIME;
			inputModel.TRUMTIME = TRUM_TIME;            
			inputModel.TRUMSITE = TRUM_SITE;            
			inputModel.TRUMREA = TRUM_REA;            
			inputModel.PSNBEARPAYFLAG = CHK_PAY_FLAG;            
			inputModel.BACKER = AGNTER_NAME;            
			inputModel.BACKERRYLB = AGNTER_CERT_TYPE;            
			inputModel.BACKERIDNO = AGNTER_CERTNO;            
			inputModel.BACKERTEL = AGNTER_TEL;            
			inputModel.BACKERADDR = AGNTER_ADDR;            
			inputModel.BACKERRELATION = AGNTER_RLTS;            
			inputModel.BEGNTIME = BEGNDATE;            
			inputModel.ENDTIME = ENDDATE;            
			inputModel.REMARK = MEMO;            
        
			// Each call builds a new object, so reassigning a property afterwards doesn't change
			// one already returned.
			return inputModel;		
		}
	}
}
