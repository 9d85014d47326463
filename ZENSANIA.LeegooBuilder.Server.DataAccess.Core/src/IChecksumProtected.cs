/*
 * Extends the shared IChecksumProtected with a stored Checksum string, a GetProtectedFields object
 * array and AdditionalChecksums.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    public interface IChecksumProtected : ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.IChecksumProtected
    {
        string Checksum { get; set; }

        object[] GetProtectedFields();

        List<string> AdditionalChecksums { get; }
    }
}
