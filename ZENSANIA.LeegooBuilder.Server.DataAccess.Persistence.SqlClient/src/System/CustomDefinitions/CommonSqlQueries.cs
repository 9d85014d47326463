/*
 * Deletes the custom localisation entries of a custom definition's term, but only when no other
 * custom definition still uses that term. One T-SQL batch finds the term across six
 * custom-definition tables, returns early if none is found or another row shares it, and otherwise
 * deletes the localisation rows and then their key rows.
 */
using System;
using System.Data;
using System.Data.Common;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System.CustomDefinitions
{
    public static class CommonSqlQueries
    {
        /// <summary>
        /// The id is compared with the primary key column of each of the six tables; if it matches
        /// no row, the batch deletes nothing.
        /// </summary>
        public static void DeleteLanguageCustomEntriesByCustomDefinitionId(TransactionManager tm, Guid id)
        {
            // TOP 1 without ORDER BY picks an arbitrary term if several tables match the id. The
            // SYS_CUSTOMLOCALISATION delete must run first, because its IN subquery selects
            // through the SYS_CUSTOMLOCALISATIONKP rows deleted next.
            using (DbCommand cmd = tm.Database.GetSqlStringCommand(@"
BEGIN

DECLARE @termid nvarchar(1000)

SET @termid=NULL

--TERM_ID of CustomDefinition

SELECT top 1 @termid= a.TERM_ID FROM (

      SELECT TERM_ID from KONFIG_BASE_CUSTOMDEFINITION where KONFIG_BASE_CUSTOMDEFINITION_ID=@ID
            UNION
      SELECT TERM_ID from KONFIG_BELEG_CUSTOMDEFINITION where KONFIG_BELEG_CUSTOMDEFINITION_ID=@ID
            UNION
      SELECT TERM_ID from KONFIG_PROJEKT_CUSTOMDEFINITION where KONFIG_PROJEKT_CUSTOMDEFINITION_ID=@ID
            UNION
      SELECT TERM_ID from STAMM_BASE_CUSTOMDEFINITION where STAMM_BASE_CUSTOMDEFINITION_ID=@ID
            UNION
      SELECT TERM_ID from STAMM_BAUKASTEN_CUSTOMDEFINITION where STAMM_BAUKASTEN_CUSTOMDEFINITION_ID=@ID
            UNION
      SELECT TERM_ID from STAMM_FIRMA_CUSTOMDEFINITION where STAMM_FIRMA_CUSTOMDEFINITION_ID=@ID
) a

--check existence

IF @termid is NULL

      RETURN;

--check other references (break if exists)

IF EXISTS (SELECT * FROM KONFIG_BASE_CUSTOMDEFINITION WHERE TERM_ID = @termID and KONFIG_BASE_CUSTOMDEFINITION_ID != @ID)
      RETURN;

IF EXISTS (SELECT * FROM KONFIG_BELEG_CUSTOMDEFINITION WHERE TERM_ID = @termID and KONFIG_BELEG_CUSTOMDEFINITION_ID != @ID)
      RETURN;

IF EXISTS (SELECT * FROM KONFIG_PROJEKT_CUSTOMDEFINITION WHERE TERM_ID = @termID and KONFIG_PROJEKT_CUSTOMDEFINITION_ID != @ID)
      RETURN;

IF EXISTS (SELECT * FROM STAMM_BASE_CUSTOMDEFINITION WHERE TERM_ID = @termID and STAMM_BASE_CUSTOMDEFINITION_ID != @ID)
      RETURN;

IF EXISTS (SELECT * FROM STAMM_BAUKASTEN_CUSTOMDEFINITION WHERE TERM_ID = @termID and STAMM_BAUKASTEN_CUSTOMDEFINITION_ID != @ID)
      RETURN;

IF EXISTS (SELECT * FROM STAMM_FIRMA_CUSTOMDEFINITION WHERE TERM_ID = @termID and STAMM_FIRMA_CUSTOMDEFINITION_ID != @ID)
      RETURN;

DELETE FROM SYS_CUSTOMLOCALISATION WHERE SYS_CUSTOMLOCALISATIONKP_ID IN

(SELECT SYS_CUSTOMLOCALISATIONKP_ID FROM SYS_CUSTOMLOCALISATIONKP where TERM_ID = @termid)

DELETE FROM SYS_CUSTOMLOCALISATIONKP where TERM_ID = @termid

END
            "))
            {
                // The single @ID parameter serves every lookup and every exclusion check in the
                // batch.
                tm.Database.AddInParameter(cmd, "@ID", DbType.Guid, id);
                Utility.ExecuteNonQuery(tm, cmd);
            }
        }
    }
}
