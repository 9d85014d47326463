/*
 * Builds a readable message from an exception raised while saving data. It checks, in order, for a
 * DbUpdateException, a SqlException as the inner exception, or an InvalidOperationException, and
 * otherwise falls back to GetAllExceptionmessages. For a DbUpdateException it then lists every
 * affected entity with its property values. The text is gathered in a field that each call resets,
 * so one instance should not serve calls running at the same time.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using Microsoft.Data.SqlClient;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Helper
{
    public class EntityExceptionHelper
    {
        /// <summary>
        /// Holds the message for the current call; the private helpers append to it.
        /// </summary>
        string _logMessage;
        
        public string GetDetailedExceptionMessage(Exception exception)
        {
            _logMessage = "";
            // The type is compared exactly, so subclasses such as DbUpdateConcurrencyException
            // fall through to the later branches.
            if (exception.GetType() == typeof(DbUpdateException))
            {
                var dbException = (DbUpdateException)exception;
                var exceptionEntries = dbException.Entries;
                // Only a DbUpdateException nested directly inside another is unwrapped, one level,
                // to look for a SqlException beneath it.
                if (exception.InnerException?.GetType() == typeof(DbUpdateException))
                {
                    var dbInnerException = (DbUpdateException)exception.InnerException;
                    if (dbInnerException.InnerException?.GetType() == typeof(SqlException))
                    {
                        ProcessSqlException((SqlException)dbInnerException.InnerException);
                    }
                    else
                    {
                        _logMessage += dbInnerException.GetAllExceptionmessages();
                    }
                }
                else
                {
                    _logMessage += dbException.GetAllExceptionmessages();
                }

                // Entries are listed after the error text, whichever message branch ran.
                ListAllEntries(exceptionEntries);
            }
            else if (exception?.InnerException?.GetType() == typeof(SqlException))
            {
                // Reached for any other exception whose direct inner exception is a SqlException.
                ProcessSqlException(exception?.InnerException as SqlException);
            }
            else if (exception?.GetType() == typeof(InvalidOperationException))
            {
                // An InvalidOperationException contributes only its own message, without its inner
                // exceptions.
                _logMessage += exception.Message;
            }
            else
            {
                _logMessage += exception.GetAllExceptionmessages();
            }

            return _logMessage;
        }

        void ProcessSqlException(SqlException dbUpdateException)
        {
            _logMessage += "Data could not be saved or updated because SQL Server returned error:\n\n";
            // Adds the SQL message, the error number and the server name, separated by blank
            // lines.
            _logMessage += $"{dbUpdateException.Message} \n\nErrornumber:{dbUpdateException.Number}\n\nServer:{dbUpdateException.Server}";
        }

        void ListAllEntries(IEnumerable<EntityEntry> entries)
        {

            _logMessage += "\n\nError occured on following datasets:\n\n";
            foreach (var entry in entries)
            {
                // The full type name has every "Entities." removed, so "X.Server.Entities.Item" is
                // shown as "X.Server.Item".
                _logMessage = _logMessage + "Tablename: " + entry.Entity.GetType().ToString().Replace("Entities.", "") + "\n";
                foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(entry.Entity))
                {
                    string name = descriptor.Name;
                    object value = descriptor.GetValue(entry.Entity);
                    // Each value is printed through ToString and cut to 100 characters. Null or
                    // empty text prints as "Null".
                    _logMessage = _logMessage + name + " = " + (!string.IsNullOrEmpty(value?.ToString()) ? TruncateString(value.ToString(), 100) : "Null") + "\n\n";                   
                }
            }
        }


        /// <summary>
        /// Cuts to the first length characters and appends "...". A 150-character value shows as
        /// 100 characters plus the dots; shorter text is returned unchanged.
        /// </summary>
        private string TruncateString(string imputString, int length)
        {            
            if (imputString.Length > length)
            {
                return imputString.Substring(0, length) + "...";
            }
            return imputString;
        }
    }
}
