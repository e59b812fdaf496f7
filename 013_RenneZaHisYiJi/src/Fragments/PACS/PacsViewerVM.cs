/*
 * View model for the PACS viewer modal: the host calls Init with a check record, and
 * ShowPictureCommand then picks what to launch from that record's image count and note type.
 * Properties go through the base class's GetValue/SetValue, and DataTypeMap pairs note-type codes
 * with display labels.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.His.YiJi.ViewModel;

namespace RenneZa.His.YiJi.Fragments.PACS
{
    public class PacsViewerVM : LisPacsRidViewerVMBase
    {
        public List<object> CheckResultList
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> DataTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand ShowPictureCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        #region 构造函数
        public PacsViewerVM()
        {
            // Key "14" is the same note-type code the command branches on to prompt for reader
            // installation.
            DataTypeMap = new Dictionary<object, object>
            {
                { "0", "图文报告" },
                { "14", "图像列表" }
            };

            ShowPictureCommand = new ActionCommand(OnShowPictureCommand, 500);
        }
        #endregion 构造函数

        #region Init
        public void Init(object checkInfo)
        {
            // OnShowPictureCommand reads this inherited CheckInfo; until Init is called it stays
            // unset and the command returns at once.
            CheckInfo = checkInfo;
        }
        #endregion Init

        #region ShowPictureCommand
        private void OnShowPictureCommand(object obj)
        {
            if (CheckInfo == null)
            {
                return;
            }

            // ImgCount is a string, so a null or non-numeric value makes int.Parse throw before
            // the warning check.
            int i = int.Parse(CheckInfo.ImgCount);
            // Fewer than one image counts as nothing to view: "0" warns, "1" continues.
            if (i < 1)
            {
                ShowErrorMsg("暂无可查看的影像！", IconType.Warning);
                return;
            }
            // Branches are tested in order: "14", then "ImageList", otherwise the default launch;
            // a null NoteType throws at Equals.
            if (CheckInfo.NoteType.Equals("14"))
            {
                MessageBox.Show("请安装PACS影像阅读器PacsViewer！" + i);
                Process.Start(@"http://www.hospital.example", @"SMP_Setup_140013.exe");
                return;
            }
            if (CheckInfo.NoteType.Equals("ImageList"))
            {
                MessageBox.Show("影像列表！功能发版集成了Chrome浏览器控件，进程将停止~~~" + i);
                string guid = Guid.NewGuid().ToString();
                // The batch file name and the image name passed to taskkill share one fresh GUID,
                // so each click writes a new file in TEMP.
                string tmpFileBat = Environment.GetEnvironmentVariable("TEMP") + @"\" + guid + ".bat";
                string bat = @"taskkill /f /im p" + guid + ".exe";
                System.IO.File.WriteAllText(tmpFileBat, bat);//生成临时BAT文件  
                //启动进程  
                using (System.Diagnostics.Process batProcess = new System.Diagnostics.Process())
                {
                    batProcess.StartInfo = new System.Diagnostics.ProcessStartInfo() { FileName = tmpFileBat, Arguments = "" };
                    batProcess.Start();
                }
                return;
            }
            // Reached for any other note type with at least one image.
            Process.Start(@"PacsViewer.exe", @"-open");
        }
        #endregion ShowPictureCommand
    }
}
