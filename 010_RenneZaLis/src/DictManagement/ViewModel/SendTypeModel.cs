/*
 * View model for a dictionary screen of specimen (examine) types, exposing the list, the selected
 * row and ICommand properties for binding. InitDatas decides super-admin status, loads the list
 * through SendTypeInit and wires the commands. Save, delete, enable and disable act on
 * ExamTypeItem through service posts, then update the local item and list to match. Each of these
 * handlers catches its own exceptions and reports them through Messager as a warning, and each
 * hides Loading in finally.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Lis.Models;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;
using RenneZa.His.Common;

namespace RenneZa.Lis.DictManagement.ViewModel
{
    /// <summary>
    /// Every property reads and writes a value stored under its own name through the base class's
    /// GetValue/SetValue, and getters cast that stored value to the property type.
    /// </summary>
    class SendTypeModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Set once in InitDatas by comparing the current hospital code with a fixed literal; it
        /// picks which list SendTypeInit loads and which commands exist.
        /// </summary>
        public Boolean IsSuperAdmin
        {
            get { return GetBool("IsSuperAdmin"); }
            set { SetValue(value, "IsSuperAdmin"); }
        }
        /// <summary>
        /// The bound list, replaced wholesale by SendTypeInit and edited in place by save and
        /// delete.
        /// </summary>
        public ObservableCollection<ExamineType> RootExamineTypes
        {
            get { return (ObservableCollection<ExamineType>)GetValue("RootExamineTypes"); }
            set { SetValue(value, "RootExamineTypes"); }
        }

        /// <summary>
        /// Loaded only for non-super-admin users; it is the full list used to fill Id, IsUse and
        /// codes into the root items.
        /// </summary>
        public List<ExamineType> HosExamineTypes
        {
            get { return (List<ExamineType>)GetValue("HosExamineTypes"); }
            set { SetValue(value, "HosExamineTypes"); }
        }

		 /// <summary>
		 /// The row every command acts on; handlers other than AddExamineType go through
		 /// CheckEmptyRow or Validate on it, so it must be set first.
		 /// </summary>
		 public ExamineType ExamTypeItem
        {
            get { return (ExamineType)GetValue("ExamTypeItem"); }
            set { SetValue(value, "ExamTypeItem"); }
        }

        public ICommand CommandSuperAdd
        {
            get { return (ICommand)GetValue("CommandSuperAdd"); }
            set { SetValue(value, "CommandSuperAdd"); }
        } 

        public ICommand CommandReload
        {
            get { return (ICommand)GetValue("CommandReload"); }
            set { SetValue(value, "CommandReload"); }
        }    

        public ICommand CommandSave
        {
            get { return (ICommand)GetValue("CommandSave"); }
            set { SetValue(value, "CommandSave"); }
        }
        public ICommand CommandDelete
        {
            get { return (ICommand)GetValue("CommandDelete"); }
            set { SetValue(value, "CommandDelete"); }
        }
        public ICommand CommandEnable
        {
            get { return (ICommand)GetValue("CommandEnable"); }
            set { SetValue(value, "CommandEnable"); }
        }  
        public ICommand CommandDisable
        {
            get { return (ICommand)GetValue("CommandDisable"); }
            set { SetValue(value, "CommandDisable"); }
        } 
        public ICommand CommandNameChanged
        {
            get { return (ICommand)GetValue("CommandNameChanged"); }
            set { SetValue(value, "CommandNameChanged"); }
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddExamineType(object obj)
        {
            // Only a super admin can start a new blank item; its empty Id makes ExamTypeSave take
            // the add path.
            if (IsSuperAdmin)
            {
                ExamTypeItem = new ExamineType();
                ExamTypeItem.Validate();
                ExamTypeItem.ClearError();
            }
        }

        private void NameChanged(object obj)
        {
            // Runs on a worker task, so the codes are written off the calling thread.
            Task.Run(()=> {
                 // Codes are regenerated only for items that have no Id yet; saved items keep
                 // their stored codes.
                 if(ExamTypeItem != null && string.IsNullOrEmpty(ExamTypeItem.Id))
                 {
                        if(string.IsNullOrEmpty(ExamTypeItem.TypeName))
                        {
                            ExamTypeItem.PyCode ="";
                            ExamTypeItem.WbCode ="";
                        }else
                        {
                            ExamTypeItem.PyCode = PyWbCode.getPyCode(ExamTypeItem.TypeName);
                            ExamTypeItem.WbCode = PyWbCode.getWbCode(ExamTypeItem.TypeName );
                        }                  
                 }
            });
        }

		
        private async void ExamTypeSave(object obj)
        {
            try
            {
                // A failed Validate returns with a warning before any request is sent.
                if(!ExamTypeItem.Validate())
                {
                    Messager?.Warning(ExamTypeItem.ErrorMessage);
                    return;
                }
                
                // An empty Id means a new record: it is posted with IsUse set, takes the returned
                // Id, is marked enabled and appended to the list.
                if (string.IsNullOrEmpty(ExamTypeItem.Id))
                {
                    var id =  await Renneza.Service.Client.ServiceRequestV2.Post(LisConstant.EXAMINE_TYPE_ADD).AddDataValues(ExamTypeItem).Add("IsUse", true ,false).RequestOne<String>("Id");
                    ExamTypeItem.Id = id;
                    ExamTypeItem.IsUse = 1;
                    RootExamineTypes.Add(ExamTypeItem);
                    Messager?.Success("添加成功");
                    return;
                }
                
                // Editing an existing record needs user confirmation, and a disabled record cannot
                // be updated; the thrown exception ends up as a warning in the catch.
                if(! WdWinUtils.WinConfirm("确定修改当前记录吗？"))
                    return;
                if(string.IsNullOrEmpty(ExamTypeItem.Id) || ExamTypeItem.IsUse==0)
                    throw new Exception("修改标本类型失败，请先保存，再启用"); 
                    
                 await Renneza.Service.Client.ServiceRequestV2.Post(LisConstant.EXAMINE_TYPE_UPDATE).AddDataValues(ExamTypeItem, true, false).RequestAsync();
                 Messager?.Success("修改成功");
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        private async void DeleteExamineType(object obj)
        {
            try
            {
                // Throws when nothing is selected, which the catch turns into a warning.
                CheckEmptyRow();
                // Rows with an empty Id (unsaved or not yet enabled for this hospital) have no
                // server record to delete.
                if(string.IsNullOrEmpty(ExamTypeItem.Id))
                {
                    throw new Exception("删除标本类型失败，您选择的标本类型尚未保存，或尚未启用"); 
                }
                await Renneza.Service.Client.ServiceRequestV2.Post(LisConstant.EXAMINE_TYPE_DEL).Arg("id", ExamTypeItem.Id).RequestAsync();
                // After removal the same index selects the next row. Example: 3 rows, delete index
                // 2, Count becomes 2, index equals Count, so it steps back to 1. If the item was
                // not in the list, the first row is selected.
                var index = RootExamineTypes.IndexOf(ExamTypeItem);
                if (index >= 0)
                {
                    RootExamineTypes.RemoveAt(index);
                }
                else
                {
                    index = 0;
                }

                if (RootExamineTypes.Count > 0)
                {
                    //定位的时候需要注意
					if(index == RootExamineTypes.Count && index >0) index--;
					ExamTypeItem = RootExamineTypes[index];
                }

                Messager?.Success("删除成功");

            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private async void EnableExamineType(object obj)
        {
            try
            {
                CheckEmptyRow();
                var id = ExamTypeItem.Id;
                
                // Enabling an already enabled row is refused.
                if(ExamTypeItem.IsUse == 1 )
                {
                     throw new Exception("启用标本类型失败，当前标本类型已启用"); 
                }

                // An empty Id means the type has no record yet (see SendTypeInit), so enabling
                // creates it with IsUse set and stores the new Id; otherwise only the use flag is
                // posted.
                if(string.IsNullOrEmpty(ExamTypeItem.Id))
                {
                    ExamTypeItem.Id = null; 
                    var TypeId = await  Renneza.Service.Client.ServiceRequestV2.Post(LisConstant.EXAMINE_TYPE_ADD).AddDataValues(ExamTypeItem).Add("IsUse", true ,false).RequestOne<String>("Id");
                    ExamTypeItem.Id = TypeId;
                }
                else
                {
                     await Renneza.Service.Client.ServiceRequestV2.Post(LisConstant.EXAMINE_TYPE_IS_USE).Add("Id", ExamTypeItem.Id).Add("IsUse", true).RequestAsync();
                 }

                 // The local flag is set only after the request finished without throwing.
                 ExamTypeItem.IsUse = 1;
                 Messager?.Success("启用成功");
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        private async void DisableExamineType(object obj)
        {
            try
            {
                CheckEmptyRow();
                var id = ExamTypeItem.Id;
                 
                // Disabling an already disabled row is refused; otherwise the use flag is posted
                // as false and then mirrored locally.
                if(ExamTypeItem.IsUse == 0 )
                {
                     throw new Exception("禁用标本类型失败，当前标本类型已禁用"); 
                }
                 await Renneza.Service.Client.ServiceRequestV2.Post(LisConstant.EXAMINE_TYPE_IS_USE).Add("Id", ExamTypeItem.Id).Add("IsUse", false).RequestAsync();
                 
                 ExamTypeItem.IsUse = 0;
                 Messager?.Success("禁用成功");
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private void CheckEmptyRow()
        {
            if (ExamTypeItem == null)                 
                {
                    throw new Exception("尚未选择任何记录行"); 
                }
        }

        internal void InitDatas()
        {
            // Must be set before SendTypeInit, which reads it to choose the list to load.
            IsSuperAdmin = His.Common.His.his.HospitalCode.Equals("9999");
            // SendTypeInit is async void, so this call returns at its first await and the commands
            // below are assigned while loading is still running.
            SendTypeInit(null);
            CommandReload = new ActionCommand(SendTypeInit, 500);
            CommandSave = new ActionCommand(ExamTypeSave, 500);
            CommandDelete = new ActionCommand(DeleteExamineType, 500);
            CommandEnable = new ActionCommand(EnableExamineType, 500);
            CommandDisable = new ActionCommand(DisableExamineType, 500);
            // Name-change code generation and blank-item creation are wired only for a super
            // admin; for other users these command properties are never assigned here.
            if(IsSuperAdmin)
            {           
                CommandNameChanged = new ActionCommand(NameChanged, 0);
                CommandSuperAdd = new ActionCommand(AddExamineType, 0);
            }
                
        
        }

        private async void SendTypeInit(object obj)
        {
            try
            {
                Loading?.Show();
                // A super admin sees all types; other users get the in-use set, which is then
                // merged with the full hospital list below.
                var items = await LisApiUtils.SendTypdDatas(IsSuperAdmin ? StateType.All : StateType.Use);
                if(! IsSuperAdmin )
                {
                   HosExamineTypes = await LisApiUtils.SendTypdDatas(StateType.All,false);
                   foreach (var item in items)
                   {                        
                        // Match by TypeId: a match copies Id, IsUse and codes; no match gets an
                        // empty Id and IsUse 0, so the row counts as unsaved and EnableExamineType
                        // will create it.
                        var hospitem = HosExamineTypes.FirstOrDefault(d => string.Equals(d.TypeId , item.TypeId ));
                        if(hospitem != null)
                        {
                            item.Id = hospitem.Id;
                            item.IsUse = hospitem.IsUse;
                            item.PyCode = hospitem.PyCode;
                            item.WbCode = hospitem.WbCode;
                        }else
                        {
                            item.Id = "";
                            item.IsUse = 0;
                        }
                   }
                }
                
                // A new collection replaces the old one, and the first item becomes the selection
                // when any exist.
                RootExamineTypes = new ObservableCollection<ExamineType>(items);
                if ((items?.Count ?? 0) > 0)
                {
                    ExamTypeItem = items[0];
                };
            }
            catch (Exception e)
            {
                Messager.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
