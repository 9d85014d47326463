/*
 * Copies person contact rows into PersonItem fields, either through a reusable field map or by
 * filling an existing entity directly from a nullable reader or a DataRow. The map and the direct
 * path read the same column set, so a column added to one must also be added to the other. Both
 * variants with the suffix 1 add the creator and modifier name columns on top of the base set. The
 * PositionString and PositionStringU columns are optional: when they are absent the fields become
 * null rather than failing the read.
 */
using System;
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AddressData
{
	public static class PersonItemHelper
	{
		/// <summary>
		/// Starts from no fields and binds each one explicitly, so any PersonItem field not listed
		/// here stays unmapped. The context is returned unbuilt so that GetFullMap1 can append more
		/// mappings before building.
		/// </summary>
		public static IFieldMapBuilderContext<PersonItem> GetMapContext()
		{
			return
				FieldMapBuilder<PersonItem>
					.MapNoFields()
					.Map(b => b._InternalPersonID).ToColumn("STAMM_KONTAKT_ID")

					.Map(b => b._InternalCompanyID).ToColumn("STAMM_FIRMA_ID")
					.Map(b => b._PersonID).ToColumn("PERSONID")
					.Map(b => b._IsActive).ToColumn("STATUS")
					.Map(b => b._Type).ToColumn("TYPE")
					.Map(b => b._Gender).ToColumn("GESCHLECHT")
					.Map(b => b._Name).ToColumn("NAME")
					.Map(b => b._ShortName).ToColumn("NAMESC")
					.Map(b => b._FirstName).ToColumn("VORNAME")
					.Map(b => b._Title).ToColumn("TITEL")
					.Map(b => b._Department).ToColumn("ABT")
					.Map(b => b._Position).ToColumn("STELLUNG")
					.Map(b => b._PositionString)
						.WithFunc(row => ReadOptionalString(row, "PositionString"))
					.Map(b => b._Telephone).ToColumn("TEL")
					.Map(b => b._MobileNumber).ToColumn("TELMOBIL")
					.Map(b => b._Fax).ToColumn("FAX")
					.Map(b => b._Email).ToColumn("EMAIL")
					.Map(b => b._HomeTelephone).ToColumn("TELPRIV")
					.Map(b => b._Note).ToColumn("NOTIZ")
					.Map(b => b._Assistant).ToColumn("ASSISTENT")
					.Map(b => b._UserField1).ToColumn("F1")
					.Map(b => b._UserField2).ToColumn("F2")
					.Map(b => b._UserField3).ToColumn("F3")
					.Map(b => b._UserField4).ToColumn("F4")
					.Map(b => b._UserField5).ToColumn("F5")
					.Map(b => b._UserField6).ToColumn("F6")
					.Map(b => b._UserField7).ToColumn("F7")
					.Map(b => b._UserField8).ToColumn("F8")
					.Map(b => b._UserField9).ToColumn("F9")
					.Map(b => b._UserField10).ToColumn("F10")
					.Map(b => b._BusinessField).ToColumn("BUSIFIELD")

					.Map(b => b._EmailU).ToColumn("EMAIL_U")
					.Map(b => b._HomeTelephoneU).ToColumn("TELPRIV_U")
					.Map(b => b._FaxU).ToColumn("FAX_U")
					.Map(b => b._MobileNumberU).ToColumn("TELMOBIL_U")
					.Map(b => b._TelephoneU).ToColumn("TEL_U")
					.Map(b => b._PositionU).ToColumn("STELLUNG_U")
					.Map(b => b._PositionStringU)
						.WithFunc(row => ReadOptionalString(row, "PositionStringU"))
					.Map(b => b._DepartmentU).ToColumn("ABT_U")
					.Map(b => b._TitleU).ToColumn("TITEL_U")
					.Map(b => b._FirstNameU).ToColumn("VORNAME_U")
					.Map(b => b._NameU).ToColumn("NAME_U")

					.Map(b => b._CreateDate).ToColumn("REC_DATE")
					.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
					.Map(b => b._Creator).ToColumn("REC_USER")
					.Map(b => b._Modifier).ToColumn("CHG_USER")

					.Map(b => b._ExternalId).ToColumn("EXTERNALID")
				;
		}


		public static IRowMapper<PersonItem> GetFullMap()
		{
			return GetMapContext().Build();
		}


		/// <summary>
		/// Extends the base map with the two name columns, so the result set must contain
		/// CreatorName and ModifierName in addition to the base columns.
		/// </summary>
		public static IRowMapper<PersonItem> GetFullMap1()
		{
			return GetMapContext()
					.Map(b => b._CreatorName).ToColumn("CreatorName")
					.Map(b => b._ModifierName).ToColumn("ModifierName")
					.Build();
		}


		/// <summary>
		/// Fills the base fields first and then the two name columns, which are read
		/// unconditionally and so must be present in the reader.
		/// </summary>
		public static void FullMap1(this PersonItem entity, INullableReader reader)
		{
			FullMap(entity, reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}


		/// <summary>
		/// Passes the row itself to MapPerson so the optional columns can be checked against the
		/// row's table schema instead of relying on a caught exception.
		/// </summary>
		public static void FullMap1(this PersonItem entity, DataRow dataRow)
		{
			var reader = new NullableDataRowReader(dataRow);
			entity.MapPerson(reader, dataRow);

			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}


		public static void FullMap(this PersonItem entity, DataRow dataRow)
		{
			var reader = new NullableDataRowReader(dataRow);
			entity.MapPerson(reader, dataRow);
		}


		/// <summary>
		/// No row is available here, so ReadOptionalString skips the schema check and falls back to
		/// catching IndexOutOfRangeException for a missing optional column.
		/// </summary>
		public static void FullMap(this PersonItem entity, INullableReader reader)
		{
			entity.MapPerson(reader, null);
		}


		/// <summary>
		/// dataRow may be null; it is used only to test whether the two optional position-string
		/// columns exist.
		/// </summary>
		private static void MapPerson(this PersonItem entity, INullableReader reader, DataRow dataRow)
		{
			// The key column is the only one read without a nullable getter, so a row must carry
			// this value.
			entity._InternalPersonID = reader.GetGuid("STAMM_KONTAKT_ID");

			entity._InternalCompanyID = reader.GetNullableGuid("STAMM_FIRMA_ID");
			entity._PersonID = reader.GetNullableString("PERSONID");
			entity._IsActive = reader.GetNullableInt32("STATUS");
			entity._Type = reader.GetNullableInt32("TYPE");
			entity._Gender = reader.GetNullableInt32("GESCHLECHT");
			entity._Name = reader.GetNullableString("NAME");
			entity._ShortName = reader.GetNullableString("NAMESC");
			entity._FirstName = reader.GetNullableString("VORNAME");
			entity._Title = reader.GetNullableString("TITEL");
			entity._Department = reader.GetNullableString("ABT");
			entity._Position = reader.GetNullableInt32("STELLUNG");
			entity._PositionString = reader.ReadOptionalString(dataRow, "PositionString");
			entity._Telephone = reader.GetNullableString("TEL");
			entity._MobileNumber = reader.GetNullableString("TELMOBIL");
			entity._Fax = reader.GetNullableString("FAX");
			entity._Email = reader.GetNullableString("EMAIL");
			entity._HomeTelephone = reader.GetNullableString("TELPRIV");
			entity._Note = reader.GetNullableString("NOTIZ");
			entity._Assistant = reader.GetNullableString("ASSISTENT");
			entity._UserField1 = reader.GetNullableString("F1");
			entity._UserField2 = reader.GetNullableString("F2");
			entity._UserField3 = reader.GetNullableString("F3");
			entity._UserField4 = reader.GetNullableString("F4");
			entity._UserField5 = reader.GetNullableString("F5");
			entity._UserField6 = reader.GetNullableString("F6");
			entity._UserField7 = reader.GetNullableString("F7");
			entity._UserField8 = reader.GetNullableString("F8");
			entity._UserField9 = reader.GetNullableString("F9");
			entity._UserField10 = reader.GetNullableString("F10");
			entity._BusinessField = reader.GetNullableInt32("BUSIFIELD");

			entity._EmailU = reader.GetNullableString("EMAIL_U");
			entity._HomeTelephoneU = reader.GetNullableString("TELPRIV_U");
			entity._FaxU = reader.GetNullableString("FAX_U");
			entity._MobileNumberU = reader.GetNullableString("TELMOBIL_U");
			entity._TelephoneU = reader.GetNullableString("TEL_U");
			entity._PositionU = reader.GetNullableInt32("STELLUNG_U");
			entity._PositionStringU = reader.ReadOptionalString(dataRow, "PositionStringU");
			entity._DepartmentU = reader.GetNullableString("ABT_U");
			entity._TitleU = reader.GetNullableString("TITEL_U");
			entity._FirstNameU = reader.GetNullableString("VORNAME_U");
			entity._NameU = reader.GetNullableString("NAME_U");

			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");

			entity._ExternalId = reader.GetNullableString("EXTERNALID");
		}


		/// <summary>
		/// GetOrdinal throws IndexOutOfRangeException for an unknown column name, which is mapped
		/// to null. A value that is present but not a string also gives null through the as cast;
		/// for example, an integer 5 in the column yields null.
		/// </summary>
		private static string ReadOptionalString(IDataRecord record, string column)
		{
			try
			{
				int ordinal = record.GetOrdinal(column);

				if (record.IsDBNull(ordinal))
					return null;

				return record.GetValue(ordinal) as string;
			}
			catch (IndexOutOfRangeException)
			{
				return null;
			}
		}


		/// <summary>
		/// When a row is given, a column absent from its table returns null without reading. A row
		/// with no table also returns null, because Table?.Columns then gives null, and null !=
		/// true holds.
		/// </summary>
		private static string ReadOptionalString(this INullableReader reader, DataRow dataRow, string column)
		{
			if (dataRow != null &&
					dataRow.Table?.Columns.Contains(column) != true)
			{
				return null;
			}

			try
			{
				return reader.GetNullableString(column);
			}
			catch (IndexOutOfRangeException)
			{
				return null;
			}
		}
	}
}
