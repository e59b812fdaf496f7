/*
 * A tab header control that exposes a selection flag as a dependency property. A left-button
 * release on its border raises the bubbling OnSwitch routed event, and a click on its close button
 * raises OnClose. Each event is raised with the tab's DataContext passed as the argument's source,
 * and an ancestor can handle either event without wiring each tab one by one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RenneZa.Main.Controls;

/// <summary>
/// 片段容器标签
/// </summary>
[System.ComponentModel.DesignTimeVisible(false)]
public partial class FragmentTab : UserControl
{
    /// <summary>
    /// ctor.
    /// </summary>
    public FragmentTab()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// Defaults to false, and nothing in this code-behind sets it.
    /// </summary>
    public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(FragmentTab), new UIPropertyMetadata(false));

    public bool IsSelected
    {
        get { return (bool)this.GetValue(IsSelectedProperty); }
        set { this.SetValue(IsSelectedProperty, value); }
    }


    /// <summary>
    /// Bubble routing lets an ancestor such as the tab strip catch the close from any tab it
    /// contains.
    /// </summary>
    public static readonly RoutedEvent OnCloseEvent = EventManager.RegisterRoutedEvent("OnClose", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(FragmentTab));

    public event RoutedEventHandler OnClose
    {
        add { this.AddHandler(OnCloseEvent, value); }
        remove { this.RemoveHandler(OnCloseEvent, value); }
    }


    public static readonly RoutedEvent OnSwitchEvent = EventManager.RegisterRoutedEvent("OnSwitch", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(FragmentTab));
    public event RoutedEventHandler OnSwitch
    {

        add { this.AddHandler(OnSwitchEvent, value); }
        remove { this.RemoveHandler(OnSwitchEvent, value); }
    }

    private void ItemBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        // Any exception thrown while raising the event, including one from a listener, is
        // swallowed, so a failing handler leaves the click silently ignored.
        try
        {
            this.RaiseEvent(new RoutedEventArgs(OnSwitchEvent, this.DataContext));
        }
        catch
        {
        }
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Same swallow-all guard as the switch handler.
            this.RaiseEvent(new RoutedEventArgs(OnCloseEvent, this.DataContext));
        }
        catch { }
    }
}
