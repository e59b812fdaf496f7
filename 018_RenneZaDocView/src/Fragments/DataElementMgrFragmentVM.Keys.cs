namespace RenneZa.DocView.Fragments
{
    public partial class DataElementMgrFragmentVM
    {
        // Keys under which the properties keep their values.
        private const string __DataElementItems = nameof(DataElementItems);
        private const string __DeleteCommand = nameof(DeleteCommand);
        private const string __ElementList = nameof(ElementList);
        private const string __IsDate = nameof(IsDate);
        private const string __IsDateTime = nameof(IsDateTime);
        private const string __IsNotSQL = nameof(IsNotSQL);
        private const string __IsSQL = nameof(IsSQL);
        private const string __IsTime = nameof(IsTime);
        private const string __Keywords = nameof(Keywords);
        private const string __Mode = nameof(Mode);
        private const string __MoveItemDownCommand = nameof(MoveItemDownCommand);
        private const string __MoveItemUpCommmand = nameof(MoveItemUpCommmand);
        private const string __RefreshCommand = nameof(RefreshCommand);
        private const string __RemoveItemCommmand = nameof(RemoveItemCommmand);
        private const string __SearchCommand = nameof(SearchCommand);
        private const string __SelectedDataElement = nameof(SelectedDataElement);
        private const string __SelectedDataElementItem = nameof(SelectedDataElementItem);
        private const string __SelectedElement = nameof(SelectedElement);
        private const string __StandardCodeList = nameof(StandardCodeList);
        private const string __TypePath = nameof(TypePath);
        private const string __UpdateCommmand = nameof(UpdateCommmand);
    }
}
