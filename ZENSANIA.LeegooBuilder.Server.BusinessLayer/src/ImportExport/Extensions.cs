/*
 * Extension helpers that flatten an exception chain into one text and mark every line of a log
 * text with a colour tag.
 */
using System;
using System.Data.SqlClient;
using System.IO;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport
{
	public static class Extensions
	{
		public static string GetAllExceptionmessages(this Exception exception)
		{
			var logMessage = "Exception:" + Environment.NewLine + exception.Message + "\n" + exception.StackTrace;
			// Walks down the InnerException chain, so the outer message and stack trace come first
			// and each deeper one follows on its own line.
			for (var ex = exception; ex.InnerException != null; ex = ex.InnerException)
			{
				logMessage += Environment.NewLine + ex.InnerException.Message + "\n" + ex.InnerException.StackTrace;
			}
			return (logMessage);
		}

		public static string SetTextcolorRed(this string log)
		{
			var temp = "";
			using (var reader = new StringReader(log))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					// ReadLine drops the line breaks, so "a\nb" becomes
					// "<TextColourRed>a<TextColourRed>b" and the tag alone separates the lines; an
					// empty log gives an empty string.
					temp += "<TextColourRed>" + line;
				}
			}
			return temp;
		}

		public static string SetTextcolorGreen(this string log)
		{
			var temp = "";
			using (var reader = new StringReader(log))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					temp += "<TextColourGreen>" + line;
				}
			}
			return temp;
		}
	}
}
