/*
 * Describes one list editor setup and, through Init, resolves it against a work-project file into
 * the field list and optional edit work driver the editor needs. Type, Name, Code, File,
 * ProjectId, InterfaceId and FieldDesigns are kept in the base class's keyed value store under
 * their own names and carry JSON property attributes. DataFields and the three EditWdm members are
 * plain fields that only Init fills. Callers set File, ProjectId and InterfaceId before calling
 * Init, and each call rebuilds all four resolved members.
 */
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Text;
using BribeFen.Model;
using BribeFen.TDataDriver;
using BribeFen.TDataWork;
using BribeFen.TDataWork.Model;
using BribeFen.Utils;

namespace BribeFen.TDataList
{
    public class ListEditorProject : TModelBase
    {
        /// <summary>
        /// Every new instance starts as a list-type project; deserialized data can overwrite it
        /// through the Type setter.
        /// </summary>
        public ListEditorProject()
        {
            this.Type = "list";
        }

        [JsonProperty]
        public String Type
        {
            get
            {
                return this.GetString("Type");
            }
            set
            {
                this.SetValue(value, "Type");
            }
        }

        [JsonProperty]
        public String Name
        {
            get
            {
                return this.GetString("Name");
            }
            set
            {
                this.SetValue(value, "Name");
            }
        }

        [JsonProperty]
        public String Code
        {
            get
            {
                return this.GetString("Code");
            }
            set
            {
                this.SetValue(value, "Code");
            }
        }

        [JsonProperty]
        public String File
        {
            get
            {
                return this.GetString("File");
            }
            set
            {
                this.SetValue(value, "File");
            }
        }

        [JsonProperty]
        public String ProjectId
        {
            get
            {
                return this.GetString("ProjectId");
            }
            set
            {
                this.SetValue(value, "ProjectId");
            }
        }

        [JsonProperty]
        public String InterfaceId
        {
            get
            {
                return this.GetString("InterfaceId");
            }
            set
            {
                this.SetValue(value, "InterfaceId");
            }
        }

        /// <summary>
        /// Optional per-field overrides; when null or empty, Init uses the save loader's fields
        /// unchanged.
        /// </summary>
        [JsonProperty]
        public List<ListFieldDesign> FieldDesigns
        {
            get
            {
                return (List<ListFieldDesign>)this.GetValue("FieldDesigns");
            }
            set
            {
                this.SetValue(value, "FieldDesigns");
            }
        }

        /// <summary>
        /// Fields the editor works with, set by Init from the save loader and possibly reshaped by
        /// FieldDesigns.
        /// </summary>
        private List<TDataField> _dataFields;

        public List<TDataField> DataFields
        {
            get
            {
                return this._dataFields;
            }
            set
            {
                this._dataFields = value;
            }
        }

        private String _editWdmWorkId;

        public String EditWdmWorkId
        {
            get
            {
                return this._editWdmWorkId;
            }
            set
            {
                this._editWdmWorkId = value;
            }
        }

        private String _editWdmNodeId;

        public String EditWdmNodeId
        {
            get
            {
                return this._editWdmNodeId;
            }
            set
            {
                this._editWdmNodeId = value;
            }
        }

        private WorkDriverManager _editWdm;

        public WorkDriverManager EditWdm
        {
            get
            {
                return this._editWdm;
            }
            set
            {
                this._editWdm = value;
            }
        }

        public void Init()
        {
            // Walks from the file to the project whose Code equals ProjectId, then to the
            // interface whose Code equals InterfaceId. The null-conditional turns a missing
            // project into null, so both kinds of miss reach the check below.
            BribeFen.TDataWork.TDataWorkInterface workInterface = TDataWorkProject.FromFile(this.File, null, null).Find(p => p.Code.Equals(this.ProjectId))?.Interfaces.Find(itf => itf.Code.Equals(this.InterfaceId));

            TListObjectMgrInterface mgrInterface;

            // Only the list-manager kind carries the field-work, loader and edit-driver settings
            // read next, so any other kind fails the same way as a missing interface.
            if (workInterface == null || (mgrInterface = workInterface as TListObjectMgrInterface) == null)
            {
                throw new Exception("列表配置工作接口未找到！");
            }

            // The fields come from a loader named by the interface: the work with Code
            // FieldsWorkId, then its loader with Code FieldsLoaderId.
            ITDataLoader saveLoader = mgrInterface.Works.Find(w => w.Code.Equals(mgrInterface.FieldsWorkId))?.Loaders.Find(l => l.Code.Equals(mgrInterface.FieldsLoaderId));

            if(saveLoader == null)
            {
                throw new Exception("未找到列表配置机构的保存加载器");
            }

            List<TDataField> saveFields = saveLoader.DataFields;

            if (this.FieldDesigns != null && this.FieldDesigns.Count > 0)
            {
                // FieldDesigns are applied on top of the loader's fields, and the result replaces
                // them.
                saveFields = ListFieldDesign.ParseFields(this.FieldDesigns, saveFields);
            }

            this.DataFields = saveFields;

            this.EditWdmWorkId = mgrInterface.EditWdmWorkId;
            this.EditWdmNodeId = mgrInterface.EditWdmNodeId;

            // A null or empty EditWdmFile means no edit driver; otherwise a new WorkDriverManager
            // is built from the file's text, replacing any from an earlier Init.
            if (!String.IsNullOrEmpty(mgrInterface.EditWdmFile))
            {
                this.EditWdm = new WorkDriverManager();

                String editWdmContents = ProjectUtil.ReadFile(mgrInterface.EditWdmFile, null, null);

                this.EditWdm.LoadWork(editWdmContents);
            }
            else
            {
                // Cleared so a repeated Init doesn't keep a driver from a previous interface.
                this.EditWdm = null;
            }
        }
    }
}
