/*
 * Reads, edits, deletes, exports and imports localisation texts kept as header rows with
 * per-language text rows, in a standard table pair and a custom table pair. A header holds a term
 * ID and, for plugin groups, a prefix in PROPERTY. Writes go only to the custom tables, and custom
 * texts are shown attached under the standard entry with the same term ID. Each public method
 * opens its own context through the factory and disposes it before returning, so no tracked
 * entities are shared between calls. Plugin groups are exported to JSON with the prefix stripped
 * from term IDs, then imported under the same or another prefix with the prefix put back, in one
 * transaction. Methods returning Result turn exceptions into Error values, while the other public
 * methods let exceptions propagate.
 */
using AutoMapper;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.LB;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomLocalisation;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using NLog;
using System.Text.Json;
using System.Text.Json.Serialization;
using SYS_LOCALISATION = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LOCALISATION;
using SYS_LOCALISATIONKP = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LOCALISATIONKP;
using LbLocalisation = ZENSANIA.DataTransfer.DTO.LB.SYS_LOCALISATION;
using LbLocalisationKp = ZENSANIA.DataTransfer.DTO.LB.SYS_LOCALISATIONKP;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomLocalisation
{
    public class CustomLocalisationService
    {
        #region ifc

        /// <summary>
        /// The NLog logger is taken for this class here, so log entries carry this class name
        /// whatever the caller is.
        /// </summary>
        public CustomLocalisationService(LeegooContextFactory dbFactory, ILogwatchService logwatch)
        {
            this._dbFactory = dbFactory;
            _logwatch = logwatch;
            this._logger = LogManager.GetCurrentClassLogger();
        }

        /// <summary>
        /// Removes one plugin term, its header and every text under it, matched by exact TERM_ID. A
        /// term ID with no match still saves and returns Ok, so deleting twice is not an error.
        /// </summary>
        public async Task<Result> DeletePluginLocalisationTerm(CustomLocalisationInfo customLocalisationInfo)
        {
            try
            {
                using (this._logwatch.Create($"Delete plugin localisation term ({customLocalisationInfo.TermId})"))
                {

                    Entity? context = this._dbFactory.Create();
                    try
                    {
                        this._logger.Debug($"Delete plugin localisation term ({customLocalisationInfo.TermId})");

                        // The texts are loaded with the header so RemoveRange can mark each of
                        // them as removed in the same save as the header.
                        SYS_CUSTOMLOCALISATIONKP? localisationKp = context.SYS_CUSTOMLOCALISATIONKP
                            .Include(x => x.SYS_CUSTOMLOCALISATION)
                            .FirstOrDefault(x => x.TERM_ID == customLocalisationInfo.TermId);

                        if (localisationKp != null)
                        {
                            context.RemoveRange(localisationKp.SYS_CUSTOMLOCALISATION);
                            context.Remove(localisationKp);
                        }

                        // Runs even when nothing was found; with no tracked changes the save
                        // writes nothing.
                        await context.SaveChangesAsync().ConfigureAwait(false);
                        return new Ok();
                    }
                    finally
                    {
                        // The context is created outside the try and disposed here, so it is
                        // released on success, on the early return and on an exception.
                        if (context != null)
                            await context.DisposeAsync();
                    }

                }

            }
            catch (Exception exception)
            {
                this._logger.Error(exception);
                return new Error(exception);
            }
        }


        /// <summary>
        /// Deletes a whole plugin group named by its prefix. Returns an Error result for an empty
        /// prefix and Ok otherwise, even when no header carries that prefix.
        /// </summary>
        public async Task<Result> DeletePluginLocalisations(DeletePluginLocalisationArgs args)
        {
            try
            {

                using (this._logwatch.Create($"Deleted plugin localisations ({args.Prefix})"))
                {

                    Entity? context = this._dbFactory.Create();
                    try
                    {
                        // The context already exists at this point; the early return still goes
                        // through the finally block that disposes it.
                        if (args.Prefix.IsNullOrEmpty())
                        {
                            return new Error("NoDataProvided", "Must provide term prefix");
                        }

                        this._logger.Debug($"Deleting plugin localisation group {args.Prefix}");

                        // Only marks rows as removed on this context; nothing is written until the
                        // SaveChangesAsync that follows.
                        RemovePluginLocalisationGroup(context, args.Prefix);

                        await context.SaveChangesAsync().ConfigureAwait(false);
                        return new Ok();
                    }
                    finally
                    {
                        if (context != null)
                            await context.DisposeAsync();
                    }
                }
            }
            catch (Exception exception)
            {
                this._logger.Error(exception);
                return new Error(exception);
            }
        }

        /// <summary>
        /// Marks the headers whose PROPERTY exactly equals the prefix, with their texts, as removed.
        /// Headers without a prefix are never touched here.
        /// </summary>
        private static void RemovePluginLocalisationGroup(Entity context, string prefix)
        {
            // Called both on a fresh context for a plain delete and inside the import transaction
            // for a clean import; the caller's save decides when the removal is written.
            List<SYS_CUSTOMLOCALISATIONKP>? exportedLocalisationItems = context.SYS_CUSTOMLOCALISATIONKP
                .Include(x => x.SYS_CUSTOMLOCALISATION)
                .Where(x => x.PROPERTY == prefix)
                .ToList();

            foreach (SYS_CUSTOMLOCALISATIONKP? localisationKp in exportedLocalisationItems)
            {
                context.RemoveRange(localisationKp.SYS_CUSTOMLOCALISATION);
                context.Remove(localisationKp);
            }
        }

        /// <summary>
        /// Builds a JSON export of one plugin group: one definition per header whose PROPERTY
        /// equals the prefix, plus all of its texts in every language. The result is the JSON
        /// string wrapped in Ok, or an Error.
        /// </summary>
        public async Task<Result<string>> ExportPluginLocaltisations(ExportPluginLocaltisationsArgs arg)
        {
            try
            {
                using (this._logwatch.Create($"Exported Plugin Terms ({arg.Prefix})"))
                {
                    // The prefix is checked before a context is created, so an empty prefix costs
                    // no database work.
                    if (arg.Prefix.IsNullOrEmpty())
                    {
                        return new Error<string>("NoDataProvided", "Must provide term prefix");
                    }

                    Entity? context = this._dbFactory.Create();
                    try
                    {
                        LocalizationExport? localizationExport = new LocalizationExport()
                        {
                            Created = DateTime.UtcNow,
                            Prefix = arg.Prefix,
                            Definitions = new List<LbLocalisationKp>(),
                            Texts = new List<LbLocalisation>()
                        };

                        // AsNoTracking fits here because the rows are only read and mapped, never
                        // saved.
                        List<SYS_CUSTOMLOCALISATIONKP>? exportedTerms =
                            context.SYS_CUSTOMLOCALISATIONKP.AsNoTracking()
                                .Include(x => x.SYS_CUSTOMLOCALISATION)
                                .Where(x => x.PROPERTY == arg.Prefix)
                                .ToList();

                        foreach (SYS_CUSTOMLOCALISATIONKP? entry in exportedTerms)
                        {

                            LbLocalisationKp? localisationKp = Map.LbMapper.Map<LbLocalisationKp>(entry);
                            // The prefix and dot are removed from the term ID so an import can put
                            // a different prefix in front. Example: PROPERTY "Shop" and TERM_ID
                            // "Shop.Title" give "Title". Replace removes every occurrence, so
                            // "Shop.Shop.Title" also gives "Title".
                            string? prefix = localisationKp.PROPERTY + ".";
                            localisationKp.TERM_ID = localisationKp.TERM_ID.Replace(prefix, "");

                            localizationExport.Definitions.Add(localisationKp);

                            foreach (SYS_CUSTOMLOCALISATION? localisation in entry.SYS_CUSTOMLOCALISATION)
                            {
                                // Texts are flattened into one list; each keeps its header ID,
                                // which is how an import links it back to its definition.
                                LbLocalisation? sysLocalisation = Map.LbMapper.Map<LbLocalisation>(localisation);
                                localizationExport.Texts.Add(sysLocalisation);
                            }
                        }

                        string? serialized;
                        // A serialization failure gets its own catch so it is logged and returned
                        // as an Error<string>, just like a database failure in the outer catch.
                        try
                        {
                            serialized = JsonSerializer.Serialize(localizationExport);
                        }
                        catch (Exception exception)
                        {
                            this._logger.Error(exception);
                            return new Error<string>(exception);
                        }

                        return new Ok<string>(serialized);
                    }
                    finally
                    {
                        if (context != null)
                            await context.DisposeAsync();
                    }
                }
            }
            catch (Exception exception)
            {
                this._logger.Error(exception);
                return new Error<string>(exception);
            }
        }

        /// <summary>
        /// Returns one entry per standard text in the given language, labelled with the term ID of
        /// its header. Each custom text in that language is attached to the CustomLocalisationItems
        /// of the entries with the same term ID. A custom text whose term ID matches no standard
        /// entry in that language is not returned.
        /// </summary>
        public CustomLocalisationInfos GetAllLocalisations(string language)
        {
            CustomLocalisationInfos? result = new CustomLocalisationInfos();

            using (Entity? context = this._dbFactory.Create())
            {
                DbSet<SYS_LOCALISATIONKP>? localisationKps = context.SYS_LOCALISATIONKP;
                DbSet<SYS_CUSTOMLOCALISATIONKP>? customLocalisationKps = context.SYS_CUSTOMLOCALISATIONKP;
                Dictionary<Guid, string> termIds = new Dictionary<Guid, string?>();
                Dictionary<Guid, string> customTermIds = new Dictionary<Guid, string?>();

                // The header tables are read in full to map header IDs to term IDs in memory;
                // Dictionary.Add throws if the same header ID is met twice.
                localisationKps.ForEach(item =>
                {
                    termIds.Add(item.SYS_LOCALISATIONKP_ID, item.TERM_ID);
                });

                customLocalisationKps.ForEach(item =>
                {
                    customTermIds.Add(item.SYS_CUSTOMLOCALISATIONKP_ID, item.TERM_ID);
                });

                IQueryable<SYS_LOCALISATION>? localizations = context.SYS_LOCALISATION
                    .Where(item => item.SPRACHE == language);

                IQueryable<SYS_CUSTOMLOCALISATION>? customLocalizations = context.SYS_CUSTOMLOCALISATION
                    .Where(item => item.SPRACHE == language);


                // The standard texts and the custom texts below are both filtered by language.
                // Every text read is labelled with the requested language.
                localizations.AsEnumerable().ForEach(item =>
                {
                    CustomLocalisationInfo? info = SysLocalisationToCustomLocalisationInfo(item);

                    info.Language = language;

                    // A header ID missing from the map leaves TermId null, since TryGetValue sets
                    // the out value to its default.
                    termIds.TryGetValue(info.HeaderId, out string? termId);
                    info.TermId = termId;

                    result.Add(info);
                });


                customLocalizations.AsEnumerable().ForEach(item =>
                {
                    // Create localization
                    CustomLocalisationInfo? info = SysCustomLocalisationToCustomLocalisationInfo(item);
                    info.Language = language;

                    customTermIds.TryGetValue(info.HeaderId, out string? termId);
                    info.TermId = termId;

                    // Searches the entries already built from standard texts; with one standard
                    // text per term and language this attaches the custom text to exactly one
                    // entry.
                    result.Where(x => x.TermId.Equals(info.TermId, StringComparison.InvariantCulture))
                        .ForEach(x => x.CustomLocalisationItems.Add(info));
                });

                return result;
            }
        }

        /// <summary>
        /// Looks up a term ID without regard to case in both header tables. If only a custom header
        /// exists, the term is treated as a plugin term and built by GetPluginLocalisation.
        /// Otherwise it returns one entry per standard text in every language, with the custom
        /// texts of that term attached to each entry. Every entry is labelled with the termId as
        /// passed in, not as stored.
        /// </summary>
        public CustomLocalisationInfos GetLocalisation(string termId)
        {
            CustomLocalisationInfos? result = new CustomLocalisationInfos();

            using (Entity? context = this._dbFactory.Create())
            {
                // ToUpper on both sides makes the match case-insensitive. Example: "shop.title"
                // finds a header stored as "Shop.Title".
                Guid? sysLocalisationKpId = context.SYS_LOCALISATIONKP.AsNoTracking()
                    .FirstOrDefault(item => item.TERM_ID.ToUpper() == termId.ToUpper())?.SYS_LOCALISATIONKP_ID;

                IQueryable<SYS_LOCALISATION>? localizations = context.SYS_LOCALISATION
                    .Where(item => item.SYS_LOCALISATIONKP_ID == sysLocalisationKpId);

                Guid? sysCustomLocalisationKpId = context.SYS_CUSTOMLOCALISATIONKP.AsNoTracking()
                    .FirstOrDefault(item => item.TERM_ID.ToUpper() == termId.ToUpper())?.SYS_CUSTOMLOCALISATIONKP_ID;

                // A term with no standard header but a custom header has no standard entries to
                // attach custom texts to, so it is built from the custom texts alone.
                if (!sysLocalisationKpId.HasValue && sysCustomLocalisationKpId.HasValue)
                {
                    return GetPluginLocalisation(termId, sysCustomLocalisationKpId.Value);
                }

                IQueryable<SYS_CUSTOMLOCALISATION>? customLocalizations = context.SYS_CUSTOMLOCALISATION
                    .Where(item => item.SYS_CUSTOMLOCALISATIONKP_ID == sysCustomLocalisationKpId);
                localizations.AsEnumerable().ForEach(item =>
                {
                    // Create localization
                    CustomLocalisationInfo? info = SysLocalisationToCustomLocalisationInfo(item);
                    info.Language = item.SPRACHE;
                    info.TermId = termId;
                    result.Add(info);
                });


                customLocalizations.AsEnumerable().ForEach(item =>
                {
                    // Create localization
                    CustomLocalisationInfo? info = SysCustomLocalisationToCustomLocalisationInfo(item);
                    info.Language = item.SPRACHE;
                    info.TermId = termId;

                    // All entries share the same TermId here, so each custom text is added to
                    // every standard entry of the term, one per language. Example: two standard
                    // languages and one custom text give two entries, each listing that custom
                    // text.
                    result.Where(x => x.TermId.Equals(info.TermId, StringComparison.InvariantCulture))
                        .ForEach(x => x.CustomLocalisationItems.Add(info));
                });

                return result;
            }
        }

        /// <summary>
        /// Returns each distinct non-null PROPERTY value once, sorted, which gives the names of the
        /// plugin groups that exist.
        /// </summary>
        public async Task<List<string>> GetPluginLocalisationPrefixes()
        {
            await using (Entity? context = this._dbFactory.Create())
            {
                return await context.SYS_CUSTOMLOCALISATIONKP
                    .AsNoTracking()
                    .Where(x => x.PROPERTY != null)
                    .Select(x => x.PROPERTY)
                    .Distinct()
                    .OrderBy(x => x)
                    .ToListAsync();
            }
        }

        /// <summary>
        /// Returns one entry per header that has a prefix, whether or not a text in the requested
        /// language exists. Without such a text, Term, Language and PrimaryKey stay unset on the
        /// entry.
        /// </summary>
        public CustomLocalisationInfos GetPluginLocalisations(string language)
        {
            CustomLocalisationInfos? result = new CustomLocalisationInfos();

            using (Entity? context = this._dbFactory.Create())
            {
                List<SYS_CUSTOMLOCALISATIONKP>? exportedLocalisationItems = context.SYS_CUSTOMLOCALISATIONKP
                    .Include(x => x.SYS_CUSTOMLOCALISATION)
                    .Where(x => x.PROPERTY != null).ToList();

                foreach (SYS_CUSTOMLOCALISATIONKP? locKp in exportedLocalisationItems)
                {
                    CustomLocalisationInfo? localisation = new CustomLocalisationInfo
                    {
                        HeaderId = locKp.SYS_CUSTOMLOCALISATIONKP_ID,
                        Prefix = locKp.PROPERTY,
                        TermId = locKp.TERM_ID,
                        TermType = TermType.PluginLocalisation
                    };

                    // This match runs in memory on the loaded texts, so it is an exact,
                    // case-sensitive string comparison. When several texts share the language, the
                    // first one loaded is used.
                    SYS_CUSTOMLOCALISATION? child = locKp.SYS_CUSTOMLOCALISATION?.FirstOrDefault(x => x.SPRACHE == language);
                    if (child != null)
                    {
                        localisation.Term = child.TERM;
                        localisation.Language = child.SPRACHE;
                        localisation.PrimaryKey = child.SYS_CUSTOMLOCALISATION_ID;
                    }

                    result.Add(localisation);
                }

                return result;
            }
        }

        /// <summary>
        /// Saves one custom text and returns the term's fresh state through GetLocalisation. An
        /// empty Term deletes the text instead. An unknown HeaderId creates a new header with a new
        /// ID, and an unknown PrimaryKey and language pair creates a new text under that header.
        /// The new IDs are written back into info.
        /// </summary>
        public CustomLocalisationInfos SetLocalisation(CustomLocalisationInfo info)
        {
            if (string.IsNullOrEmpty(info.Term))
            {
                DeleteLocalisation(info);
                return GetLocalisation(info.TermId);
            }

            using (Entity? context = this._dbFactory.Create())
            {
                // The header is found only by ID, not by TermId. A caller that has no HeaderId for
                // an existing term gets a second header with the same term ID.
                SYS_CUSTOMLOCALISATIONKP? localisationKp = context.SYS_CUSTOMLOCALISATIONKP
                    .FirstOrDefault(item => item.SYS_CUSTOMLOCALISATIONKP_ID == info.HeaderId);
                if (localisationKp == null)
                {
                    localisationKp = new SYS_CUSTOMLOCALISATIONKP();
                    info.HeaderId = Guid.NewGuid();
                    localisationKp.SYS_CUSTOMLOCALISATIONKP_ID = info.HeaderId;
                    localisationKp.TERM_ID = info.TermId;
                    localisationKp.TRANSLATE_NOT = 0;
                    context.SYS_CUSTOMLOCALISATIONKP.Add(localisationKp);
                }


                // Both the key and the language, compared without case, must match. A key found
                // under another language leads to a new text, which keeps the other language's row
                // unchanged.
                SYS_CUSTOMLOCALISATION? localisation = context.SYS_CUSTOMLOCALISATION
                    .FirstOrDefault(item => item.SYS_CUSTOMLOCALISATION_ID == info.PrimaryKey && item.SPRACHE.ToUpper() == info.Language.ToUpper());
                if (localisation == null)
                {
                    localisation = new SYS_CUSTOMLOCALISATION();
                    info.PrimaryKey = Guid.NewGuid();
                    // Set again because the header may be an existing one whose ID differs from
                    // the value passed in.
                    info.HeaderId = localisationKp.SYS_CUSTOMLOCALISATIONKP_ID;
                    localisation.SYS_CUSTOMLOCALISATION_ID = info.PrimaryKey;
                    localisation.SYS_CUSTOMLOCALISATIONKP_ID = info.HeaderId;
                    localisation.SPRACHE = info.Language;
                    context.SYS_CUSTOMLOCALISATION.Add(localisation);
                }

                localisation.TERM = info.Term;
                context.SaveChanges();
                // The result is read again on a new context, so it shows what was saved, including
                // new IDs.
                return GetLocalisation(info.TermId);
            }
        }


        /// <summary>
        /// Works like SetLocalisation, except that a newly created header also gets info.Prefix as
        /// its PROPERTY, which makes it part of a plugin group. An existing header keeps its
        /// PROPERTY.
        /// </summary>
        public CustomLocalisationInfos SetPluginLocalisation(CustomLocalisationInfo info)
        {
            if (string.IsNullOrEmpty(info.Term))
            {
                // The deleted term is reloaded through GetLocalisation, which falls back to
                // GetPluginLocalisation while a custom header without a standard header still
                // exists.
                DeleteLocalisation(info);
                return GetLocalisation(info.TermId);
            }

            using (Entity? context = this._dbFactory.Create())
            {
                SYS_CUSTOMLOCALISATIONKP? localisationKp = context.SYS_CUSTOMLOCALISATIONKP
                    .FirstOrDefault(x => x.SYS_CUSTOMLOCALISATIONKP_ID == info.HeaderId);

                if (localisationKp == null)
                {
                    localisationKp = new SYS_CUSTOMLOCALISATIONKP();
                    info.HeaderId = Guid.NewGuid();
                    localisationKp.SYS_CUSTOMLOCALISATIONKP_ID = info.HeaderId;
                    localisationKp.TERM_ID = info.TermId;
                    localisationKp.TRANSLATE_NOT = 0;
                    localisationKp.PROPERTY = info.Prefix;

                    context.SYS_CUSTOMLOCALISATIONKP.Add(localisationKp);
                }


                SYS_CUSTOMLOCALISATION? localisation = context.SYS_CUSTOMLOCALISATION
                    .FirstOrDefault(item => item.SYS_CUSTOMLOCALISATION_ID == info.PrimaryKey && item.SPRACHE.ToUpper() == info.Language.ToUpper());
                if (localisation == null)
                {
                    localisation = new SYS_CUSTOMLOCALISATION();
                    info.PrimaryKey = Guid.NewGuid();
                    info.HeaderId = localisationKp.SYS_CUSTOMLOCALISATIONKP_ID;
                    localisation.SYS_CUSTOMLOCALISATION_ID = info.PrimaryKey;
                    localisation.SYS_CUSTOMLOCALISATIONKP_ID = info.HeaderId;
                    localisation.SPRACHE = info.Language;
                    context.SYS_CUSTOMLOCALISATION.Add(localisation);
                }

                localisation.TERM = info.Term;
                context.SaveChanges();
                return GetLocalisation(info.TermId);
            }
        }

        /// <summary>
        /// Builds one entry per custom text of a plugin header, in any language. Each entry also
        /// lists itself as its only custom item, so callers get the same nesting as
        /// GetLocalisation, which nests custom texts under standard entries. The prefix is the part
        /// of termId before the first dot. Example: "Shop.Title" gives "Shop", and a term ID
        /// without a dot gives the whole ID.
        /// </summary>
        private CustomLocalisationInfos GetPluginLocalisation(string termId, Guid kpId)
        {
            using (Entity? context = this._dbFactory.Create())
            {
                IQueryable<SYS_CUSTOMLOCALISATION>? customLocalizations =
                    context.SYS_CUSTOMLOCALISATION.AsNoTracking().Where(item => item.SYS_CUSTOMLOCALISATIONKP_ID == kpId);

                CustomLocalisationInfos? result = new CustomLocalisationInfos();
                foreach (SYS_CUSTOMLOCALISATION? item in customLocalizations)
                {
                    CustomLocalisationInfo? localisation = new CustomLocalisationInfo
                    {
                        PrimaryKey = item.SYS_CUSTOMLOCALISATION_ID,
                        HeaderId = item.SYS_CUSTOMLOCALISATIONKP_ID,
                        TermId = termId,
                        Term = item.TERM,
                        Prefix = termId.Split('.').FirstOrDefault(),
                        Language = item.SPRACHE,
                        CustomLocalisationItems = new CustomLocalisationInfos
                        {
                            new CustomLocalisationInfo
                            {
                                // Mirrors the outer entry's key, header, text and language. It
                                // only adds TermType, and leaves out TermId and Prefix.
                                PrimaryKey = item.SYS_CUSTOMLOCALISATION_ID,
                                HeaderId = item.SYS_CUSTOMLOCALISATIONKP_ID,
                                Term = item.TERM,
                                Language = item.SPRACHE,
                                TermType = TermType.PluginLocalisation
                            }
                        },
                        TermType = TermType.PluginLocalisation
                    };

                    result.Add(localisation);
                }


                return result;
            }
        }

        /// <summary>
        /// Imports a JSON export into the custom tables. The checks run in order: JSON present,
        /// parsed, not null, and a prefix to use. Any failure returns an Error result before
        /// anything is written.
        /// </summary>
        public async Task<Result> ImportPluginLocalisations(ImportPluginLocaltisationsArgs arg)
        {
            try
            {
                using (this._logwatch.Create("Imported plugin terms"))
                {
                    if (arg.JsonData.IsNullOrEmpty())
                    {
                        return new Error("NoDataProvided", "Must provide exported data as JSON string");
                    }

                    LocalizationExport? localizationExport;
                    try
                    {
                        // ReferenceHandler.Preserve makes the reader accept the $id and $ref
                        // metadata properties; JSON without them is still read as plain objects.
                        JsonSerializerOptions? serializeOptions = new JsonSerializerOptions
                        {
                            ReferenceHandler = ReferenceHandler.Preserve
                        };
                        localizationExport = JsonSerializer.Deserialize<LocalizationExport>(arg.JsonData, serializeOptions);
                    }
                    catch (Exception exception)
                    {
                        this._logger.Error(exception);
                        return new Error(exception);
                    }

                    if (localizationExport == null)
                    {
                        return new Error("SerializationError", "Cannot deserilialize localisation file");
                    }



                    // An overwrite prefix that is present wins over the prefix in the file. An
                    // empty overwrite prefix counts as absent, so the file's prefix is kept.
                    string? prefix = arg.OverwritePrefix.IsNullOrEmpty() ? localizationExport.Prefix : arg.OverwritePrefix;

                    // Importing under a new prefix gives every header and text a fresh ID. The
                    // rows are then added next to the group the file came from, instead of
                    // matching and overwriting its rows by ID.
                    if (!arg.OverwritePrefix.IsNullOrEmpty() && arg.OverwritePrefix != localizationExport.Prefix)
                    {
                        AssignNewIDs(localizationExport);
                    }

                    // Reached when the file's prefix is null and no overwrite prefix was given, so
                    // a term ID cannot be built.
                    if (prefix == null)
                    {
                        return new Error("InvalidLocalizationFile",
                            "The localization file does not contain a translation prefix");
                    }

                    // A clean import deletes the target group in the same transaction as the new
                    // rows are added. If the save fails, the group stays as it was.
                    return await SaveExportedCustomLocalizations(localizationExport, prefix, arg.CleanImport).ConfigureAwait(false);
                }
            }
            catch (Exception exception)
            {
                this._logger.Error(exception);
                return new Error(exception);
            }
        }

        /// <summary>
        ///     Ensures that the file cannot overwrite existing translations from the other file
        /// </summary>
        /// <param name="export">The localization export</param>
        /// <remarks>This only works within the plugin translations
        ///     Import of plugin after base translations should work as terms are normally unique name spaces</remarks>
        private static void AssignNewIDs(LocalizationExport export)
        {
            // Each definition gets one new ID, which every text linked to it also receives, so the
            // link between header and texts is kept.
            foreach (LbLocalisationKp definition in export.Definitions)
            {
                Guid newId = Guid.NewGuid();
                // The texts are matched by the definition's old ID, so they must be rewritten
                // before the definition's own ID changes.
                foreach (LbLocalisation localisation in export.Texts.Where(x =>
                             x.SYS_LOCALISATIONKP_ID == definition.SYS_LOCALISATIONKP_ID))
                {
                    localisation.SYS_LOCALISATION_ID = Guid.NewGuid();
                    localisation.SYS_LOCALISATIONKP_ID = newId;
                }

                definition.SYS_LOCALISATIONKP_ID = newId;
            }
        }

        /// <summary>
        /// Language and TermId are left unset; the callers fill them in.
        /// </summary>
        private CustomLocalisationInfo SysLocalisationToCustomLocalisationInfo(SYS_LOCALISATION item)
        {
            return new CustomLocalisationInfo
            {
                PrimaryKey = item.SYS_LOCALISATION_ID,
                HeaderId = item.SYS_LOCALISATIONKP_ID,
                Term = item.TERM,
                TermType = TermType.Localisation
            };
        }

        /// <summary>
        /// Builds the same shape as the standard mapping, but marked as a custom text.
        /// </summary>
        private CustomLocalisationInfo SysCustomLocalisationToCustomLocalisationInfo(SYS_CUSTOMLOCALISATION item)
        {
            return new CustomLocalisationInfo
            {
                PrimaryKey = item.SYS_CUSTOMLOCALISATION_ID,
                HeaderId = item.SYS_CUSTOMLOCALISATIONKP_ID,
                Term = item.TERM,
                TermType = TermType.CustomLocalisation
            };
        }

        /// <summary>
        /// Removes the custom text with the given PrimaryKey and, when it was the header's last
        /// text, the header too. Nothing is done for an unknown key apart from that header check.
        /// </summary>
        private void DeleteLocalisation(CustomLocalisationInfo customLocalisationInfo)
        {
            using (Entity? context = this._dbFactory.Create())
            {
                SYS_CUSTOMLOCALISATION? localisation = context.SYS_CUSTOMLOCALISATION
                    .FirstOrDefault(item => item.SYS_CUSTOMLOCALISATION_ID == customLocalisationInfo.PrimaryKey);
                if (localisation != null)
                {
                    context.SYS_CUSTOMLOCALISATION.Remove(localisation);
                }

                // Count queries the database, where the text marked for removal still exists until
                // SaveChanges. A count of 1 therefore means the text being removed is the only one
                // left. Example: a header with two texts counts 2 and is kept; with one text it
                // counts 1 and is removed along with it.
                int rowNumber = context.SYS_CUSTOMLOCALISATION.Where(item =>
                        item.SYS_CUSTOMLOCALISATIONKP_ID == customLocalisationInfo.HeaderId)
                    .Count();

                if (rowNumber == 1)
                {
                    SYS_CUSTOMLOCALISATIONKP? kp = context.SYS_CUSTOMLOCALISATIONKP.FirstOrDefault(item =>
                        item.SYS_CUSTOMLOCALISATIONKP_ID == customLocalisationInfo.HeaderId);
                    if (kp != null)
                    {
                        context.SYS_CUSTOMLOCALISATIONKP.Remove(kp);
                    }
                }

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Writes the headers and texts of an export under the given prefix inside one database
        /// transaction. Headers are matched by ID or by full term ID, and texts by their own ID
        /// together with their header ID. A match is updated; otherwise a new row is added with the
        /// IDs taken from the file.
        /// </summary>
        private static async Task<Result> SaveExportedCustomLocalizations(LocalizationExport export, string prefix, bool cleanImport)
        {
            try
            {
                // This context is constructed directly instead of through _dbFactory.
                Entity? context = new Entity();
                try
                {
                    // Disposing the transaction without a commit rolls it back, so an exception in
                    // the steps below undoes the clean-import deletion already saved.
                    await using IDbContextTransaction transaction = await context.Database.BeginTransactionAsync().ConfigureAwait(false);
                    if (cleanImport)
                    {
                        RemovePluginLocalisationGroup(context, prefix);
                        await context.SaveChangesAsync().ConfigureAwait(false);
                        // Clearing the tracker drops the deleted rows, so rows added below with
                        // the same IDs are not tracked alongside them.
                        context.ChangeTracker.Clear();
                    }

                    foreach (LbLocalisationKp? definiton in export.Definitions)
                    {
                        // Puts the prefix back in front of the short term ID the export holds.
                        // Example: prefix "Shop" and "Title" give "Shop.Title".
                        string? termId = prefix + "." + definiton.TERM_ID;
                        // This query reads the database, so a header added earlier in this loop
                        // and not yet saved is not found here.
                        SYS_CUSTOMLOCALISATIONKP? kp = context.SYS_CUSTOMLOCALISATIONKP
                            .FirstOrDefault(x =>
                                x.SYS_CUSTOMLOCALISATIONKP_ID == definiton.SYS_LOCALISATIONKP_ID
                                || x.TERM_ID == termId);

                        if (kp == null)
                        {
                            kp = new SYS_CUSTOMLOCALISATIONKP
                            {
                                SYS_CUSTOMLOCALISATIONKP_ID = definiton.SYS_LOCALISATIONKP_ID,
                                TERM_ID = termId,
                                TRANSLATE_NOT = 0
                            };
                            context.SYS_CUSTOMLOCALISATIONKP.Add(kp);
                        }

                        // Set on found headers as well as new ones, so a header matched by term ID
                        // is moved into the import's group.
                        kp.PROPERTY = prefix;
                        kp.CHG_DATE = DateTime.UtcNow;
                    }

                    foreach (LbLocalisation? text in export.Texts)
                    {
                        // A text whose ID exists under a different header does not match, so a new
                        // text with the file's ID is added.
                        SYS_CUSTOMLOCALISATION? localisation = context.SYS_CUSTOMLOCALISATION
                            .FirstOrDefault(x => x.SYS_CUSTOMLOCALISATION_ID == text.SYS_LOCALISATION_ID
                                                 && x.SYS_CUSTOMLOCALISATIONKP_ID ==
                                                 text.SYS_LOCALISATIONKP_ID);
                        if (localisation == null)
                        {
                            localisation = new SYS_CUSTOMLOCALISATION()
                            {
                                SYS_CUSTOMLOCALISATION_ID = text.SYS_LOCALISATION_ID,
                                SYS_CUSTOMLOCALISATIONKP_ID = text.SYS_LOCALISATIONKP_ID
                            };
                            context.SYS_CUSTOMLOCALISATION.Add(localisation);
                        }

                        localisation.TERM = text.TERM;
                        localisation.STATUS = text.STATUS;
                        localisation.SPRACHE = text.SPRACHE;
                        localisation.CHG_DATE = DateTime.UtcNow;
                    }

                    // Headers and texts are saved together in one call. If the save fails, none of
                    // the imported rows are written and a clean import's deletion is rolled back.
                    await context.SaveChangesAsync().ConfigureAwait(false);
                    await transaction.CommitAsync().ConfigureAwait(false);
                    return new Ok();
                }
                finally
                {
                    if (context != null)
                        await context.DisposeAsync();
                }
            }
            catch (Exception exception)
            {
                // The exception is returned as an Error result without being logged in this
                // method.
                return new Error(exception);
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Used to create a new context on each call; no context is kept in this service.
        /// </summary>
        private readonly LeegooContextFactory _dbFactory;
        private readonly ILogger _logger;
        /// <summary>
        /// Supplies the disposable scopes that wrap each plugin operation, each labelled with the
        /// term or prefix it handles.
        /// </summary>
        private readonly ILogwatchService _logwatch;

        #endregion
    }
}
