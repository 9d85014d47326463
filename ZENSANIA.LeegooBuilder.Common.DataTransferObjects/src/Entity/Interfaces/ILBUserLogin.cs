/*
 * Records one login event: the optional LBUserID link, the login date, a checksum and a nullable
 * LoginAnalysisType, keyed by LBUserLoginID.
 */
using System;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Contracts;
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface ILBUserLogin
    {
        string Checksum { get; set; }

        System.Guid? LBUserID { get; set; }

        System.Guid LBUserLoginID { get; set; }

        DateTime? LoginDate { get; set; }

        LoginAnalysisType? Type { get; set; }
    }
}
