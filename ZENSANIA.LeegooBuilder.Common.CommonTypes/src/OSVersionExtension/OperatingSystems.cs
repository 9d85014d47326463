using System;
using Microsoft.Win32;
using OSVersionExtension;
using System.Runtime.CompilerServices;

namespace OSVersionExtension
{
	/// <summary>
	/// The members have no explicit values, so they are numbered 0 upward in the order they are
	/// written. Inserting or reordering members changes the stored numbers.
	/// </summary>
	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.IsScriptRelevant]
	public enum OperatingSystem
	{
		Unknown,
		Windows2000,
		WindowsXP,
		WindowsXPProx64,
		WindowsHomeServer,
		WindowsServer2003,
		WindowsServer2003R2,
		WindowsVista,
		WindowsServer2008,
		WindowsServer2008R2,
		Windows7,
		WindowsServer2012,
		Windows8,
		Windows81,
		WindowsServer2012R2,
		WindowsServer20162019,
		Windows10
	}


	#region original Struktur

	/// <summary>
	/// The underlying type is ushort, so every member has to fit in 16 bits; the highest member,
	/// 0x8000, takes the top bit.
	/// </summary>
	[Flags]
	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.IsScriptRelevant]
	public enum SuiteMask : ushort
	{
		VER_SUITE_BACKOFFICE = 0x00000004, // (0x4) must defined as Microsoft.BackOffice
		VER_SUITE_BLADE = 0x00000400, // (0x400) must defined as Microsoft.WebServerSku
		VER_SUITE_COMPUTE_SERVER = 0x00004000,
		VER_SUITE_DATACENTER = 0x00000080, // (0x80) must defined as Microsoft.DatacenterCore
		VER_SUITE_ENTERPRISE = 0x00000002, // (0x2) must defined as Microsoft.Enterprise
		VER_SUITE_EMBEDDEDNT = 0x00000040, // (0x40) must defined as "EmbeddedNT"
		VER_SUITE_PERSONAL = 0x00000200, // (0x200) must defined as Personal
		VER_SUITE_SINGLEUSERTS = 0x00000100, // (0x100) must defined as "Terminal Services"
		VER_SUITE_SMALLBUSINESS = 0x00000001, // (0x1) must defined as Microsoft.SmallBusiness
		VER_SUITE_SMALLBUSINESS_RESTRICTED = 0x00000020, // (0x20) must defined as Microsoft.SmallBusiness
		VER_SUITE_STORAGE_SERVER = 0x00002000,
		VER_SUITE_TERMINAL = 0x00000010, // (0x10) must defined as "Terminal Services"
		VER_SUITE_WH_SERVER = 0x00008000
	}

	#endregion

	#region original Enums

	/// <summary>
	/// Only the success code is named; any other status returned by RtlGetVersion will not match a
	/// named member.
	/// </summary>
	public enum NTSTATUS : uint // Enum for return execute and native function
	{
		STATUS_SUCCESS = 0x00000000,
	};

	/// <summary>
	/// The underlying type is byte, so it matches the one-byte wProductType field of the version
	/// structure.
	/// </summary>
	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.IsScriptRelevant]
	public enum ProductType : byte // Enum for field wProductType of OSVERSIONINFO
	{
		Workstation = 0x1, // (0x1) VER_NT_WORKSTATION must defined as Microsoft.NTW
		DomainController = 0x2, // (0x2) VER_NT_DOMAIN_CONTROLLER must defined as Microsoft.NTS
		Server = 0x3,     // (0x3) VER_NT_SERVER must defined as Microsoft.NTS
	}

	#endregion

	/// <summary>
	/// The registry, environment and native calls sit behind interfaces, so version detection can
	/// be given substitute implementations.
	/// </summary>
	public interface IRegistry
	{
		System.Object GetValue(string keyName, string valueName, System.Object defaultValue);
	}

	public interface IOperatingSystem
	{
		int ServicePackMinor { get; }
		int ServicePackMajor { get; }

		int MinorVersion { get; }
		int MajorVersion { get; }

		int BuildVersion { get; }

		Version Version { get; }

		string VersionString { get; }

		string Name { get; }

		OperatingSystem OSVersion { get; }
	}

	public interface IEnvironment
	{
		bool Is64BitOperatingSystem();
	}

	public interface IWin32API
	{
		int GetSystemMetrics(SystemMetric smIndex);

        /// <summary>
        /// The structure is passed by ref, so the call fills in the caller's own instance.
        /// </summary>
        NTSTATUS RtlGetVersion(ref OSVERSIONINFOEX versionInfo);
    }
}
