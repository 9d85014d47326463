/*
 * Imports an exported set of configuration entity lists into the database in one bulk save. Before
 * saving, it drops KONFIG_DATAGLOBAL rows whose referenced FO_MERKMALDEF or FO_MERKMALVAL ids do
 * not exist in the target database. It then walks the List properties of ImportExportEntityLists
 * by reflection and adds each non-null list to its matching DbSet. Failures are reported through
 * the out parameter and a false return, not by throwing.
 */
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Model;
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport
{
    public class ImportWithMissingBaseData
    {
        public bool Import(ImportExportEntityLists entityLists, out Exception exception)
        {
            exception = null;
            using (Entity context = new Entity(true))
            {
                // Remove not available links to KonfigMerkmal
                var linkKonfigMerkmalDefIds = entityLists.KONFIG_DATAGLOBAL.Select(x => x.FO_MERKMALDEF_ID).Where(x => x.HasValue).Distinct().Cast<Guid>().ToList();
                // Ids referenced by the import but absent from the database; e.g. imported {A,B}
                // against stored {B,C} yields {A}. All stored ids are loaded into memory before
                // the intersect.
                var missingWmerkmalDefIds = linkKonfigMerkmalDefIds.Except(context.FO_MERKMALDEF.Select(x => x.FO_MERKMALDEF_ID).ToList().Intersect(linkKonfigMerkmalDefIds).Distinct()).ToList().Cast<Guid?>();
                // Rows with a null id survive, because the missing list never contains null.
                entityLists.KONFIG_DATAGLOBAL.RemoveAll(x => missingWmerkmalDefIds.Contains(x.FO_MERKMALDEF_ID));

                // Remove not available links to KonfigMerkMalValues
                var linkKONFIG_DATAGLOBAL_FO_MERKMALVAL_IDIds = entityLists.KONFIG_DATAGLOBAL.Select(x => x.FO_MERKMALVAL_ID).Where(x => x.HasValue).Distinct().Cast<Guid>().ToList();
                var missingWmerkmalValIds = linkKONFIG_DATAGLOBAL_FO_MERKMALVAL_IDIds.Except(context.FO_MERKMALVAL.Select(x => x.FO_MERKMALVAL_ID).ToList().Intersect(linkKONFIG_DATAGLOBAL_FO_MERKMALVAL_IDIds).Distinct()).ToList().Distinct().Cast<Guid?>();
                entityLists.KONFIG_DATAGLOBAL.RemoveAll(x => missingWmerkmalValIds.Contains(x.FO_MERKMALVAL_ID));

                // Turned off before adding the lists, so entities are neither change-tracked per
                // add nor validated at save.
                context.Configuration.AutoDetectChangesEnabled = false;
                context.Configuration.ValidateOnSaveEnabled = false;
                //construct each List attribute in ImportExport class to a type, and add the list to context
                foreach (var property in typeof(ImportExportEntityLists).GetProperties().Where(x => !x.Name.Contains("CUSTOMDEFINITION")).OrderBy(x => x.MetadataToken))
                {
                    var type = property.PropertyType;
                    if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var subType = type.GetGenericArguments()[0];
                        // Looks the list up by element type name, which works because each
                        // property is named after its element type; null lists fail the check and
                        // are skipped.
                        if (entityLists.GetPropertyValue(subType.Name) is System.Collections.IEnumerable)
                            context.Set(subType).AddRange(entityLists.GetPropertyValue(subType.Name) as System.Collections.IEnumerable);
                    }
                }

                try
                {
                    context.BulkSaveChanges();
                }
                catch (Exception e)
                {
                    // The context is still disposed by the using block on this path.
                    exception = e;
                    return false;
                }

                return true;
            }
        }
    }
}
