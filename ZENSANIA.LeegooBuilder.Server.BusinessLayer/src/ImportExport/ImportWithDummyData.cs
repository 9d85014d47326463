/*
 * Imports a set of entity lists into the database, repairing dangling references first so the
 * inserts can succeed. It adds custom definitions not yet stored, creates stub configurator and
 * base rows for ids that KONFIG_BASE records point to, and clears foreign keys in projects, global
 * data, local data and entries whose targets don't exist. A first bulk save writes those
 * prerequisites. The other List properties of ImportExportEntityLists are then added by reflection
 * and written in a second bulk save. If either save throws, Import returns false and hands back
 * the caught exception.
 */
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Model;
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport
{
    public class ImportWithDummyData
    {
        /// <summary>
        /// Returns true only when both saves succeed; otherwise exception holds the error. The
        /// lists are patched in place, with some foreign keys set to null and KONFIG_BELEG status
        /// overwritten, so the caller sees the changed data afterwards.
        /// </summary>
        public bool Import(ImportExportEntityLists lists, out Exception exception)
        {
            exception = null;

            using (var ctx = new Entity())
            {
                // Every KONFIG_BELEG gets STATUSFIXED set to 3 before anything is stored, whatever
                // value the import carried.
                lists.KONFIG_BELEG.ForEach(x => x.STATUSFIXED = 3);

                #region KONFIG_PROJEKT

                // Custom definitions already in the table are left untouched, and only ids the
                // table lacks are added. The three custom-definition tables all follow this
                // pattern.
                List<Guid> dbIds = ctx.KONFIG_PROJEKT_CUSTOMDEFINITION.Select(x => x.KONFIG_PROJEKT_CUSTOMDEFINITION_ID).ToList();
                List<Guid> missings = lists.KONFIG_PROJEKT_CUSTOMDEFINITION.Where(x => !dbIds.Contains(x.KONFIG_PROJEKT_CUSTOMDEFINITION_ID)).Select(x => x.KONFIG_PROJEKT_CUSTOMDEFINITION_ID).ToList();
                if (missings.Any())
                {
                    ctx.KONFIG_PROJEKT_CUSTOMDEFINITION.AddRange(lists.KONFIG_PROJEKT_CUSTOMDEFINITION.Where(x => missings.Contains(x.KONFIG_PROJEKT_CUSTOMDEFINITION_ID)));
                }

                dbIds = ctx.KONFIG_BELEG_CUSTOMDEFINITION.Select(x => x.KONFIG_BELEG_CUSTOMDEFINITION_ID).ToList();
                missings = lists.KONFIG_BELEG_CUSTOMDEFINITION.Where(x => !dbIds.Contains(x.KONFIG_BELEG_CUSTOMDEFINITION_ID)).Select(x => x.KONFIG_BELEG_CUSTOMDEFINITION_ID).ToList();
                if (missings.Any())
                {
                    ctx.KONFIG_BELEG_CUSTOMDEFINITION.AddRange(lists.KONFIG_BELEG_CUSTOMDEFINITION.Where(x => missings.Contains(x.KONFIG_BELEG_CUSTOMDEFINITION_ID)));
                }

                dbIds = ctx.KONFIG_BASE_CUSTOMDEFINITION.Select(x => x.KONFIG_BASE_CUSTOMDEFINITION_ID).ToList();
                missings = lists.KONFIG_BASE_CUSTOMDEFINITION.Where(x => !dbIds.Contains(x.KONFIG_BASE_CUSTOMDEFINITION_ID)).Select(x => x.KONFIG_BASE_CUSTOMDEFINITION_ID).ToList();
                if (missings.Any())
                {
                    ctx.KONFIG_BASE_CUSTOMDEFINITION.AddRange(lists.KONFIG_BASE_CUSTOMDEFINITION.Where(x => missings.Contains(x.KONFIG_BASE_CUSTOMDEFINITION_ID)));
                }

                // The null-conditional short-circuits the whole chain, so when KONFIG_PROJEKT is
                // null, guidList is null and the block below is skipped. Both company id columns
                // are pooled into one distinct list.
                var guidList = lists.KONFIG_PROJEKT?.Select(x => x.STAMM_FIRMA_ID1).Concat(lists.KONFIG_PROJEKT.Select(x => x.STAMM_FIRMA_ID2)).Where(x => x.HasValue).Cast<Guid>().Distinct().ToList();
                if (guidList != null)
                {
                    // Intersect runs in the database with guidList as the filter, so only matching
                    // ids come back. Except then leaves the referenced ids that have no
                    // STAMM_FIRMA row, and those references are cleared on the projects.
                    var missingIds = guidList.Except(ctx.STAMM_FIRMA.Select(x => x.STAMM_FIRMA_ID).Intersect(guidList)).Cast<Guid?>().Distinct().ToList();
                    lists.KONFIG_PROJEKT.Where(x => missingIds.Contains(x.STAMM_FIRMA_ID1)).ForEach(x => x.STAMM_FIRMA_ID1 = null);
                    lists.KONFIG_PROJEKT.Where(x => missingIds.Contains(x.STAMM_FIRMA_ID2)).ForEach(x => x.STAMM_FIRMA_ID2 = null);
                }

                #endregion KONFIG_PROJEKT

                #region KONFIG_BASE

                // Missing configurator ids are not cleared but get a stub row carrying only the
                // id. The lookups from here on load all ids of the table with ToList and intersect
                // in memory. For example, three distinct referenced ids with two present in the
                // table yield one stub.
                guidList = lists.KONFIG_BASE.Select(x => x.FO_CONFIGURATOR_ID).Where(x => x.HasValue).Cast<Guid>().Distinct().ToList();
                var missingConfIds = guidList.Except(ctx.FO_CONFIGURATOR.Select(x => x.FO_CONFIGURATOR_ID).ToList().Intersect(guidList)).Distinct().ToList();
                var foConfigurators = new List<FO_CONFIGURATOR>();
                missingConfIds.ForEach(x => foConfigurators.Add(new FO_CONFIGURATOR { FO_CONFIGURATOR_ID = x }));
                ctx.FO_CONFIGURATOR.AddRange(foConfigurators);

                guidList = lists.KONFIG_BASE.Select(x => x.STAMM_BASE_ID).Where(x => x.HasValue).Cast<Guid>().Distinct().ToList();
                var missingBaseIds = guidList.Except(ctx.STAMM_BASE.Select(x => x.STAMM_BASE_ID).ToList().Intersect(guidList)).Distinct().ToList();
                var stammBases = new List<STAMM_BASE>();
                // MATNR is derived from the id. Its 36-character string loses its four dashes,
                // leaving 32 hex digits, and Remove(20) keeps the first 20 of them.
                missingBaseIds.ForEach(x => stammBases.Add(new STAMM_BASE { STAMM_BASE_ID = x, MATNR = x.ToString().Replace("-", "").Remove(20)}));
                ctx.STAMM_BASE.AddRange(stammBases);

                #endregion KONFIG_BASE

                #region KONFIG_DATAGLOBAL

                // Missing FO_MERKMALDEF and FO_MERKMALVAL ids get no stubs. The KONFIG_DATAGLOBAL
                // fields that reference them are set to null instead.
                guidList = lists.KONFIG_DATAGLOBAL.Select(x => x.FO_MERKMALDEF_ID).Where(x => x.HasValue).Cast<Guid>().Distinct().ToList();
                var fomerkMaldefList = ctx.FO_MERKMALDEF.Select(x => x.FO_MERKMALDEF_ID).ToList().Intersect(guidList).Distinct().ToList();
                var missingMerkmalDef = guidList.Except(fomerkMaldefList).Cast<Guid?>().ToList();
                lists.KONFIG_DATAGLOBAL.Where(x => missingMerkmalDef.Contains(x.FO_MERKMALDEF_ID)).ForEach(x => x.FO_MERKMALDEF_ID = null);

                guidList = lists.KONFIG_DATAGLOBAL.Select(x => x.FO_MERKMALVAL_ID).Where(x => x.HasValue).Cast<Guid>().Distinct().ToList();
                var missingMerkmalVals = guidList.Except(ctx.FO_MERKMALVAL.Select(x => x.FO_MERKMALVAL_ID).ToList().Intersect(guidList)).Cast<Guid?>().Distinct().ToList();
                lists.KONFIG_DATAGLOBAL.Where(x => missingMerkmalVals.Contains(x.FO_MERKMALVAL_ID)).ForEach(x => x.FO_MERKMALVAL_ID = null);

                #endregion KONFIG_DATAGLOBAL

                #region KONFIG_DATALOCAL

                // KONFIG_DATALOCAL references to STAMM_ATTRDEF or STAMM_ATTRVAL ids that aren't in
                // the database are nulled in the same way.
                guidList = lists.KONFIG_DATALOCAL.Select(x => x.STAMM_ATTRDEF_ID).Where(x => x.HasValue).Cast<Guid>().Distinct().ToList();
                var missingAttrDef = guidList.Except(ctx.STAMM_ATTRDEF.Select(x => x.STAMM_ATTRDEF_ID).ToList().Intersect(guidList).Distinct().ToList()).Cast<Guid?>().Distinct().ToList();
                lists.KONFIG_DATALOCAL.Where(x => missingAttrDef.Contains(x.STAMM_ATTRDEF_ID)).ForEach(x => x.STAMM_ATTRDEF_ID = null);

                guidList = lists.KONFIG_DATALOCAL.Select(x => x.STAMM_ATTRVAL_ID).Where(x => x.HasValue).Cast<Guid>().Distinct().ToList();
                var missingAttrVals = guidList.Except(ctx.STAMM_ATTRVAL.Select(x => x.STAMM_ATTRVAL_ID).ToList().Intersect(guidList)).Cast<Guid?>().ToList();
                lists.KONFIG_DATALOCAL.Where(x => missingAttrVals.Contains(x.STAMM_ATTRVAL_ID)).ForEach(x => x.STAMM_ATTRVAL_ID = null);

                #endregion KONFIG_DATALOCAL

                #region KONFIG_ENTRY

                // Entries that point to a SYS_BENUTZER id not in the table lose that reference.
                guidList = lists.KONFIG_ENTRY.Select(x => x.SYS_BENUTZER_ID).Where(x => x.HasValue).Cast<Guid>().Distinct().ToList();
                var missingentryUserIds = guidList.Except(ctx.SYS_BENUTZER.Select(x => x.SYS_BENUTZER_ID).ToList().Intersect(guidList).Distinct().ToList()).Cast<Guid?>().Distinct().ToList();
                lists.KONFIG_ENTRY.Where(x => missingentryUserIds.Contains(x.SYS_BENUTZER_ID)).ForEach(x => x.SYS_BENUTZER_ID = null);
                
                #endregion KONFIG_ENTRY

                // This save writes only what has been queued so far, the custom definitions and
                // stub rows, so those rows exist before the lists that reference them are
                // inserted. A failure returns before the reflection pass runs.
                try
                {
                    ctx.BulkSaveChanges();
                }
                catch (Exception e)
                {
                    exception = e;
                    return false;
                }

                // With change detection and validation off, the AddRange calls below don't scan
                // all tracked entities, and the save doesn't validate each entity.
                ctx.Configuration.AutoDetectChangesEnabled = false;
                ctx.Configuration.ValidateOnSaveEnabled = false;

                // CUSTOMDEFINITION lists are excluded because they were added above. Ordering by
                // MetadataToken generally follows the order in which the properties are declared,
                // so that order sets the order in which the lists are added.
                foreach (PropertyInfo propInfo in typeof(ImportExportEntityLists).GetProperties().Where(x => !x.Name.Contains("CUSTOMDEFINITION")).OrderBy(x => x.MetadataToken))
                {
                    Type valueType = propInfo.PropertyType;
                    if (valueType.IsGenericType && valueType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        Type itemType = valueType.GetGenericArguments()[0];
                        // The value is looked up by the item type's name rather than through
                        // propInfo. A null result fails the IEnumerable test, and that list is
                        // skipped.
                        var listValues = lists.GetPropertyValue(itemType.Name);
                        if (listValues is IEnumerable)
                        {
                            // The non-generic Set(Type) lets lists of any entity type be added
                            // without knowing the type at compile time.
                            ctx.Set(itemType).AddRange(listValues as IEnumerable);
                        }
                    }
                }

                try
                {
                    // This save inserts the lists added by reflection. If it throws, the exception
                    // is handed back and Import returns false.
                    ctx.BulkSaveChanges();
                }
                catch (Exception e)
                {
                    exception = e;
                    return false;
                }

                return true;
            }
        }
    }
}
