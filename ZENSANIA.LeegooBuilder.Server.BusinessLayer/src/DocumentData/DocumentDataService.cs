/*
 * Loads and saves stored Word document binaries by document kind and id, works out the language
 * options for a proposal, lists substitution fields, and reads localised field lists for the
 * calculation editor. Loading a binary goes through several steps: fetch the stored bytes, fall
 * back to an empty style-template document for some kinds, append the stored content to a
 * reference document, clear the page setup, and restyle the result. Each synchronous method only
 * runs its async counterpart through SynchronousAsyncRunner. Exceptions are caught, logged and
 * returned as a failed Result instead of being thrown.
 */
using System.Linq;
using Aspose.Words;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SubstitutionService;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.SubstitutionClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using NLog;
using SaveFormat = ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SaveFormat;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentData;

public class DocumentDataService : Automapper.ServiceWithIdentityCheck.ServiceBase, IDocumentDataService
{
    private readonly ICompaniesAndPersonsService _companiesAndPersonsService;
    private readonly LeegooContextFactory        _dbFactory;
    private readonly ILogger _logger;

    /// <summary>
    /// Kinds whose page setup is cleared both on load and before save, so stored and returned
    /// binaries of these kinds carry no page setup.
    /// </summary>
    private static readonly HashSet<DocumentKind> KindsWithoutPageSetup = new()
    {
        DocumentKind.Unknown,
        DocumentKind.IntGutachten,
        DocumentKind.DevPlan,
        DocumentKind.Kalkulation,
        DocumentKind.Konstruktionsbeschreibung
    };

    /// <summary>
    /// Kinds that get an empty style-template document when nothing is stored, and whose loaded
    /// result is restyled with ApplyStyleTemplateAsync; five kinds are in both sets.
    /// </summary>
    private static readonly HashSet<DocumentKind> KindsWithStyleTemplate = new()
    {
        DocumentKind.Unknown,
        DocumentKind.ProposalLongtitle,
        DocumentKind.IntGutachten,
        DocumentKind.DevPlan,
        DocumentKind.KalkZuValuCalcs,
        DocumentKind.Geheimhaltung,
        DocumentKind.Kalkulation,
        DocumentKind.Konstruktionsbeschreibung
    };

    private readonly IProposalService         _proposalService;
    private readonly DocumentCreatorRepository _repository;
    private readonly ISubstitutionService      _substitutionService;
    private readonly ISysCodesService          _sysCodesService;
    private readonly ISysProfileService        _sysProfileService;
    private readonly ISysSettingsService       _sysSettingsService;

    public DocumentDataService(
        DocumentCreatorRepository repository,
        IProposalService proposalService,
        LeegooContextFactory dbFactory,
        IIdentityService identityService,
        ISubstitutionService substitutionService,
        ICompaniesAndPersonsService companiesAndPersonsService,
        ISysProfileService sysProfileService,
        ISysCodesService sysCodesService,
        ISysSettingsService sysSettingsService)
        : base(identityService)
    {
        _repository = repository;
        _proposalService = proposalService;
        _dbFactory = dbFactory;
        _substitutionService = substitutionService;
        _companiesAndPersonsService = companiesAndPersonsService;
        _sysProfileService = sysProfileService;
        _sysCodesService = sysCodesService;
        _sysSettingsService = sysSettingsService;
        _logger = LogManager.GetCurrentClassLogger();
    }

    public Result<List<VKFieldInfo>> LoadAvailableVKFields(LoadDataSourceArgs args)
    {
        return SynchronousAsyncRunner.Run(() => LoadAvailableVKFieldsAsync(args));
    }

    public async Task<Result<List<VKFieldInfo>>> LoadAvailableVKFieldsAsync(LoadDataSourceArgs args)
    {
        // Selects the rows whose class name is "ConfigurationItem.VKFields".
        return await SelectVKFieldInfos(args, "VKFields");
    }

    public Result<List<VKFieldInfo>> LoadAvailableVKTextFields(LoadDataSourceArgs args)
    {
        return SynchronousAsyncRunner.Run(() => LoadAvailableVKTextFieldsAsync(args));
    }

    public async Task<Result<List<VKFieldInfo>>> LoadAvailableVKTextFieldsAsync(LoadDataSourceArgs args)
    {
        return await SelectVKFieldInfos(args, "VKText");
    }

    public Result<byte[]> LoadBinaries(LoadBinariesArgs args)
    {
        return SynchronousAsyncRunner.Run(() => LoadBinariesAsync(args));
    }

