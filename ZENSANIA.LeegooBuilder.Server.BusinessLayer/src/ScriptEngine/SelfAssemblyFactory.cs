using System.Reflection;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
	/// <summary>
	/// Loads a script assembly from its bytes, as kept in the local assembly cache or in SYS_SCRIPTSCOMPILATIONS.
	/// </summary>
	public static class SelfAssemblyFactory
	{
		public static Assembly CreateFromAssemblyBytes(byte[] assemblyBytes)
		{
			return CreateFromBytes(assemblyBytes);
		}

		public static Assembly CreateFromBytes(byte[] assemblyBytes)
		{
			return Assembly.Load(assemblyBytes);
		}
	}
}
