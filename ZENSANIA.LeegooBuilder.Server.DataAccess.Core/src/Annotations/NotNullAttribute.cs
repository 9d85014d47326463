using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Annotations
{
	/// <summary>
	/// Marks a value that is never null.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.GenericParameter)]
	public sealed class NotNullAttribute : Attribute
	{
	}
}
