using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Annotations
{
	/// <summary>
	/// Specifies the condition type of an assertion.
	/// </summary>
	public enum AssertionConditionType
	{
		/// <summary>
		/// Fixed values 0 to 3; they are not flags and should not be combined.
		/// </summary>
		IS_TRUE = 0,
		IS_FALSE = 1,
		IS_NULL = 2,
		IS_NOT_NULL = 3,
	}

	/// <summary>
	/// Specifies how a collection is accessed.
	/// </summary>
	[Flags]
	public enum CollectionAccessType
	{
		/// <summary>
		/// UpdatedContent is 6, which is ModifyExistingContent (2) plus the 4 bit, so it also
		/// carries the ModifyExistingContent bit.
		/// </summary>
		None = 0,
		Read = 1,
		ModifyExistingContent = 2,
		UpdatedContent = 6,
	}

	/// <summary>
	/// Specifies the kind of implicit use.
	/// </summary>
	[Flags]
	public enum ImplicitUseKindFlags
	{
		/// <summary>
		/// Default is 7, which is Access, Assign and InstantiatedWithFixedConstructorSignature
		/// combined; it does not include 8.
		/// </summary>
		Default = 7,
		Access = 1,
		Assign = 2,
		InstantiatedWithFixedConstructorSignature = 4,
		InstantiatedNoFixedConstructorSignature = 8,
	}

	/// <summary>
	/// Specifies the target of implicit use.
	/// </summary>
	[Flags]
	public enum ImplicitUseTargetFlags
	{
		/// <summary>
		/// Default and Itself share the value 1, and WithMembers is 3, which is Itself plus
		/// Members.
		/// </summary>
		Default = 1,
		Itself = 1,
		Members = 2,
		WithMembers = 3,
	}
}
