/*
 * Hosts several fragments as a list of FragmentEntity items and shows one at a time as this
 * control's Content. If the template contains the root grid found in InitializeFunctionStack,
 * close and push defer to the base Fragment, and start calls and FragmentSwitch(FragmentEntity)
 * return false. Otherwise fragments are opened by type or by FragmentModel, an existing match is
 * reused, and new ones are inserted at the front of Fragments. Before switching away, the shown
 * fragment is asked through OnSwitching, and before closing through OnClosing, so it can veto.
 * FragmentReplace updates Content, the current entity, IsCurrent flags, Current and padding, and
 * raises CommandSwitched.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RenneZa.Common.Command;
using RenneZa.Common.Interfaces;

namespace RenneZa.Common.Fragments;

public class FragmentSwitcher : Fragment, IFragmentSwitcher
{
	/// <summary>
	/// The entity last shown through FragmentReplace or FragmentClose;
	/// FragmentSwitch(FragmentEntity) compares against it so it does not switch to what is already
	/// current.
	/// </summary>
	private FragmentEntity fragment;

	private readonly ObservableCollection<FragmentEntity> fragments;

	private ICommand commandMenuSelected;

	/// <summary>
	/// Guards OnClosing against re-entry, because the parent or a hosted fragment it notifies can
	/// call back into this OnClosing.
	/// </summary>
	private bool isClosing;

	public static readonly DependencyProperty IsEnableMessageProperty;

	public static readonly DependencyProperty IsEnableWaitMessageProperty;

	public static readonly DependencyProperty CommandSwitchedProperty;

	public ObservableCollection<FragmentEntity> Fragments
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return fragments;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	static FragmentSwitcher()
	{
		cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.aMFgsKlzH1glv();
		IsEnableMessageProperty = DependencyProperty.Register(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53494), typeof(bool), typeof(FragmentSwitcher), new PropertyMetadata(true));
		IsEnableWaitMessageProperty = DependencyProperty.Register(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53528), typeof(bool), typeof(FragmentSwitcher), new PropertyMetadata(true));
		CommandSwitchedProperty = DependencyProperty.Register(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53570), typeof(ICommand), typeof(FragmentSwitcher));
		// Makes WPF use the default style keyed by this type; its template supplies the named
		// parts that InitializeFunctionStack and OnApplyTemplate look up.
		FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(FragmentSwitcher), new FrameworkPropertyMetadata(typeof(FragmentSwitcher)));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public FragmentSwitcher()
	{
		cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.aMFgsKlzH1glv();
		fragments = new ObservableCollection<FragmentEntity>();
		CommandMenuSelected = new ActionCommand(OnCommandMenuSelected, 0L);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void InitializeFunctionStack()
	{
		mRootGrid = Template.FindName(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53604), this) as Grid;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void OnClosing(CancelEventArgs e)
	{
		if (isClosing)
		{
			return;
		}
		// Reset in finally, so an exception from any handler does not leave the guard set and
		// block later closes.
		isClosing = true;
		try
		{
			base.OnClosing(e);
			// The order is this fragment's own handlers, then the parent, then each hosted
			// fragment; the first to set Cancel stops the rest.
			if (!e.Cancel)
			{
				ParentFragment?.OnClosing(e);
				if (e.Cancel)
				{
					return;
				}
				foreach (FragmentEntity fragment in Fragments)
				{
					fragment.Fragment?.OnClosing(e);
					if (e.Cancel)
					{
						break;
					}
				}
			}
		}
		finally
		{
			isClosing = false;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void OnApplyTemplate()
	{
		base.OnApplyTemplate();
		// Loading is null when the template lacks that part, so FragmentReplace calls it with a
		// null check.
		Loading = Template.FindName(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53258), this) as ILoading;
	}

	public ICommand CommandMenuSelected
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return commandMenuSelected;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			commandMenuSelected = value;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected virtual void OnCommandMenuSelected(object obj)
	{
		// Menu items pass a FragmentModel as the command parameter; any other parameter is
		// ignored.
		FragmentModel fragmentModel = obj as FragmentModel;
		if (fragmentModel != null)
		{
			FragmentStart(fragmentModel);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override bool FragmentClose(Fragment fragment)
	{
		if (mRootGrid != null)
		{
			return base.FragmentClose(fragment);
		}
		// Linear search for the list index that holds this fragment; -1 means it is not in
		// Fragments.
		int num = -1;
		int num2 = 0;
		while (num2 < Fragments.Count)
		{
			if (Fragments[num2].Fragment == fragment)
			{
				num = num2;
				break;
			}
			num2++;
		}
		// A fragment that is neither listed nor shown is ignored, and the call returns true
		// without notifying it.
		if (num >= 0 || base.Content == fragment)
		{
			// The fragment can veto through OnClosing, and then nothing is removed; OnClosed runs
			// only when the close goes ahead.
			if (!FragmentCloseNotify(fragment))
			{
				return false;
			}
			if (num >= 0)
			{
				Fragments.RemoveAt(num);
			}
			if (base.Content == fragment)
			{
				// The front entry, which is the most recently inserted one, becomes visible.
				// Example: the list [C, B, A] is showing C; closing C leaves [B, A] and shows B.
				if (Fragments.Count > 0)
				{
					FragmentEntity obj = Fragments[0];
					obj.IsCurrent = true;
					this.fragment = obj;
					base.Content = obj.Fragment;
					Current = obj.Fragment;
					if (CommandSwitched?.CanExecute(obj) ?? false)
					{
						CommandSwitched.Execute(obj);
					}
				}
				else
				{
					// With no fragments left the switcher shows nothing, reports itself as Current
					// and passes null to CommandSwitched.
					base.Content = null;
					Current = this;
					if (CommandSwitched?.CanExecute(null) ?? false)
					{
						CommandSwitched.Execute(null);
					}
				}
			}
		}
		return true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool FragmentSwitch(FragmentEntity entity)
	{
		if (mRootGrid == null && fragment != entity)
		{
			return FragmentSwitch(entity.Fragment);
		}
		return false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool FragmentStart(Type fragmentType)
	{
		if (mRootGrid == null)
		{
			return FragmentStartWithType(fragmentType);
		}
		return false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool FragmentStart(FragmentModel model)
	{
		if (mRootGrid == null)
		{
			return FragmentStartWithModel(model);
		}
		return false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool FragmentSwitch(Fragment fragment)
	{
		foreach (FragmentEntity fragment2 in Fragments)
		{
			if (fragment == fragment2.Fragment)
			{
				// The shown fragment is asked, not the target. If it cancels, or if the target is
				// not in Fragments, the result is false and nothing changes.
				if (FragmentSwitchNotify())
				{
					FragmentReplace(fragment2);
					return true;
				}
				return false;
			}
		}
		return false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override bool FragmentPushTab(Fragment fragment, string title = null, string key = null)
	{
		if (mRootGrid != null)
		{
			return base.FragmentPushTab(fragment, title, key);
		}
		if (FragmentSwitchNotify())
		{
			// A null title keeps the fragment's own title; a null key becomes the current time as
			// text, so a model finds this entry only if its InitializedKey equals that text.
			fragment.Title = title ?? fragment.Title;
			FragmentInsertNew(new FragmentEntity(fragment, key ?? DateTime.Now.ToString(), true));
			return true;
		}
		return false;
	}

	protected override IFragmentSwitcher Switcher
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return this;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private bool FragmentSwitchNotify(Fragment fragment = null)
	{
		// With no argument, the fragment shown as Content is asked; if Content is not a Fragment,
		// there is no one to ask and the switch is allowed.
		fragment = fragment ?? ((base.Content is Fragment) ? (base.Content as Fragment) : null);
		if (fragment == null)
		{
			return true;
		}
		CancelEventArgs val = new CancelEventArgs();
		fragment.OnSwitching(val);
		if (val.Cancel)
		{
			return false;
		}
		// OnSwitched reaches the outgoing fragment before FragmentReplace sets the new content.
		fragment.OnSwitched(new EventArgs());
		return true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private bool FragmentCloseNotify(Fragment fragment = null)
	{
		fragment = fragment ?? ((base.Content is Fragment) ? (base.Content as Fragment) : null);
		if (fragment == null)
		{
			return true;
		}
		CancelEventArgs val = new CancelEventArgs();
		fragment.OnClosing(val);
		if (val.Cancel)
		{
			return false;
		}
		fragment.OnClosed(new EventArgs());
		return true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private bool FragmentStartWithModel(FragmentModel model)
	{
		// A model without a type cannot create anything, so the method returns false before any
		// lookup.
		if (model.FragmentType == null)
		{
			return false;
		}
		// Entries are matched by key, not by type. A model with a blank Key and Title gets the
		// type's full name, the same key FragmentStartWithType stores, so both paths reuse one
		// instance.
		string initializedKey = model.InitializedKey;
		foreach (FragmentEntity fragment in Fragments)
		{
			if (initializedKey == fragment.Key)
			{
				// It is already shown, so there is nothing to notify and the call reports success.
				if (fragment.IsCurrent && base.Content == fragment.Fragment)
				{
					return true;
				}
				if (FragmentSwitchNotify())
				{
					FragmentReplace(fragment);
					return true;
				}
				return false;
			}
		}
		if (FragmentSwitchNotify())
		{
			Type fragmentType = model.FragmentType;
			// Created through the type's public parameterless constructor; the as-cast yields null
			// if the type is not a Fragment.
			Fragment obj = fragmentType.Assembly.CreateInstance(fragmentType.FullName) as Fragment;
			// An optional public method, looked up by name, receives PostParams as its single
			// argument after creation and before display. GetMethod with a name alone throws
			// AmbiguousMatchException when several public overloads share that name.
			MethodInfo method = fragmentType.GetMethod(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53624));
			if (method != null)
			{
				method.Invoke(obj, new object[1] { model.PostParams });
			}
			// The model's title fills in only when the new fragment did not set a title itself.
			if (string.IsNullOrWhiteSpace(obj.Title))
			{
				obj.Title = model.Title;
			}
			FragmentInsertNew(new FragmentEntity(obj, initializedKey, true));
			return true;
		}
		return false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private bool FragmentStartWithType(Type fragmentType)
	{
		foreach (FragmentEntity fragment in Fragments)
		{
			Type obj = fragmentType;
			Fragment fragment2 = fragment.Fragment;
			// Matched by exact runtime type, so an instance of a subclass of fragmentType is not
			// reused.
			if (obj == ((fragment2 != null) ? fragment2.GetType() : null))
			{
				if (fragment.IsCurrent && base.Content == fragment.Fragment)
				{
					return true;
				}
				// This goes through FragmentSwitch, which asks the shown fragment first and
				// returns false if it declines.
				return FragmentSwitch(fragment.Fragment);
			}
		}
		if (FragmentSwitchNotify())
		{
			FragmentInsertNew(new FragmentEntity(fragmentType.Assembly.CreateInstance(fragmentType.FullName) as Fragment, fragmentType.FullName, true));
			return true;
		}
		return false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void FragmentInsertNew(FragmentEntity entity)
	{
		// New entries go to the front, and FragmentClose shows the front entry after the visible
		// one closes.
		Fragments.Insert(0, entity);
		FragmentReplace(entity);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void FragmentReplace(FragmentEntity entity)
	{
		// CommandSwitched runs before Content changes, so its handler still sees the outgoing
		// fragment on display.
		if (CommandSwitched?.CanExecute(entity) ?? false)
		{
			CommandSwitched.Execute(entity);
		}
		if (fragment != null)
		{
			fragment.IsCurrent = false;
		}
		Loading?.Hide();
		base.Content = entity.Fragment;
		fragment = entity;
		fragment.IsCurrent = true;
		// Links the hosted fragment back to this switcher each time it is shown.
		fragment.Fragment.ParentFragment = this;
		Current = entity.Fragment;
		// Fragments with a white background get an 8-unit inset on every side; others fill the
		// area with no padding.
		if (IsFragmentWhiteBackground(entity.Fragment))
		{
			Padding = new Thickness(8.0);
		}
		else
		{
			Padding = new Thickness(0.0);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private bool IsFragmentWhiteBackground(UIElement element)
	{
		// Brushes are compared by reference, so only the shared Brushes.White instance counts, not
		// a separately created white brush.
		Border border = element as Border;
		if (border != null)
		{
			if (border.Background == Brushes.White)
			{
				return true;
			}
			// A Border with no background and zero padding is looked through to its child, and a
			// ContentControl is handled the same way below. Example: such a Border holding a Grid
			// whose background is Brushes.White returns true.
			if (border.Child != null && border.Background == null && border.Padding == new Thickness(0.0))
			{
				return IsFragmentWhiteBackground(border.Child);
			}
		}
		Panel panel = element as Panel;
		if (panel != null && panel.Background == Brushes.White)
		{
			return true;
		}
		Control control = element as Control;
		if (control != null)
		{
			if (control.Background == Brushes.White)
			{
				return true;
			}
			if (control.Background == null && control is ContentControl content && content.Content is UIElement element2 && control.Padding == new Thickness(0.0))
			{
				return IsFragmentWhiteBackground(element2);
			}
		}
		return false;
	}

	public bool IsEnableMessage
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (bool)GetValue(IsEnableMessageProperty);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			SetValue(IsEnableMessageProperty, value);
		}
	}

	public bool IsEnableWaitMessage
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (bool)GetValue(IsEnableWaitMessageProperty);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			SetValue(IsEnableWaitMessageProperty, value);
		}
	}

	public ICommand CommandSwitched
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (ICommand)GetValue(CommandSwitchedProperty);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			SetValue(CommandSwitchedProperty, value);
		}
	}

	public override Fragment Current
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			// The shown fragment takes priority; the base value is used only when Content holds no
			// Fragment.
			Fragment fragment = base.Content as Fragment;
			if (fragment != null)
			{
				return fragment;
			}
			return base.Current;
		}
	}
}
