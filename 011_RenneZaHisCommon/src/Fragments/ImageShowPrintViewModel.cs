/*
 * Backs the image-print dialog. Init decodes a base64 string into the WinForms picture box and
 * stores the printer name. The print command writes the shown image to a file under the
 * application folder and sends that file to the printer. Init needs mPictureBox assigned first.
 * Both paths report errors with an alert instead of throwing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;

namespace RenneZa.His.Common.Fragments
{
    public class ImageShowPrintViewModel : ModalViewModel
    {
        string printerName;

        public System.Windows.Forms.PictureBox mPictureBox;

        public ImageShowPrintViewModel()
        {
            // 打印
            PrintCommand = new ActionCommand(OnPrintCommand, 500);
        }

        public System.Windows.Input.ICommand PrintCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Alerts and stops when no image is shown, for example when decoding in Init failed.
        /// </summary>
        private void OnPrintCommand(object obj)
        {

            if (mPictureBox.Image == null)
            {
                WdWinUtils.Alert("图片为空", "提示");
                return;
            }
    
            try
            {
                string strPath = AppDomain.CurrentDomain.BaseDirectory + @"PringImage";
                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }
                // One fixed file name is reused, so each print deletes and replaces the previous
                // copy.
                string FilePath = strPath +@"\temp.jpg";
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }
                mPictureBox.Image.Save(FilePath);

                PrintServiceUtil.Install(this.printerName).StartPrint(System.Drawing.Image.FromFile(FilePath), "0");
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
        }

        public void Init(string base64Img, string printerName)
        {

            try
            {
                this.printerName = printerName;

               byte[] arr = Convert.FromBase64String(base64Img);
               using (MemoryStream ms = new MemoryStream())
               {
                   ms.Write(arr, 0, arr.Length);
                   ms.Position = 0;

                   using (System.Drawing.Image img = System.Drawing.Image.FromStream(ms))
                   {
                       // Copying into a new Bitmap detaches the image from the stream, which GDI+
                       // needs kept open for an image loaded from it and which is disposed here.
                       mPictureBox.Image = new Bitmap(img);
                   }
               }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
        }
    }
}
