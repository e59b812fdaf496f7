/*
 * Builds the view model, links it back to this control, loads the XAML and gives the edit button
 * and the popup the view model as their DataContext.
 */
using RenneZa.Common.Controls;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RenneZa.Controls.Component
{

    /// <summary>
    /// MapObjectEditor.xaml 的交互逻辑
    /// </summary>
    public partial class MapObjectEditor : UserControl
    {
        public MapObjectEditor()
        {
            // Model must exist before InitializeComponent, because a Value set while the XAML
            // loads runs OnValueChanged, which reads Model.
            this.Model = new MapObjectEditorVM();

            this.Model.Editor = this;
            

            InitializeComponent();

            this.btnEdit.DataContext = this.Model;

            this.pop.DataContext = this.Model;
        }
    }
}
