/*
 * Code-behind for a dialog that designs a report query panel. While the view model's panel type is
 * Design, each movable control can be dragged on a canvas by three mouse handlers that share a
 * drag flag and the last pointer position; releasing the button runs ControlToXamlCommand. Panel
 * type changes go to the view model, which may refuse them, and then the combo box is set back.
 * ShowGridMaskLine draws cell borders for a grid, and list items can be dragged out with an
 * adorner.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using RenneZa.Common.Fragments;
using System.Runtime.CompilerServices;

namespace RenneZa.His.Common.Fragments.Report
{
    /// <summary>
    /// OnControlsListMouseMove places one over the dragged list item for as long as a drag lasts.
    /// </summary>
    public class DraggableAdorner : Adorner
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
public DraggableAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
        }
    }
    /// <summary>
    /// ReportQueryDesignFgm.xaml 的交互逻辑
    /// </summary>
    public partial class ReportQueryDesignFgm : DialogFragmentModal
    {

        private DraggableAdorner myAdornment;
        /// <summary>
        /// Cleared only while the handler sets the combo box back, so the nested SelectionChanged
        /// this raises is ignored.
        /// </summary>
        private bool handleSelection;
        private bool isDragDropInEffect;
        /// <summary>
        /// Pointer position relative to the window root at the last press or move.
        /// </summary>
        private Point pos;

        [MethodImpl(MethodImplOptions.NoInlining)]
public ReportQueryDesignFgm()
        {
            handleSelection = true;
            InitializeComponent();

            Model.Fragment = this;
            Model.QueryPanel = mainPanel;

            lvControls.MouseMove += OnControlsListMouseMove;
            cbType.SelectionChanged += OnPanelTypeSelectionChanged;
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
void OnPanelTypeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // RemovedItems is empty when a first selection appears, so only a change from one type
            // to another is handled; only the keys of the pairs are passed on.
            if (handleSelection && e.RemovedItems.Count > 0)
            {
                var Before = ((System.Collections.Generic.KeyValuePair<string, string>)e.RemovedItems[0]).Key;
                var After = ((System.Collections.Generic.KeyValuePair<string, string>)e.AddedItems[0]).Key;
                var newValue = Model.PanelTypeChanged(Before, After);
                Model.IsModifyPanelType = false;
                Model.PanelType = newValue;
                Model.IsModifyPanelType = true;
                // If the old type comes back, the change was refused. Resetting SelectedItem
                // re-enters this handler with handleSelection false, so that call only sets the
                // flag back to true.
                if (newValue.Equals(Before))
                {
                    handleSelection = false;
                    ((ComboBox)sender).SelectedItem = e.RemovedItems[0];
                }
            }
            handleSelection = true;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
void Element_MouseMove(object sender, MouseEventArgs e)
        {


            if (ReportEditor.Design.Equals(Model.PanelType) && isDragDropInEffect)
            {
                FrameworkElement element = sender as FrameworkElement;


                // Moves by the pointer's change since the last event. Example: pos.X 100, pointer
                // at 112 and Canvas.Left 40 give a Left of 52, and the next move is measured from
                // 112.
                double x = e.GetPosition(null).X - pos.X + (double)element.GetValue(Canvas.LeftProperty);
                double y = e.GetPosition(null).Y - pos.Y + (double)element.GetValue(Canvas.TopProperty);

                element.SetValue(Canvas.LeftProperty, x);
                element.SetValue(Canvas.TopProperty, y);

                pos = e.GetPosition(null);

                Model.CurControl = element;
            }



        }

        [MethodImpl(MethodImplOptions.NoInlining)]
void Element_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;

            if (ReportEditor.Design.Equals(Model.PanelType))
            {
                isDragDropInEffect = true;
                pos = e.GetPosition(null);
                // Capture keeps move and up events coming to this control even if the pointer
                // leaves it mid-drag.
                element.CaptureMouse();

                element.Cursor = Cursors.Hand;
            }


            // The clicked control becomes the current one in any panel mode.
            Model.CurControl = element;


        }

        [MethodImpl(MethodImplOptions.NoInlining)]
void Element_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ReportEditor.Design.Equals(Model.PanelType) && isDragDropInEffect)
            {
                FrameworkElement element = sender as FrameworkElement;

                isDragDropInEffect = false;
                element.ReleaseMouseCapture();

                Model.ControlToXamlCommand?.Execute(null);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
public void AllowChildMovable(Panel panel)
        {


            // Only direct children are made movable; nested controls are not visited.
            foreach (UIElement uiele in panel.Children)
            {
                AllowControlMovable(uiele);
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
public void AllowControlMovable(UIElement uiEle)
        {

            // These controls mark mouse button events as handled themselves, so handledEventsToo
            // is true to still receive them; other elements use the plain events.
            if (uiEle is Button || uiEle is TextBox || uiEle is CheckBox || uiEle is RadioButton || uiEle is ComboBox)
            {
                uiEle.AddHandler(Button.MouseLeftButtonDownEvent, new MouseButtonEventHandler(Element_MouseLeftButtonDown), true);
                uiEle.AddHandler(Button.MouseMoveEvent, new MouseEventHandler(Element_MouseMove), true);
                uiEle.AddHandler(Button.MouseLeftButtonUpEvent, new MouseButtonEventHandler(Element_MouseLeftButtonUp), true);
            }
            else
            {
                uiEle.MouseMove += Element_MouseMove;
                uiEle.MouseLeftButtonDown += Element_MouseLeftButtonDown;
                uiEle.MouseLeftButtonUp += Element_MouseLeftButtonUp;
            }



        }



        [MethodImpl(MethodImplOptions.NoInlining)]
public void ShowGridMaskLine(Grid grid, bool showLine)
        {
            // Set before the null check, so a null grid clears the model's reference and empties
            // the border.
            Model.GridMaskLinePanel = grid;

            if (grid == null)
            {
                gridBorderLine.Child = null;
                return;
            }

            foreach (var child in grid.Children)
            {
                ((UIElement)child).Visibility = Visibility.Hidden;
            }
            int rowCount = grid.RowDefinitions.Count;
            int colCount = grid.ColumnDefinitions.Count;

            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < colCount; j++)
                {
                    // Every cell draws its left and top edges, only the last column adds a right
                    // edge and only the last row a bottom edge, so no edge is drawn twice. Example
                    // for a 2 by 2 grid: (0,0) gets 1,1,0,0, (0,1) 1,1,1,0, (1,0) 1,1,0,1 and
                    // (1,1) 1,1,1,1.
                    var thick = new Thickness(1, 1, 0, 0);
                    if (!showLine)
                    {
                        thick = new Thickness(0);
                    }
                    else
                    {
                        if (j == colCount - 1 && i == rowCount - 1)
                        {
                            thick = new Thickness(1, 1, 1, 1);

                        }
                        else if (i == rowCount - 1)
                        {
                            thick = new Thickness(1, 1, 0, 1);

                        }
                        else if (j == colCount - 1)
                        {
                            thick = new Thickness(1, 1, 1, 0);

                        }

                    }


                    var border = new Border
                    {
                        BorderBrush = new SolidColorBrush(Colors.SlateGray),
                        BorderThickness = thick,
                        Tag = "GridMaskLine",
                        Background = Brushes.White
                    };

                    Grid.SetRow(border, i);
                    Grid.SetColumn(border, j);

                    grid.Children.Add(border);

                }
            }

            gridBorderLine.Child = grid;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
private void OnControlsListMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && lvControls.SelectedItem != null)
            {
                // A drop target must request the format name myFormat to get the item back.
                DataObject dragData = new DataObject("myFormat", lvControls.SelectedItem);

                AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);

                myAdornment = new DraggableAdorner(lvControls.SelectedItem as UIElement);
                layer.Add(myAdornment);

                // DoDragDrop blocks until the drag ends, so the adorner is removed only after the
                // drop or cancel.
                DragDrop.DoDragDrop(this, dragData, DragDropEffects.Copy);

                layer.Remove(myAdornment);


            }
        }
    }
}
