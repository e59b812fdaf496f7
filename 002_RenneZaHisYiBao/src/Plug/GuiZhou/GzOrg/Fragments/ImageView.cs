/*
 * Holds one image item as a settable path string; the constructor sets nothing.
 */
using System.Windows;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    /// <summary>
    /// 医保图片项
    /// </summary>
    public class ImageView
    {
        public ImageView()
        {
        }

        public string ImagePath { get; set; }
    }
}
