/*
 * A tab strip whose items are FragmentEntity objects, each wrapping a Fragment. Tabs are closed
 * through four commands on the view model or through OnClose events from the tabs, and closing
 * only calls Close on the Fragment; this class never removes entries from ItemsSource itself.
 * Switching stores the entity in Model.Current and asks the fragment's parent, when it is a
 * FragmentSwitcher, to show it. Current is also the pivot that the close-left and close-right
 * commands split the list on.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;

namespace RenneZa.Main.Controls;

/// <summary>
/// 页面切换容器公共视图模型
/// </summary>
public class FragmentTabsViewModel : DictionaryModel
{
	/// <summary>
	/// 关闭事件
	/// </summary>
	public ICommand CommandClose
	{
		// All five properties keep their values in the DictionaryModel store through GetValue and
		// SetValue with no key passed here.
		get { return (ICommand)this.GetValue(); }
		set { this.SetValue(value); }
	}

    /// <summary>
    /// 关闭全部事件
    /// </summary>
    public ICommand CommandCloseAll
    {
        get { return (ICommand)this.GetValue(); }
        set { this.SetValue(value); }
    }
	/// <summary>
	/// 关闭左边事件
	/// </summary>
	public ICommand CommandCloseLeft
	{
		get { return (ICommand)this.GetValue(); }
		set { this.SetValue(value); }
	}

	/// <summary>
	/// 关闭右边事件
	/// </summary>
	public ICommand CommandCloseRight
	{
		get { return (ICommand)this.GetValue(); }
		set { this.SetValue(value); }
	}

	/// <summary>
	/// 当前选中项
	/// </summary>
	public FragmentEntity Current
	{
		// Set by OnCommandSwitch and compared with == by close-left and close-right. If it is null
		// or not found, close-left closes every item and close-right closes none.
		get { return (FragmentEntity)this.GetValue(); }
		set { this.SetValue(value); }
	}
}

/// <summary>
/// 页面切换容器
/// </summary>
public partial class FragmentTabs : ItemsControl
{
    /// <summary>
    /// ctor.
    /// </summary>
    public FragmentTabs()
    {

        this.InitializeComponent();

        // All four commands are built with the same 500 and null arguments to ActionCommand.
        this.Model.CommandClose = new ActionCommand(this.OnCommandClose, 500L, null);
        this.Model.CommandCloseAll = new ActionCommand(this.OnCommandCloseAll, 500L, null);
        this.Model.CommandCloseLeft = new ActionCommand(this.OnCommandCloseLeft, 500L, null);
        this.Model.CommandCloseRight = new ActionCommand(this.OnCommandCloseRight, 500L, null);
    }

    /// <summary>
    /// 关闭事件处理
    /// </summary>

    private void Item_OnClose(object sender, RoutedEventArgs e)
    {
        FrameworkElement frameworkElement = sender as FrameworkElement;
        // Only a sender whose DataContext is a FragmentEntity is acted on; any other raise is
        // ignored.
        if (frameworkElement != null && frameworkElement.DataContext is FragmentEntity)
        {
            this.OnCommandClose(frameworkElement.DataContext);
        }
    }

    /// <summary>
    /// 切换事件处理
    /// </summary>

    private void Item_OnSwitch(object sender, RoutedEventArgs e)
    {
        FrameworkElement frameworkElement = sender as FrameworkElement;
        if (frameworkElement != null && frameworkElement.DataContext is FragmentEntity)
        {
            this.OnCommandSwitch(frameworkElement.DataContext);
        }
    }

    /// <summary>
    /// 关闭当前事件处理
    /// </summary>
    public void OnCommandClose(object param)
    {
        FragmentEntity info = param as FragmentEntity;

        // A null or non-FragmentEntity parameter does nothing, and a null Fragment is skipped by
        // the ?. call.
        if (info != null)
        {
            // 执行关闭
            info.Fragment?.Close();
        }
    }
    /// <summary>
    /// 关闭全部事件处理
    /// </summary>
    public void OnCommandCloseAll(object param)
    {
        // 获取原始数据
        List<FragmentEntity> infos = new List<FragmentEntity>();

        // Copies ItemsSource first so the close loop does not enumerate it while fragments close.
        // A null ItemsSource throws here.
        foreach (FragmentEntity dat in this.ItemsSource)
        {
            infos.Add(dat);
        }

        foreach (FragmentEntity info in infos)
        {
            info.Fragment.Close();
        }

		// 监听还有栈栈推的 
        List<Fragment> pushFragments = Fragment.StackPushFragments;
        // The static StackPushFragments list is closed as well, each close guarded so one failure
        // does not stop the rest.
        if (pushFragments != null) 
        { 
            foreach(Fragment fragment in pushFragments) 
            { 
                try
                {
                   fragment.Close();
                }
                catch (Exception) { }
            }
            // Emptied after the loop rather than inside it, since removing from a List while
            // enumerating it throws.
            pushFragments.Clear();
        }
    }

    /// <summary>
    /// 关闭右边所有事件处理
    /// </summary>
    private void OnCommandCloseRight(object obj)
    {
        bool flg = false;

        // 获取原始数据
        List<FragmentEntity> infos = new List<FragmentEntity>();

        foreach (FragmentEntity dat in this.ItemsSource)
        {
            // flg turns true at Current, and only later items are gathered. Example: tabs A, B, C,
            // D with Current B collects C and D.
            if (dat == this.Model.Current) { flg = true; }
            else
            {
                if (flg) infos.Add(dat);
            }
        }

        foreach (FragmentEntity info in infos)
        {
            info.Fragment.Close();
        }
    }

    /// <summary>
    /// 关闭左边所有事件处理
    /// </summary>
    private void OnCommandCloseLeft(object obj)
    {
        // 获取原始数据
        List<FragmentEntity> infos = new List<FragmentEntity>();

        foreach (FragmentEntity dat in this.ItemsSource)
        {
            if (dat == this.Model.Current)
            {
                // Stops at Current, so only earlier items are gathered. Example: A, B, C with
                // Current C closes A and B.
                break;
            }
            infos.Add(dat);
        }

        foreach (FragmentEntity info in infos)
        {
            info.Fragment.Close();
        }
    }

    /// <summary>
    /// 切换当前事件处理
    /// </summary>
    public void OnCommandSwitch(object param)
    {
        FragmentEntity info = param as FragmentEntity;

        if (info != null)
        {
            this.Model.Current = info;

            // 发出切换
            FragmentSwitcher fragmentSwitcher = info.Fragment?.ParentFragment as FragmentSwitcher;
            // Current is updated before this check, so it changes even when the parent is not a
            // FragmentSwitcher.
            if (fragmentSwitcher != null)
            {
                fragmentSwitcher.FragmentSwitch(info);
            }
        }
    }
}
