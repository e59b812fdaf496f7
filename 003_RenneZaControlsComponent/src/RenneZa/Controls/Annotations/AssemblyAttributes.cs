/*
 * Enums for assertion conditions plus three flag sets, some of whose members combine others.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Markup;

namespace RenneZa.Controls.Annotations
{
	public enum AssertionConditionType
	{
		IS_TRUE,
		IS_FALSE,
		IS_NULL,
		IS_NOT_NULL
	}

	[Flags]
	public enum CollectionAccessType
	{
		None = 0,
		Read = 1,
		ModifyExistingContent = 2,
		UpdatedContent = 6
	}

	[Flags]
	public enum ImplicitUseKindFlags
	{
		/// <summary>
		/// 7 = Access | Assign | InstantiatedWithFixedConstructorSignature; it excludes 8.
		/// </summary>
		Default = 7,
		Access = 1,
		Assign = 2,
		InstantiatedWithFixedConstructorSignature = 4,
		InstantiatedNoFixedConstructorSignature = 8
	}

	[Flags]
	public enum ImplicitUseTargetFlags
	{
		Default = 1,
		Itself = 1,
		Members = 2,
		WithInheritors = 4,
		/// <summary>
		/// 3 = Itself | Members; Default shares the value 1 with Itself.
		/// </summary>
		WithMembers = 3
	}
}