    public async Task<Result<byte[]>> LoadBinariesAsync(LoadBinariesArgs args)
    {
        try
        {
            // An empty ID returns the error code before any repository access, even when a
            // ReferenceID is supplied.
            if (args.ID == Guid.Empty)
            {
                return new Error<byte[]>("NoDataProvided");
            }

            byte[]? bytes = await _repository.LoadBinaries(args.Kind, args.ID);

            // Clearing all sections keeps the template's styles but no body content, which gives
            // an empty, styled Docx as the starting document.
            if (bytes == null && KindsWithStyleTemplate.Contains(args.Kind))
            {
                Document styleTemplate = await _repository.LoadStyleTemplateAsync(false).ConfigureAwait(false);
                styleTemplate.Sections.Clear();

                bytes = styleTemplate.ToByteArray(
                    SaveFormat.Docx
                );
            }

            if (args.ReferenceID.HasValue)
            {
                // A reference equal to ID is skipped, so a document is never appended to itself.
                if (args.ReferenceID.Value != args.ID)
                {
                    byte[]? referenceBytes = await _repository.LoadBinaries(args.Kind, args.ReferenceID.Value);

                    if (referenceBytes != null)
                    {
                        // The reference document becomes the target, and the stored content is
                        // appended after its body using the destination styles, so the reference
                        // formatting wins; if nothing is stored, the result is the reference
                        // alone, and if the reference has no bytes this step leaves bytes
                        // unchanged.
                        Document target = new(new MemoryStream(referenceBytes));

                        if (bytes != null)
                        {
                            Document source = new(new MemoryStream(bytes));
                            target.AppendBodyContent(source, ImportFormatMode.UseDestinationStyles, new ImportFormatOptions { SmartStyleBehavior = false });
                        }

                        bytes = target.ToByteArray(SaveFormat.Doc);
                    }
                }
            }

            if (bytes != null && KindsWithoutPageSetup.Contains(args.Kind))
            {
                Document doc = new(new MemoryStream(bytes));
                doc.ClearPageSetup();
                bytes = doc.ToByteArray(SaveFormat.Doc);
            }

            // Reached only for kinds outside KindsWithStyleTemplate with neither stored nor
            // reference bytes, because the template fallback always fills bytes for the other
            // kinds; the result is a success carrying null.
            if (bytes == null)
            {
                return new Ok<byte[]>(null);
            }

            // These kinds are returned without restyling, in whatever format the repository or the
            // reference merge produced.
            if (!KindsWithStyleTemplate.Contains(args.Kind))
            {
                return bytes;
            }

            // The bytes are parsed again so the style template can be applied to the final merged
            // and page-cleared content, then saved as Doc.
            Document finalDoc = new(new MemoryStream(bytes));
            await _repository.ApplyStyleTemplateAsync(finalDoc, StyleTemplateSettings.None);

            return finalDoc.ToByteArray(
                SaveFormat.Doc
            );
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return ex;
        }
    }

    public Result<LanguageOptions> LoadLanguageDefaults(LoadLanguageDefaultsArgs args)
    {
        return SynchronousAsyncRunner.Run(() => LoadLanguageDefaultsAsync(args));
    }

    public async Task<Result<LanguageOptions>> LoadLanguageDefaultsAsync(LoadLanguageDefaultsArgs args)
    {
        try
        {
            // Values supplied by the client take precedence: First, Second and Culture are each
            // filled below only while still null or empty.
            LanguageOptions result = args.ClientPreferences ?? new LanguageOptions(null, null, null);

            (Error? error, Proposal? proposal) = await _proposalService.GetProposalAsync(new GetProposalArgs(args.ProposalID, ProposalLoadingFlags.AllProperties));

            if (error is not null)
            {
                return error;
            }

            string defaultLanguage = _sysSettingsService.GetDefaultLanguage();

            // These language codes are fetched in the system default language; proposal and
            // customer languages are matched against their ShortText.
            DataAccess.Core.Global.SysCodes languages = _sysCodesService.GetSysCodes("SPRACHESYS", defaultLanguage);

            RegionProfiles profiles = _sysProfileService.LoadRegionProfiles();

            // First is resolved in this order: proposal Language1, then the language of the
            // customer company (Company2ID), then the login language. Matching is by prefix:
            // Language1 "E" picks the first code whose ShortText starts with "E", and if no code
            // matches, First stays null and the next source is tried.
            if (result.First.IsNullOrEmpty() && proposal.Language1 is not null)
            {
               result = result with { First = languages.FirstOrDefault(x => x.ShortText.StartsWith(proposal.Language1))?.ShortText };
            }

            if (result.First.IsNullOrEmpty())
            {
                if (proposal.Company2ID.HasValue)
                {
                    (error, CompanyItem? customer) = await _companiesAndPersonsService.LoadCompanyAsync(new LoadCompanyParameter { InternalCompanyID = proposal.Company2ID });

                    // A failed company load aborts the whole method with that error, even though
                    // later fallbacks could still supply a language.
                    if (error is not null)
                    {
                        return error;
                    }

                    if (customer.Language is not null)
                    {
                        result = result with { First = languages.FirstOrDefault(x => x.ShortText.StartsWith(customer.Language))?.ShortText };
                    }
                }
            }

            if (result.First.IsNullOrEmpty())
            {
                result = result with { First = IdentityService.LoginLanguage };
            }

            // Second uses proposal Language2 by the same prefix match, then falls back to the
            // system default language, not the login language.
            if (result.Second.IsNullOrEmpty() && proposal.Language2 is not null)
            {
                result = result with { Second = languages.FirstOrDefault(x => x.ShortText.StartsWith(proposal.Language2))?.ShortText };
            }

            if (result.Second.IsNullOrEmpty())
            {
                result = result with { Second = defaultLanguage };
            }

            if (result.Culture.IsNullOrEmpty())
            {
                // A region profile is matched by Name equal to First, so in that case Culture
                // takes the value of First; otherwise it falls back to the IETF tag of the login
                // culture.
                string culture = profiles.FirstOrDefault(x => x.Name == result.First)?.Name ?? IdentityService.LoginCulture.IetfLanguageTag;
                result = result with { Culture = culture };
            }

            return result;
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return ex;
        }
    }

