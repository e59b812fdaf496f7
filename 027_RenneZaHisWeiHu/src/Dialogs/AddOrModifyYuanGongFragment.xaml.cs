/*
 * Dialog for adding or editing a GyDictDoctorInfo record, including cutting a signature out of a
 * loaded image. The constructor decides between add and modify and hands the record and the
 * WinForms picture boxes to Model. Loading calls Model.InitData, and submitting awaits
 * Model.SaveDataAsync. A mouse drag on the signature picture box works in order: MouseDown records
 * the start point, MouseMove tracks the rectangle and repaints, Paint draws it dashed, and MouseUp
 * crops that region and stores the result in Model.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Models.Db;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace RenneZa.His.WeiHu.Dialogs
{
    /// <summary>
    /// AddOrModifyYuanGongFragment.xaml 的交互逻辑
    /// </summary>
    public partial class AddOrModifyYuanGongFragment : DialogFragmentModal
    {
        /// <summary>
        /// Hides the base callback with one typed to the doctor record; it is invoked only after a
        /// successful save.
        /// </summary>
        public new Action<GyDictDoctorInfo> SubmitedAction { get; set; }
        /// <summary>
        /// Hides the base module id; the constructor copies it into Model.ModuleId.
        /// </summary>
        public new static int MODULE_ID = 216001;
        /// <summary>
        /// Press coordinates kept for MouseUp, which computes the crop from them rather than from
        /// pressPoint.
        /// </summary>
        private int pressX = 0;
        private int pressY = 0;
        private int openW = 0;
        private int openH = 0;
        /// <summary>
        /// upPoint is the top-left corner of the drag rectangle that Paint draws; MouseMove
        /// recomputes it.
        /// </summary>
        private Point pressPoint;
        private Point movePoint;
        private Point upPoint;
        private ImageCut1 IC1;
        
        public AddOrModifyYuanGongFragment(GyDictDoctorInfo yuanGongSelItem = null)
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            // With no item passed the dialog is in add mode and gets a fresh empty record, so
            // DoctorInfo is never null.
            Model.IsAdd = null == yuanGongSelItem;
            if (Model.IsAdd)
            {
                yuanGongSelItem = new GyDictDoctorInfo();
            }
            this.Model.QMPictureBox = qmPicture;
            this.Model.QMDstSignPic = qmSignDstPic;
            this.Model.AvatarPic = avatarPicBox;
            this.Model.DoctorInfo = yuanGongSelItem;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitData();
        }

        protected async override void OnCommandSubmit(object obj)
        {
            // If the save reports failure, the dialog stays open and no callback runs.
            bool saved = await Model.SaveDataAsync();
            if (saved)
            {
                SubmitedAction?.Invoke(Model.DoctorInfo); ParentFragment?.FragmentClose(this);
            }
        }
        private void qmPicture_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.Cursor = System.Windows.Input.Cursors.Cross;
            this.pressPoint = new Point(e.X, e.Y);
            this.pressX = e.X;
            this.pressY = e.Y;
            // This flag gates both cropping and drawing, so a drag on an empty box does nothing.
            this.Model.headImageBool = this.qmPicture.Image != null;
        }

        private void qmPicture_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The Cross cursor serves as the drag-in-progress flag; MouseDown sets it and MouseUp
            // restores Arrow.
            if (this.Cursor == System.Windows.Input.Cursors.Cross)
            {
                this.movePoint = new Point(e.X, e.Y);
                // One branch per drag direction picks the top-left corner, e.g. press (50,40) and
                // move (20,60) gives upPoint (20,40). If either delta is zero, no branch matches
                // and upPoint keeps its previous value.
                if (this.movePoint.X - this.pressPoint.X > 0 && this.movePoint.Y - this.pressPoint.Y > 0)
                {
                    this.upPoint = new Point(this.pressPoint.X, this.pressPoint.Y);
                }
                if (this.movePoint.X - this.pressPoint.X < 0 && this.movePoint.Y - this.pressPoint.Y > 0)
                {
                    this.upPoint = new Point(this.movePoint.X, this.pressPoint.Y);
                }
                if (this.movePoint.X - this.pressPoint.X > 0 && this.movePoint.Y - this.pressPoint.Y < 0)
                {
                    this.upPoint = new Point(this.pressPoint.X, this.movePoint.Y);
                }
                if (this.movePoint.X - this.pressPoint.X < 0 && this.movePoint.Y - this.pressPoint.Y < 0)
                {
                    this.upPoint = new Point(this.movePoint.X, this.movePoint.Y);
                }
                this.qmPicture.Invalidate();
            }
        }
        private void qmPicture_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.Model.headImageBool)
            {
                this.openW = this.qmPicture.Image.Width;
                this.openH = this.qmPicture.Image.Height;
                int x = 0, y = 0, width = 0, height = 0;

                // Same direction cases as MouseMove, e.g. press (10,10) and release (60,30) give
                // x=10, y=10, width=50, height=20. A zero delta on either axis matches no branch,
                // leaving everything 0.
                if (e.X - pressX > 0 && e.Y - pressY > 0) {
                    x  = this.pressX;
                    y = this.pressY;
                    width = Math.Abs(e.X - pressX);
                    height = Math.Abs(e.Y - pressY);
                }
                if (e.X - pressX < 0 && e.Y - pressY > 0) {
                    x  = e.X;
                    y = this.pressY;
                    width = Math.Abs(e.X - pressX);
                    height = Math.Abs(e.Y - pressY);
                }
                if (e.X - pressX > 0 && e.Y - pressY < 0) {
                    x  = pressX;
                    y = e.Y;
                    width = Math.Abs(e.X - pressX);
                    height = Math.Abs(e.Y - pressY);
                }
                if (e.X - pressX < 0 && e.Y - pressY < 0) {
                    x  = e.X;
                    y = e.Y;
                    width = Math.Abs(e.X - pressX);
                    height = Math.Abs(e.Y - pressY);
                }
                // The crop is widened to the Model's minimum signature size, so a small drag, or
                // one with a zero delta starting at 0,0, still yields that size.
                if (width < this.Model.intSigImgW) {
                    width = this.Model.intSigImgW;
                }
                if (height < this.Model.intSigImgH) {
                    height = this.Model.intSigImgH;
                }
                //图片裁剪
                IC1 = new ImageCut1(x, y, width, height);
                // Assumes the box holds a Bitmap; the cut is taken from the image at the mouse
                // coordinates.
                Bitmap bp = IC1.KiCut1((Bitmap)this.qmPicture.Image);

                //原图片 裁剪之后
                if (bp != null) {
                    //把图片缩小 这里要从裁剪后的图片开始裁剪
                    ImageCut kiCut = new ImageCut(0, 0, 96, 28);
                    Bitmap result = kiCut.KiCut(bp);

                    // Model receives a WPF BitmapImage for binding and the raw Bitmap, and the
                    // destination box displays the same bitmap.
                    this.Model.QianMingPhotoSource = BitmapUtil.BitmapToBitmapImage(result);

                    this.Model.QianMingResultBitmap = result;
                    this.Model.QMDstSignPic.Image = result;
                }
            }
            // Runs even without an image, so every drag ends here.
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        private void qmPicture_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (this.Model.headImageBool)
            {
                Pen p = new Pen(Color.Black, 1);
                p.DashStyle = DashStyle.Dash;
                Bitmap dst2 = this.Model.mQMBitmap;

                // Size uses absolute deltas, so the rectangle is correct in any drag direction
                // when positioned at upPoint.
                Rectangle rect = new Rectangle(this.upPoint, new Size(Math.Abs(this.movePoint.X - this.pressPoint.X), Math.Abs(this.movePoint.Y - this.pressPoint.Y)));
                e.Graphics.DrawRectangle(p, rect);
            }
        }

        private void NumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // NumericUpDown.Value is a decimal; Convert.ToInt16 rounds it and throws if it falls
            // outside the Int16 range.
            Model.NumValue = Convert.ToInt16((sender as System.Windows.Forms.NumericUpDown).Value);
        }
    }
}
