using System;
using System.Buffers;
using System.Data.Common;
using System.Diagnostics;
using ZENSANIA.WebCommunicationHelper;
using MoreLinq;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer;

/// <summary>
/// Forces the initialization of the MoreLinq Assembly to copy the DLL to the server
/// </summary>
public static class FakeUsingsOfDynamicUsedAssembliesOnServerSide
{
    public static void Force()
    {
        // typeof never yields null, so these checks never throw; they only keep a compile-time
        // reference to each type's assembly.
        if (typeof(OrderByDirection) == null) throw new Exception("this should never happen");
        if (typeof(TextAttribute) == null) throw new Exception("this should never happen (4)");

        //needed for Microsoft.CodeAnalysis assembly
        if (typeof(ArrayPool<int>) == null) throw new Exception("this should never happen (5)");
        // Dropping any of these lines can let the build leave out an assembly that is only needed
        // when it is loaded dynamically.
        if (typeof(DiagnosticSource) == null) throw new Exception("this should never happen (6)");

        //Needed for ZENSANIA.SqlServerAndDatabaseHelper (ScriptHelper.cs)
        if (typeof(SupportedJoinOperators) == null) throw new Exception("this should never happen (7)");
    }
}
