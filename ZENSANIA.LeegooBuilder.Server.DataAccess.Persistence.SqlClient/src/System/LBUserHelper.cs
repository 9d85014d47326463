namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
    using Microsoft.Practices.EnterpriseLibrary.Data;

    /// <summary>
    /// Definition <see cref="IRowMapper{T}"/> für Objekte von Typ <see cref="LBUser"/>.
    /// </summary>
    public static class LBUserHelper
    {
        /// <summary>
        /// Gibt einen <see cref="IFieldMapBuilderContext{T}"/> auf Basis von <see cref="IRowMapper{T}"/> zurück.
        /// </summary>
        /// <returns>Gibt einen <see cref="IFieldMapBuilderContext{T}"/> zurück.</returns>
        public static IFieldMapBuilderContext<LBUser> GetMapContext()
        {
            // Fresh builder with no fields; these 31 columns must stay in step with the reads in
            // FullMap, including the two byte-array columns that FullMap reads by hand.
            return FieldMapBuilder<LBUser>.MapNoFields()
            .Map(b => b._UserID).ToColumn("SYS_BENUTZER_ID")
            .Map(b => b._IsPassive).ToColumn("PASSIVE")
            .Map(b => b._PersonID).ToColumn("STAMM_KONTAKT_ID")
            .Map(b => b._LoginName).ToColumn("USERNAME")
            .Map(b => b._IsAutoLoginAllowed).ToColumn("AUTO_LOGIN")
            .Map(b => b._PasswordExpiryDate).ToColumn("KENN_DATE")
            .Map(b => b._Language).ToColumn("SPRACHE")
            .Map(b => b._Checksum).ToColumn("CHECKSUM")
            .Map(b => b._MasterStructureID).ToColumn("STAMM_BAUKASTENKP_ID")
            .Map(b => b._InternalProposalID).ToColumn("KONFIG_BELEG_ID")
            .Map(b => b._SystemViewHeaderID).ToColumn("SYS_CUSTOMIZEKP_ID")
            .Map(b => b._IsTranslator).ToColumn("UEBERSETZER")
            .Map(b => b._SelectedProfileID).ToColumn("SYS_PROFILE_ID")
            .Map(b => b._IsDefaultUser).ToColumn("DEFAULTUSER")
            .Map(b => b._Department).ToColumn("DEPARTMENT")
            .Map(b => b._UserData).ToColumn("FILEDATA")
            .Map(b => b._LegacyUserID).ToColumn("USERID")
            .Map(b => b._CreateDate).ToColumn("REC_DATE")
            .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
            .Map(b => b._Creator).ToColumn("REC_USER")
            .Map(b => b._Modifier).ToColumn("CHG_USER")
            .Map(b => b._Password).ToColumn("KENNWORT")
            .Map(b => b._WindowsLogin).ToColumn("WINDOWSLOGIN")
            .Map(b => b._LastLogin).ToColumn("LASTLOGIN")
            .Map(b => b._AccountDomainSID).ToColumn("ACCOUNTDOMAINSID")
            .Map(b => b._SystemViewWebHeaderID).ToColumn("SYS_CUSTOMIZEKP_WEB_ID")
            .Map(b => b._MailAccount).ToColumn("MAILACCOUNT")
            .Map(b => b._Traveling).ToColumn("TRAVELING")
            .Map(b => b._UserRole).ToColumn("VIEWONLY")
            .Map(b => b._LoginChecksum).ToColumn("LOGIN_CHECKSUM")
            .Map(b => b._ExternalCredentials).ToColumn("EXTERNAL_CREDENTIALS");
        }

        /// <summary>
        /// Gibt einen <see cref="IRowMapper{T}"/> für das gesamte Mapping-Schema zurück.
        /// </summary>
        /// <returns>Liefert einen <see cref="IRowMapper{T}"/>.</returns>
        public static IRowMapper<LBUser> GetFullMap()
        {
            // Mapper for the base columns only; the creator and modifier names stay unset.
            return GetMapContext().Build();
        }

        /// <summary>
        /// Gibt einen <see cref="IRowMapper{T}"/> für das gesamte Mapping-Schema zurück.
        /// </summary>
        /// <returns>Liefert einen <see cref="IRowMapper{T}"/>.</returns>
        public static IRowMapper<LBUser> GetFullMap1()
        {
            // Adds CreatorName and ModifierName to a new base context, so the query must return
            // both in addition to all base columns.
            return GetMapContext()
            .Map(b => b._CreatorName).ToColumn("CreatorName")
            .Map(b => b._ModifierName).ToColumn("ModifierName")
            .Build();
        }

        /// <summary>
        /// Mappt all Eigenschaften in den Datensatz.
        /// </summary>
        /// <param name="entity">Das Objekt das die Daten Aufnehmen soll.</param>
        /// <param name="reader">Der <see cref="NullableReader"/> aus dem die Daten gelesen werden.</param>
        // wird in statischen Funktionen als Erweiterungsmethode genutzt.
        public static void FullMap1(this LBUser entity, INullableReader reader)
        {
            // All base columns are read first, then the two display names.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        /// <summary>
        /// Mappt all Eigenschaften in den Datensatz.
        /// </summary>
        /// <param name="entity">Das Objekt das die Daten Aufnehmen soll.</param>
        /// <param name="dataRow">Der <see cref="global::System.Data.DataRow"/> aus dem die Daten gelesen werden.</param>
        // wird in statischen Funktionen als Erweiterungsmethode genutzt.
        public static void FullMap1(this LBUser entity, global::System.Data.DataRow dataRow)
        {
            // Routes DataRow input through the reader-based overload so both sources share one
            // mapping.
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Mappt all Eigenschaften in den Datensatz.
        /// </summary>
        /// <param name="entity">Das Objekt das die Daten Aufnehmen soll.</param>
        /// <param name="dataRow">Der <see cref="global::System.Data.DataRow"/> aus dem die Daten gelesen werden.</param>
        // wird in statischen Funktionen als Erweiterungsmethode genutzt.
        public static void FullMap(this LBUser entity, global::System.Data.DataRow dataRow)
        {
            // The row must contain every column FullMap reads, including FILEDATA and KENNWORT.
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Mappt all Eigenschaften in den Datensatz.
        /// </summary>
        /// <param name="entity">Das Objekt das die Daten Aufnehmen soll.</param>
        /// <param name="reader">Der <see cref="NullableReader"/> aus dem die Daten gelesen werden.</param>
        // wird in statischen Funktionen als Erweiterungsmethode genutzt.
        public static void FullMap(this LBUser entity, INullableReader reader)
        {
            // Only the key uses the non-nullable getter, so SYS_BENUTZER_ID must hold a value.
            entity._UserID = reader.GetGuid("SYS_BENUTZER_ID");
            // PASSIVE, AUTO_LOGIN, UEBERSETZER and DEFAULTUSER are read as nullable Int32 and not
            // as bool, so null stays distinct from zero.
            entity._IsPassive = reader.GetNullableInt32("PASSIVE");
            entity._PersonID = reader.GetNullableGuid("STAMM_KONTAKT_ID");
            entity._LoginName = reader.GetNullableString("USERNAME");
            entity._IsAutoLoginAllowed = reader.GetNullableInt32("AUTO_LOGIN");
            entity._PasswordExpiryDate = reader.GetNullableDateTime("KENN_DATE");
            entity._Language = reader.GetNullableString("SPRACHE");
            entity._Checksum = reader.GetNullableString("CHECKSUM");
            entity._MasterStructureID = reader.GetNullableGuid("STAMM_BAUKASTENKP_ID");
            entity._InternalProposalID = reader.GetNullableGuid("KONFIG_BELEG_ID");
            entity._SystemViewHeaderID = reader.GetNullableGuid("SYS_CUSTOMIZEKP_ID");
            entity._IsTranslator = reader.GetNullableInt32("UEBERSETZER");
            entity._SelectedProfileID = reader.GetNullableGuid("SYS_PROFILE_ID");
            entity._IsDefaultUser = reader.GetNullableInt32("DEFAULTUSER");
            entity._Department = reader.GetNullableInt32("DEPARTMENT");
            // There is no nullable getter for binary data, so the null check comes first and the
            // cast only runs on a present value; the cast requires the column to hold a byte
            // array.
            entity._UserData = reader.IsDBNull("FILEDATA") ? null
                : (byte[])reader.GetValue("FILEDATA");

            entity._LegacyUserID = reader.GetNullableString("USERID");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            // Same guarded cast as FILEDATA: null gives a null array, and any non-null value must
            // be a byte array.
            entity._Password = reader.IsDBNull("KENNWORT") ? null
                : (byte[])reader.GetValue("KENNWORT");

            entity._WindowsLogin = reader.GetNullableString("WINDOWSLOGIN");
            entity._LastLogin = reader.GetNullableDateTime("LASTLOGIN");
            entity._AccountDomainSID = reader.GetNullableString("ACCOUNTDOMAINSID");
            entity._SystemViewWebHeaderID = reader.GetNullableGuid("SYS_CUSTOMIZEKP_WEB_ID");
            entity._MailAccount = reader.GetNullableString("MAILACCOUNT");
            entity._Traveling = reader.GetNullableString("TRAVELING");
            // VIEWONLY is mapped into _UserRole as a nullable Int32, so its values are not limited
            // to zero and one.
            entity._UserRole = reader.GetNullableInt32("VIEWONLY");
            entity._LoginChecksum = reader.GetNullableString("LOGIN_CHECKSUM");
            entity._ExternalCredentials = reader.GetNullableString("EXTERNAL_CREDENTIALS");
        }
    }
}
