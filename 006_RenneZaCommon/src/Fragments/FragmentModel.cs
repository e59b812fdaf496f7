/*
 * Describes a fragment to open: its display title, an optional key, the fragment type to create
 * and parameters handed to it after creation. InitializedKey gives the identity used to find an
 * instance that is already open, falling back from Key to Title to the type's full name.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;

namespace RenneZa.Common.Fragments;

public class FragmentModel
{
	private string title;

	private string key;

	private Type fragmentType;

	private NameValueCollection postParams;

	public string Title
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return title;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			title = value;
		}
	}

	public string Key
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return key;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			key = value;
		}
	}

	public Type FragmentType
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return fragmentType;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			fragmentType = value;
		}
	}

	public NameValueCollection PostParams
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return postParams;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			postParams = value;
		}
	}

	public string InitializedKey
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			// Example: a null Key with Title "Orders" gives "Orders"; a blank Key and Title with a
			// null FragmentType gives an empty string, which every such model then shares.
			if (string.IsNullOrWhiteSpace(Key))
			{
				if (string.IsNullOrWhiteSpace(Title))
				{
					Type fragmentType = FragmentType;
					if (fragmentType == null)
					{
						return "";
					}
					return fragmentType.FullName;
				}
				return Title;
			}
			return Key;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public FragmentModel()
	{
		cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.aMFgsKlzH1glv();
	}
}
