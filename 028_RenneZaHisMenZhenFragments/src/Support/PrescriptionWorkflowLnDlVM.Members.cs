namespace RenneZa.His.MenZhen.Fragments
{
    public partial class PrescriptionWorkflowLnDlVM
    {
        /// <summary>A drug picked in the search box: the input moves on to its way of use, the next field.</summary>
        private void ControlFocus(dynamic row)
        {
            RxUsedWayFocus = true;
        }
    }
}
