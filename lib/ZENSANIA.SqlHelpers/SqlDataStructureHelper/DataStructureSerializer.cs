/*
 * Turns UTF-8 JSON bytes into a DatabaseStructure wrapped in a Result. A parse failure comes back
 * as an Error holding the exception, and JSON null gives an Error with its own message. Because
 * every exception is caught, callers get neither an exception nor a null structure.
 */
using System;
using System.Text.Json;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.SqlDataStructureHelper.Model;

namespace ZENSANIA.SqlDataStructureHelper
{
    /// <summary>Reads a stored database structure (.dbstr: the structure as UTF-8 JSON).</summary>
    public static class DataStructureSerializer
    {
        public static Result<DatabaseStructure> Deserialize(byte[] data)
        {
            try
            {
                var structure = JsonSerializer.Deserialize<DatabaseStructure>(data);
                return structure == null
                    ? new Error<DatabaseStructure>("Invalid database structure", "The data holds no database structure.")
                    : new Ok<DatabaseStructure>(structure);
            }
            catch (Exception exception)
            {
                return new Error<DatabaseStructure>(exception);
            }
        }
    }
}
