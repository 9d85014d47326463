using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using Microsoft.Data.SqlClient;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport
{
    public class EntityExceptionHelper
    {
		private string _logMessage;

		/// <summary>
		/// Gibt eine möglichst ausführliche Fehlerinformation zu einem Exception-Objekt zurück
		/// </summary>
		/// <param name="exception">Exception-Objekt, das die Fehlerinformation liefert</param>
		/// <returns>Möglichst ausführliche Fehlerinformation zu einem Exception-Objekt</returns>
		public string GetDetailedExceptionMessage (Exception exception)
        {
			// The message is reset on each call, so a shared instance must not be used from
			// several threads at once.
			_logMessage = "";

			// Exact type checks are used, so subclasses of these exceptions fall through to the
			// generic branches.
			if (exception.GetType() == typeof(DbUpdateException))
			{
				DbUpdateException dbUpdateException = (DbUpdateException)exception;
				var entries = dbUpdateException.Entries;
				if (exception.InnerException?.GetType() == typeof(System.Data.Entity.Core.UpdateException))
				{
					var updateException = (System.Data.Entity.Core.UpdateException)exception.InnerException;
					if (updateException.InnerException?.GetType() == typeof(SqlException))
					{
						var sqlException = ((SqlException)updateException.InnerException);
						//Error occured in SQL
						ProcessSqlException(sqlException);
					}
					else
						_logMessage += updateException.GetAllExceptionmessages();
				}
				else
				{
					_logMessage += dbUpdateException.GetAllExceptionmessages();
				}
				// The affected records are listed whichever inner exception was found.
				ListAllEntries(entries);
			}
			else if (exception?.InnerException?.GetType() == typeof(SqlException))
			{
				// Handles any other exception that directly wraps a SqlException.
				ProcessSqlException(exception?.InnerException as SqlException);
			}
			else if (exception?.GetType() == typeof(InvalidOperationException))
			{
				_logMessage += exception.Message;
			}
			else
			{
				_logMessage += exception.GetAllExceptionmessages();
			}

			return _logMessage;
		}

		/// <summary>
		/// Verarbeitet ein SqlException-Objekt
		/// </summary>
		/// <param name="dbUpdateException">SqlException-Objekt, das die Fehlerinformation enthält</param>
		private void ProcessSqlException(SqlException dbUpdateException)
		{
			_logMessage += "Data could not be saved or updated because SQL Server returned error:\n\n";
			_logMessage += $"{dbUpdateException.Message} \n\nErrornumber:{dbUpdateException.Number}\n\nServer:{dbUpdateException.Server}";
		}

		/// <summary>
		/// Schreibt alle Einträge der Datntabelle auf denen der Fehler auftrat in den LogString
		/// </summary>
		/// <param name="entries">DbEntityEntry-Objekt</param>
		private void ListAllEntries(IEnumerable<DbEntityEntry> entries)
		{
			_logMessage += "\n\nError occured on following datasets:\n\n";
			foreach (var entry in entries)
			{
				// Removes "Entities." from the full type name to make the table name shorter.
				_logMessage += $"Tablename: {entry.Entity.GetType().ToString().Replace("Entities.", "")}\n";
				foreach (PropertyDescriptor propertyDescriptor in TypeDescriptor.GetProperties(entry.Entity))
				{
					string name = propertyDescriptor.Name;
					object value = propertyDescriptor.GetValue(entry.Entity);
					// Null and empty values both show as "Null"; longer values are cut to 100
					// characters plus "...".
					_logMessage += $"{name} = " + (!string.IsNullOrEmpty(value?.ToString()) ? TruncateString(value.ToString(), 100) : "Null") + "\n\n";
				}
			}
		}

		/// <summary>
		/// Schneidet einen String nach der angegebenen Anzahl von Zeichen ab. String wird übergeben, 
		/// falls er weniger als die angegebene Anzahl Zeichen hat
		/// </summary>
		/// <param name="imputString">Der String, der evtl abgeschnitten werden muss</param>
		/// <param name="length">Länge, die der String nicht überschreiten soll</param>
		/// <returns>Eventuell abgeschnittener String</returns>
		private string TruncateString(string imputString, int length)
		{
			// Returns the string unchanged when it is no longer than length.
			if (imputString.Length > length)
			{
				return imputString.Substring(0, length) + "...";
			}
			else
				return imputString;
		}
	}
}
