/*
 * Translates term IDs into text for a language, using a per-language dictionary held in the global
 * cache region "terms" and loaded from the standard and custom localisation tables. Synchronous
 * methods run their async counterparts through SynchronousAsyncRunner, and every translation goes
 * through TranslateWithResultAsync, which resolves the language, gets the dictionary from
 * GetDictionaryAsync (loading it with LoadDictionaryAsync on a cache miss) and returns the text or
 * the term wrapped in asterisks. Unknown terms collect in a sorted set shared by all calls and are
 * written to a log file under a semaphore. ClearCacheAsync drops one language or the whole region
 * so the next lookup reloads from the database.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using static ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using NLog;
using Task = System.Threading.Tasks.Task;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
    [IsScriptRelevant]
    public class TranslatorService : ITranslatorService, IHostableService
    {
        #region Fields

        /// <summary>
        /// A count of one makes this an await-friendly mutual-exclusion lock around _unknownIDs and
        /// the log file write.
        /// </summary>
        private readonly SemaphoreSlim _unknownIdsLock = new SemaphoreSlim(1, 1);

        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Holds every missing term reported during the service's lifetime, sorted and without
        /// duplicates, and is written out in full to the log file.
        /// </summary>
        private readonly SortedSet<string> _unknownIDs = [];
        private const string TermsRegion = "terms";
        private readonly ICachingService _cachingService;
        private readonly LeegooContextFactory _dbFactory;
        private readonly IIdentityService _identityService;
        /// <summary>
        /// Set while LoadDictionaryAsync runs; GetDictionaryAsync waits on it before its cache
        /// lookup.
        /// </summary>
        private bool _isLoading;
        #endregion

        public TranslatorService(ICachingService cachingService, LeegooContextFactory dbFactory, IIdentityService identityService)
        {
            _cachingService = cachingService;
            _dbFactory = dbFactory;
            _identityService = identityService;
        }

        public Result ClearCache(string? language = null)
        {
            return SynchronousAsyncRunner.Run(() => ClearCacheAsync(language));
        }
        public Task<Result> ClearCacheAsync(string? language = null)
        {
            try
            {
                if (language != null)
                {
                    // Must match the "Terms-" + language key built by GetDictionaryAsync and
                    // WarmUpTranslationsAsync, or the cached dictionary stays in place; "de" gives
                    // "Terms-de".
                    string key = "Terms-" + language;
                    _cachingService.GlobalData.Clear(key, TermsRegion);
                }
                else
                {
                    _cachingService.GlobalData.ClearRegion(TermsRegion);
                }
                return Task.FromResult<Result>(new Ok());
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error while clearing cache");
                return Task.FromResult<Result>(new Error(ex));
            }
        }

        public string? Translate(string term, string? language = null, bool? termsOnlyMode = false, bool loggingActive = true)
        {
            var result = SynchronousAsyncRunner.Run(() => TranslateAsync(term, language, termsOnlyMode, loggingActive));
            // A null value is replaced by the term wrapped in asterisks, the same marker used for
            // unknown terms.
            return result ?? "*" + term + "*";
        }
        public async Task<string?> TranslateAsync(string term, string? language = null, bool? termsOnlyMode = false, bool loggingActive = true)
        {
            // The error part is discarded, so callers see only the text, which can be null.
            var (_, value) = await TranslateWithResultAsync(term, language, termsOnlyMode, loggingActive);
            return value;
        }

        public async Task<(bool success, string? text)> TryTranslate(string term, string? language = null, bool? termsOnlyMode = null, bool loggingActive = true)
        {
            var (error, res) = await TranslateWithResultAsync(term, language, termsOnlyMode, loggingActive);
            if (error is not null)
                return (false, res);
            // Success needs text that does not start with '*', so unknown terms and termsOnlyMode
            // results report false, as would a stored translation that itself begins with an
            // asterisk.
            return (res is not null && (!res.StartsWith('*')), res);
        }
        public string Translate(string term, object arg)
        {
            // The translation serves as the format string, so placeholders such as {0} in the
            // stored text are filled from arg.
            return string.Format(Translate(term), arg);
        }
        public string Translate(string term, object[] args)
        {
            return string.Format(Translate(term), args);
        }
        public async Task WarmUpTranslationsAsync(string? language = null)
        {
            if (language == null)
            {
                language = _identityService.LoginLanguage;
            }
            string key = "Terms-" + language;
            // The factory runs only when the key has no cached entry; the key matches the one used
            // by lookups, so later translations use the preloaded dictionary.
            _ = await _cachingService.GlobalData.Get(key, async () => await LoadDictionaryAsync(language), TermsRegion);
            _logger.Info("Translation dictionary for language '{language}' was preloaded.", language);
        }

        #region Private

        private async Task<Result<IDictionary<string, string>>> GetDictionaryAsync(string? language = null)
        {
            try
            {
                // The login language can itself be null or empty, which the next check turns into
                // an error.
                language ??= _identityService.LoginLanguage;

                if (language.IsNullOrEmpty())
                    return new Error("Language parameter is null or empty");

                string key = "Terms-" + language;
                // Waits, with a ten second limit, for a dictionary load already in progress to
                // finish.
                await TaskHelpers.WaitForCondition(() => !_isLoading, TimeSpan.FromSeconds(10));
                var res = await _cachingService.GlobalData.Get(key, delegate
                {
                    return LoadDictionaryAsync(language);
                }, TermsRegion);
                // The flag is set by LoadDictionaryAsync, which only runs on a cache miss, clears it
                // when it finishes, and is cleared here again after the cache lookup returns.
                _isLoading = false;
                if (res == null)
                {
                    // A missing cached value becomes an empty dictionary, so every term is then
                    // handled as unknown instead of failing.
                    res = [];
                }
                return new Ok<IDictionary<string, string>>((IDictionary<string, string>)res);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error while loading dictionary");
                return new Error(ex);
            }
        }

        private async Task<Dictionary<string, string>> LoadDictionaryAsync(string language)
        {
            _isLoading = true;
            try
            {
                await using Entity context = _dbFactory.Create();
                Dictionary<string, string>? result;
                // Standard and custom rows for the language are merged, grouped by TermId and
                // ordered so the custom row comes first; if "Save" has standard "Speichern" and
                // custom "Sichern", the dictionary holds "Sichern". Grouping also keeps the
                // dictionary keys unique.
                result = await (from kp in context.SYS_LOCALISATIONKP
                                join pos in context.SYS_LOCALISATION on kp.SYS_LOCALISATIONKP_ID equals pos.SYS_LOCALISATIONKP_ID
                                where pos.SPRACHE == language
                                select new { TermId = kp.TERM_ID, Term = pos.TERM, IsCustom = false })
                                .Union(from kp in context.SYS_CUSTOMLOCALISATIONKP
                                       join pos in context.SYS_CUSTOMLOCALISATION on kp.SYS_CUSTOMLOCALISATIONKP_ID equals pos.SYS_CUSTOMLOCALISATIONKP_ID
                                       where pos.SPRACHE == language
                                       select new { TermId = kp.TERM_ID, Term = pos.TERM, IsCustom = true })
                    .GroupBy(x => x.TermId)
                    .Select(g => g.OrderByDescending(x => x.IsCustom).First())
                    .ToDictionaryAsync(x => x.TermId!, x => x.Term!);

                return result;
            }
            finally
            {
                // Runs even when the query throws, so the flag does not stay set.
                _isLoading = false;
            }
        }

        private async Task<Result<string>> TranslateWithResultAsync(string term, string? language = null, bool? termsOnlyMode = false, bool loggingActive = true)
        {
            try
            {
                language ??= _identityService.LoginLanguage;
                if (string.IsNullOrEmpty(term))
                {
                    return new Error("Term parameter is null or empty");
                }
                // A true value returns the marker before any dictionary is loaded, showing raw
                // term IDs.
                if (termsOnlyMode.GetValueOrDefault())
                {
                    return "*" + term + "*";
                }
                var (err, dictionary) = await GetDictionaryAsync(language);
                if (err is not null)
                {
                    return err;
                }

                if (dictionary.TryGetValue(term, out var translation))
                {
                    // Blank translations are returned as stored, skipping the newline conversion.
                    if (string.IsNullOrWhiteSpace(translation))
                        return translation;
                    // Stored text holds the two characters backslash and n, so "Line1\nLine2"
                    // becomes two lines joined by the platform newline.
                    translation = translation.Replace(@"\n", Environment.NewLine);
                    return translation;
                }
                if (!loggingActive)
                {
                    // With logging off, unknown terms are returned marked but not recorded.
                    return "*" + term + "*";
                }
                await _unknownIdsLock.WaitAsync(TimeSpan.FromSeconds(5));
                try
                {
                    // Add returns false for a term already recorded, so the file is written only
                    // when a new term appears.
                    if (_unknownIDs.Add(term))
                    {
                        string? logFile = AppSettings.TranslatorLogFileName.SubstituteSpecialFolder();
                        if (string.IsNullOrEmpty(logFile))
                        {
                            // Falls back to Translator.log in the temp folder when no log file
                            // name is configured.
                            logFile = Path.Combine(Path.GetTempPath(), "Translator.log");
                        }
                        // Replaces the whole file with the full sorted set each time.
                        await File.WriteAllLinesAsync(logFile, _unknownIDs);
                    }
                }
                finally
                {
                    _unknownIdsLock.Release();
                }
                return "*" + term + "*";
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error while translating term");
                // Only the exception message is kept in the returned error; the full exception
                // goes to the log.
                return new Error(ex.Message);
            }
        }

        #endregion
    }
}
