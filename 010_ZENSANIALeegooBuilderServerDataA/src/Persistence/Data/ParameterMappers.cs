using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data
{
	/// <summary>
	/// Puts the values of a call into the parameters p1, p2, ... of a command, in order.
	/// </summary>
	public class ParameterMapper : IParameterMapper
	{
		private readonly int _count;

		protected ParameterMapper(int count)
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

		protected virtual string GetParameterName(int index)
		{
			return "p" + (index + 1);
		}
	}

	/// <summary>
	/// The key value of a primary-key query as @p1.
	/// </summary>
	public class PrimaryKeyParameterMapper : ParameterMapper
	{
		public PrimaryKeyParameterMapper() : base(-1) { }
	}

	public class OneParameterMapper : ParameterMapper
	{
		public OneParameterMapper() : base(1) { }
	}

	public class TwoParameterMapper : ParameterMapper
	{
		public TwoParameterMapper() : base(2) { }
	}

	public class ThreeParameterMapper : ParameterMapper
	{
		public ThreeParameterMapper() : base(3) { }
	}

	public class FourParameterMapper : ParameterMapper
	{
		public FourParameterMapper() : base(4) { }
	}

	/// <summary>
	/// Parameters with the given names (with or without the parameter symbol), in order.
	/// </summary>
	public class CustomParameterMapper : ParameterMapper
	{
		private readonly string[] _names;

		public CustomParameterMapper(string[] parameterNames) : base(parameterNames?.Length ?? 0)
		{
			_names = parameterNames ?? Array.Empty<string>();
		}

		protected override string GetParameterName(int index)
		{
			return _names[index];
		}
	}
}
