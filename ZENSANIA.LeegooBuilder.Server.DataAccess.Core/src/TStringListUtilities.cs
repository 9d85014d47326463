/*
 * Adds conversion between TStringList and string dictionaries as extension methods. Also defines a
 * string-object pair, an exception type for the list, and an index-based enumerator over TStrings.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	// Some utilities for TStringList
	// There are extension methods
	internal class TStringItem
	{
		public string FString;
		public object FObject;

		public TStringItem(string AString, object AObject)
		{
			FString = AString;
			FObject = AObject;
		}
	}

	public static class TStringListExtensions
	{
		/// <summary>
		/// Builds the dictionary from each entry's name and the value looked up by that name. Two
		/// entries with the same name make Dictionary.Add throw.
		/// </summary>
		public static IDictionary<string, string> ToDictionary(this TStringList sl)
		{
			IDictionary<string, string> result = new Dictionary<string, string>();
			for (int iIndex = 0; iIndex < sl.Count; iIndex++)
			{
				string key = sl.Names(iIndex);
				result.Add(key, sl.Values(key));
			}

			return result;
		}

		public static void FromDictionary(this TStringList sl, IDictionary<string, string> dic) 
		{
			// Clears first, so the list ends up holding only the dictionary's pairs.
			sl.Clear();
			foreach (string key in dic.Keys)
				sl.Values(key, dic[key]);
		}
	}

	public class TStringListError : ApplicationException
	{
		public TStringListError(string AMessage) : base(AMessage) { }
	}

	public class TStringsEnumerator : IEnumerator
	{
		private TStrings FStrings;
		private int FIndex = -1;

		internal TStringsEnumerator(TStrings AStrings)
		{
			FStrings = AStrings;
		}

		public object Current	// IEnumerator
		{
			get { return FStrings[FIndex]; }
		}

		public bool MoveNext()	// IEnumerator
		{
			// Stops advancing at Count, so calls after the end keep returning false and the index
			// never passes Count.
			if (FIndex < FStrings.Count)
				FIndex++;

			return FIndex < FStrings.Count;
		}

		public void Reset()	// IEnumerator
		{
			FIndex = -1;
		}
	}
}