    public Result<List<SubstitutionField>> LoadSupportedSubstitutionFields(RequestedObject requestedObjects = RequestedObject.Proposal | RequestedObject.User)
    {
        try
        {
            SubstitutionFields result = _substitutionService.SupportedSubstitutionFields(requestedObjects);
            // Removes every field under Proposal.Project. and any field whose name contains
            // .Creator. or .Modifier., so callers never see these fields.
            result.RemoveWhere(x => x.Name.StartsWith("Proposal.Project.") || x.Name.Contains(".Creator.") || x.Name.Contains(".Modifier."));
            return new Ok<List<SubstitutionField>>(result);
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return new Error<List<SubstitutionField>>(ex, false);
        }
    }

    public Result SaveBinaries(SaveBinariesArgs args)
    {
        return SynchronousAsyncRunner.Run(() => SaveBinariesAsync(args));
    }

    public async Task<Result> SaveBinariesAsync(SaveBinariesArgs args)
    {
        try
        {
            // This is the same page-setup clearing as on load; the cleaned Doc bytes are written
            // back into the caller's args object. Null bytes are passed to the repository
            // unchanged.
            if (args.Bytes != null && KindsWithoutPageSetup.Contains(args.Kind))
            {
                Document doc = new(new MemoryStream(args.Bytes));
                doc.ClearPageSetup();
                args.Bytes = doc.ToByteArray(SaveFormat.Doc);
            }

            await _repository.SaveBinaries(args.Kind, args.ID, args.Bytes);

            return new Ok();
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return new Error(ex, false);
        }
    }

    private async Task<Result<List<VKFieldInfo>>> SelectVKFieldInfos(LoadDataSourceArgs args, string propertyName)
    {
        try
        {
            using Entity context = _dbFactory.Create();

            // DisplayText first holds PROPERTYNAME, which serves as the localisation term id. The
            // rows are limited to the CalculationEditor module and the class
            // "ConfigurationItem.{propertyName}", and are ordered by POSI.
            List<VKFieldInfo> result = await context.SYS_CUSTOMIZEAVAILABLE.AsNoTracking()
                .Where(x => x.MODNAME == "CalculationEditor" && x.CLASSNAME == string.Format("ConfigurationItem.{0}", propertyName))
                .OrderBy(x => x.POSI)
                .Select(x => new VKFieldInfo { FieldName = x.FIELDNAME, DisplayText = x.PROPERTYNAME })
                .ToListAsync().ConfigureAwait(false);

            // An explicit language in args overrides the login language for the translations.
            string language = args.Language ?? IdentityService.LoginLanguage;

            HashSet<string> termIds = result.Select(x => x.DisplayText).ToHashSet();

            // Maps each term id to its term in the chosen language, or to null when no translation
            // in that language exists; a duplicate TERM_ID makes ToDictionaryAsync throw, which
            // ends in the catch below.
            Dictionary<string, string> localisation = await context.SYS_CUSTOMLOCALISATIONKP.AsNoTracking().Include(x => x.SYS_CUSTOMLOCALISATION)
                .Where(x => termIds.Contains(x.TERM_ID))
                .ToDictionaryAsync(
                    x => x.TERM_ID,
                    x => x.SYS_CUSTOMLOCALISATION.FirstOrDefault(y => y.SPRACHE == language)?.TERM
                );

            foreach (VKFieldInfo fieldInfo in result)
            {
                // A term id with an entry replaces DisplayText even when the mapped value is null;
                // ids without an entry keep the raw PROPERTYNAME.
                if (localisation.TryGetValue(fieldInfo.DisplayText, out string? localValue))
                {
                    fieldInfo.DisplayText = localValue;
                }
            }

            return result;
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return ex;
        }
    }
}
