using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data
{
	/// <summary>
	/// Puts the values of a call into the named parameters of a command, in order; the
	/// numbered mappers use p1, p2, ...
	/// </summary>
	public class CustomParameterMapper : IParameterMapper
	{
		private readonly int _count;
		private readonly string[] _names;

		public CustomParameterMapper(string[] parameterNames)
		{
			_names = parameterNames ?? Array.Empty<string>();
			_count = _names.Length;
		}

		/// <summary>
		/// Numbered parameters p1..pCount; a negative count takes as many as values are given.
		/// </summary>
		protected CustomParameterMapper(int count)
		{
			_count = count;
		}

		/// <summary>
		/// When set, the command gets this timeout (seconds) too.
		/// </summary>
		public int? CommandTimeout { get; set; }

		public void AssignParameters(DbCommand command, params object[] parameterValues)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));
			parameterValues ??= Array.Empty<object>();
			var count = _count < 0 ? parameterValues.Length : _count;
			if (parameterValues.Length < count)
				throw new ArgumentException($"{count} parameter values are needed, {parameterValues.Length} were given.", nameof(parameterValues));
			if (CommandTimeout.HasValue)
				command.CommandTimeout = CommandTimeout.Value;
			for (var i = 0; i < count; i++)
				Utility.AddParameter(command, GetParameterName(i), parameterValues[i]);
		}

		private string GetParameterName(int index)
		{
			return _names != null ? _names[index] : "p" + (index + 1);
		}
	}

	/// <summary>
	/// The key value of a primary-key query as @p1.
	/// </summary>
	public class PrimaryKeyParameterMapper : CustomParameterMapper
	{
		public PrimaryKeyParameterMapper() : base(-1) { }
	}

	public class OneParameterMapper : CustomParameterMapper
	{
		public OneParameterMapper() : base(1) { }
	}

	public class TwoParameterMapper : CustomParameterMapper
	{
		public TwoParameterMapper() : base(2) { }
	}

	public class ThreeParameterMapper : CustomParameterMapper
	{
		public ThreeParameterMapper() : base(3) { }
	}

	public class FourParameterMapper : CustomParameterMapper
	{
		public FourParameterMapper() : base(4) { }
	}

}
