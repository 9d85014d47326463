/*
 * Validation checks that each return a Validity wrapped in a Result: element ids, query
 * conditions, user names and mail server setup.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    public interface IValidationService
    {
        Result<Validity> DoesElementIdExist(string elementID);
        Result<Validity> IsValidQueryCondition(string queryString);

        /// <summary>
        /// userId is optional and defaults to null.
        /// </summary>
        Result<Validity> IsValidLbUserName(string lbUsername, Guid? userId = null);

        Result<Validity> IsMailServerConfigured();
    }
}
