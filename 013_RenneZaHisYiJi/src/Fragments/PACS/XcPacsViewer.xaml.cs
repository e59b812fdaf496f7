/*
 * Shows the document for a PACS application id in the DocView of a modal, with buttons to print it
 * or close the modal. XcPacsViewerVM adds nothing to its base class.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.YiJi.ViewModel;

namespace RenneZa.His.YiJi.Fragments.PACS
{
    /// <summary>
    /// XcPacsViewer.xaml 的交互逻辑
    /// </summary>
    public partial class XcPacsViewer : FragmentModal
    {
        private long PacsApplyId;

        public XcPacsViewer(long pacsId)
        {
            InitializeComponent();
            PacsApplyId = pacsId;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // The id kept by the constructor is read only here, after the base load handling has
            // run.
            this.DocView.ShowDoc(PacsApplyId, 1);
        }

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void printBtn_Click(object sender, RoutedEventArgs e)
        {
            this.DocView.Print();
        }
    }
    public class XcPacsViewerVM : LisPacsRidViewerVMBase
    {

    }
}
