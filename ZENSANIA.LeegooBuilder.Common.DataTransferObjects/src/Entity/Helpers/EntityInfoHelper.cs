/*
 * Finds entity properties by reflection: the [Key] property of a type, and the property of another
 * type whose SqlColumn name equals that key's column, which matches a link field to its target.
 * Only properties declared directly on the type are searched, not inherited ones.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Helpers;

public static class EntityInfoHelper
{
	public static string? GetLinkFieldName(Type type, Type linkedType)
	{
		var proptInfo = GetLinkFieldPropertyInfo(type, linkedType);
		return proptInfo?.Name;
	}

	public static PropertyInfo? GetLinkFieldPropertyInfo(Type type, Type linkedType)
	{
		var pkField = GetPrimaryKeyFieldPropertyInfo(linkedType);
		// The linked type must declare a [Key] property, or this line throws a
		// NullReferenceException.
		var sqlColumn = pkField!.CustomAttributes.FirstOrDefault(x => x.AttributeType == typeof(SqlColumnAttribute));
		var tableFieldName = sqlColumn?.ConstructorArguments.FirstOrDefault().Value as string;
		// Both sides compare the first SqlColumn constructor argument, so a key marked
		// [SqlColumn("X_ID")] matches the first property that carries the same name.
		var linkField = type.GetTypeInfo().DeclaredProperties.FirstOrDefault(x => x.CustomAttributes.Any(y =>
			y.AttributeType == typeof(SqlColumnAttribute) && y.ConstructorArguments.FirstOrDefault().Value as string == tableFieldName));
		return linkField;
	}

	public static string? GetPrimaryKeyFieldName(Type type)
	{
		var proptInfo = GetPrimaryKeyFieldPropertyInfo(type);
		return proptInfo?.Name;
	}

	public static PropertyInfo? GetPrimaryKeyFieldPropertyInfo(Type type)
	{
		var proptInfo = type.GetTypeInfo().DeclaredProperties.FirstOrDefault(x =>
			x.CustomAttributes.Any(y => y.AttributeType == typeof(KeyAttribute)));
		return proptInfo;
	}
}
