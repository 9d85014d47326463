using System;
using System.Reflection;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// The maximum length of a text column (-1: unlimited), given directly or taken from the same
	/// attribute on a member of another type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class DatabaseFieldSizeAttribute : Attribute
	{
		private readonly Type _sourceType;
		private readonly string _sourceMember;
		private readonly int _size;

		public DatabaseFieldSizeAttribute(int size)
		{
			_size = size;
		}

		public DatabaseFieldSizeAttribute(Type sourceType, string sourceMember)
		{
			_sourceType = sourceType;
			_sourceMember = sourceMember;
		}

		public int Size
		{
			get
			{
				if (_sourceType == null)
					return _size;
				foreach (var member in _sourceType.GetMember(_sourceMember, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static))
				{
					if (member.GetCustomAttribute<DatabaseFieldSizeAttribute>(true) is DatabaseFieldSizeAttribute source)
						return source.Size;
				}
				return -1;
			}
		}
	}
}
