/*
 * Adds element-scoped loading, lookups and entry creation on top of the shared select method. It
 * loads an element's entries and links each one back to that element. It also loads a proposal's
 * entries limited to two languages, finds entries by description and language, and creates new
 * unsaved entries with a fresh id and control fields.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common;
// using ZENSANIA.LeegooBuilder.DataTransfer;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
	public partial class SqlElementDictionaryEntriesRepository : IElementDictionaryEntriesRepository
	{
		#region custom methods

		public void LoadElementDictionaryToElement(Element element)
		{
			// The callback sets each entry's Element between BeginUpdate and EndUpdate, before the
			// select method accepts its changes, and the result replaces element.Dictionary.
			element.Dictionary = SelectElementDictionaryEntries(
				string.Format("{0}=@p1", dbFieldNameElementID), null, new OneParameterMapper(), 
				new object[] { element.InternalElementID }, 
				delegate(ElementDictionaryEntry x)
				{
					x.BeginUpdate();
					x.Element = element;
					x.EndUpdate();
				});
		}

		/// <summary>
		/// Runs the same query and linking as LoadElementDictionaryToElement but only returns the
		/// collection, leaving element.Dictionary untouched.
		/// </summary>
		public ElementDictionaryEntries LoadElementDictionaryEntries(Element element)
		{
			return SelectElementDictionaryEntries(
				string.Format("{0}=@p1", dbFieldNameElementID), null, new OneParameterMapper(), 
				new object[] { element.InternalElementID }, 
				delegate(ElementDictionaryEntry x)
				{
					x.BeginUpdate();
					x.Element = element;
					x.EndUpdate();
				});
		}

		public ElementDictionaryEntries LoadElementDictionaryEntriesFromProposal(Guid proposalGuid, string firstLanguage, string secondLanguage)
		{
			// The subquery collects the STAMM_BASE_ID values of the proposal's KONFIG_BASE rows,
			// and entries in either language are kept; passing the same language twice limits the
			// result to that one language. No Element link is set here.
			return SelectElementDictionaryEntries(
				string.Format("STAMM_BASE_ID in (Select distinct(STAMM_BASE_ID) from KONFIG_BASE WHERE {0}=@p1) and ({1}=@p2 or {2}=@p3)", dbFieldNameKonfigBelegID, dbFieldNameLanguage, dbFieldNameLanguage), 
				null, new ThreeParameterMapper(), 
				new object[] { proposalGuid, firstLanguage, secondLanguage }, null);
		}

		public ElementDictionaryEntry NewDictionaryEntry(Guid internalElementID)
		{
			ElementDictionaryEntry entry = new ElementDictionaryEntry();
			// The entry is only built here; it reaches the database only when the caller passes it
			// to Save.
			entry.StammDictionaryID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
			entry.InternalElementID = internalElementID;
			// Needs the constructor that takes startup info, since _CoreStartupInfo is otherwise
			// null.
			_CoreStartupInfo.AssignRecControlFields(entry);

			return entry;
		}

		public ElementDictionaryEntries LoadElementDictionaryByDescription(string description, string language)
		{
			return SelectElementDictionaryEntries(dbFieldNameDescription + "=@p1 and " + dbFieldNameLanguage + "=@p2", null, new TwoParameterMapper(), new object[] { description, language }, null);
		}

		private static string dbFieldNameElementID = DataHelper.GetFieldName(typeof(ElementDictionaryEntry), "InternalElementID");
		private static string dbFieldNameDescription = DataHelper.GetFieldName(typeof(ElementDictionaryEntry), "Description");
		private static string dbFieldNameLanguage = DataHelper.GetFieldName(typeof(ElementDictionaryEntry), "Language");
		/// <summary>
		/// This column name comes from ConfigurationItem and is used against KONFIG_BASE in the
		/// proposal subquery.
		/// </summary>
		private static string dbFieldNameKonfigBelegID = DataHelper.GetFieldName(typeof(ConfigurationItem),"InternalProposalID");

		#endregion

	}
}
