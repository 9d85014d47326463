/*
 * Loads document templates, template sets and a shared style document from the database, opening
 * and disposing a separate no-tracking context for every call. Template bytes and the style
 * Document are kept in the global cache. The style Document is cloned before every return so
 * callers can edit their copy freely. Single-record lookups wrap their outcome in a Result,
 * turning a missing row into a "RecordDoesNotExist" error and an exception into a logged error.
 * The list loaders have no catch, so their exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Aspose.Words;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using NLog;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

	public partial class DocumentCreatorRepository
	{
				#region Retrieving


				/// <summary>
				/// No ordering is applied, so if several templates share a title, the row returned
				/// depends on the database. Descriptions are included but Data is not, so the
				/// template bytes stay unloaded.
				/// </summary>
				internal Result<Template> LoadTemplate(string title)

				{

						try

						{
						using (var context = _dbFactory.Create())
								{
									var templ = context.Template
										.AsNoTracking()
										.Include(x => x.Descriptions)
													.FirstOrDefault(x => x.Title == title);

										return templ == null
											? new Error<Template>("RecordDoesNotExist")
											: new Ok<Template>(templ);
								}
						}

						catch (Exception ex)

						{
								_logger.Error(ex);

								return new Error<Template>(ex);
						}
				}

						internal Result<byte[]> LoadTemplateData(string title)
						{
								try
								{
									// ---------- 1 · Try cache -----------------------------------------------
									var cached = _cachingService.GlobalData.Get<byte[]>(title, "TemplateData");
									// A hit skips the database entirely. The plain byte[] is
									// returned as a Result<byte[]> through implicit conversion.
									if (cached != null)                                          // cache hit
										return cached;

									// ---------- 2 · Cache miss  →  DB ---------------------------------------
									var lw = _logwatch.Start();
									using var context = _dbFactory.Create();

									var templ = context.Template
												.AsNoTracking()
												.Include(x => x.Data)
												.FirstOrDefault(x => x.Title == title);

									// Misses are not cached, so every request for an unknown title
									// queries the database again.
									if (templ == null)
											return new Error<byte[]>("RecordDoesNotExist");

									lw.Stop($"Loaded template data [{templ.TemplateID}]");

									// ---------- 3 · Store in cache (global scope) ---------------------------
									_cachingService.GlobalData.Store(title, templ.Data.Bytes, "TemplateData");

									// The bytes were stored under the title just above, so the
									// next call for the same title returns from the cache.
									return templ.Data.Bytes;
								}
								catch (Exception ex)
								{
									_logger.Error(ex);
									return new Error<byte[]>(ex);
								}
						}

		/// <summary>
		/// Blocks the calling thread until the async loader finishes.
		/// </summary>
		internal Document LoadStyleTemplate(ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.LogNode log, bool keepContent = false)
				=> SynchronousAsyncRunner.Run(() => this.LoadStyleTemplateAsync(log, keepContent));

		internal Document LoadStyleTemplate(bool keepContent = false)
				=> this.LoadStyleTemplate(null, keepContent);
		
		internal async Task<Document> LoadStyleTemplateAsync(bool keepContent = false) 
			=> await LoadStyleTemplateAsync(null, keepContent);

		internal async Task<Document> LoadStyleTemplateAsync(ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.LogNode log, bool keepContent = false)
		{
			var sw = System.Diagnostics.Stopwatch.StartNew();
			// Separate keys keep the full and the stripped variant from overwriting each other in
			// the cache.
			var storageKey = keepContent
				? "StyleTemplateFull"
				: "StyleTemplateBare";

			// 1 · cache lookup  (return a clone)
			var cachedDoc = _cachingService.GlobalData.Get<Document>(storageKey);
			if (cachedDoc != null)
			{
				// The cached instance is shared, so only a clone is handed out and edits never
				// leak into later calls.
				var workingCopy = cachedDoc.Clone();
				log?.Info("Working copy created", sw);
				return workingCopy;
			}
			
			// 2 · DB fetch
			await using var context = _dbFactory.Create();

			var template = await context.Template
				.AsNoTracking()
				.Include(x => x.Data)
				.FirstOrDefaultAsync(x => x.TemplateID == Constants.StyleTemplateID);
			// If no row has the style template ID, an empty Document is built instead and cached
			// like a real one.
			log?.Info("DB record loaded", sw);

			// 3 · build Document
			var doc = template is not null
				? new Document(new MemoryStream(template.Data.Bytes))
				: new Document();
			
			log?.Info("Instance created", sw);

			if (!keepContent)
			{
				// The clone keeps the original sections, because page settings are copied from it
				// after the document's own sections are cleared.
				var templateClone = doc.Clone();
				doc.Sections.Clear();
				log?.Info("Sections cleared", sw);
				// One empty section is added so the bare document still has a body for callers to
				// fill.
				var section = new Section(doc);
				doc.Sections.Add(section);

				// Paper size, manual page size and margins are copied from the clone, so the bare
				// document keeps the template's page layout without its content.
				doc.ApplyPaperSizeFromTemplate(templateClone);
				doc.ApplyManualPageSizeFromTemplate(templateClone);
				doc.ApplyPageMarginsFromTemplate(templateClone);
				log?.Info("Page setup preserved", sw);
			}

			// 4 · share via cache  (GlobalData now = the bare or filled version)
			_cachingService.GlobalData.Store(storageKey, doc);
			log?.Info("Placed into cache", sw);

			// 5 · hand back **another** clone so the caller owns an independent copy
			var result = doc.Clone();
			// The cached doc stays untouched, and the caller gets an independent copy.
			log?.Info("Working copy created", sw);
			return result;
		}

		
		
			/// <summary>
			/// Data holds the template bytes, so it is joined only when includeData is set.
			/// </summary>
			internal async Task<Result<Template>> LoadTemplate(Guid id, bool includeData = false)
			{
						try
						{
								await using (var context = _dbFactory.Create())
								{
										IQueryable<Template> query = context.Template
												.AsNoTracking()
												.Include(x => x.Descriptions);

										if (includeData)
												query = query.Include(x => x.Data);

										var templ = await query.FirstOrDefaultAsync(x => x.TemplateID == id);

										return templ == null
											? new Error<Template>("RecordDoesNotExist")
											: new Ok<Template>(templ);
								}
						}

						catch (Exception ex)

						{
								_logger.Error(ex);

								return new Error<Template>(ex);
						}
				}

		/// <summary>
		/// A null language skips language filtering. A given language also matches templates whose
		/// Language is null, so language-neutral templates are always listed. The style template is
		/// excluded and results are sorted by title.
		/// </summary>
		internal async Task<List<Template>> LoadTemplates(string language, int? documentType)
		{
				await using var context = _dbFactory.Create();

				var query = context.Template
										.AsNoTracking()
										.Include(x => x.Descriptions)
										.Where(x => x.TemplateID != Constants.StyleTemplateID); // Exclude StyleTemplate

				if (documentType.HasValue)
						query = query.Where(x => x.DocumentType == documentType);

				if (language is not null)
						query = query.Where(x => x.Language == language || x.Language == null);

				query = query.OrderBy(x => x.Title);

				return query.ToList();
		}

		internal async Task<Result<TemplateSet>> LoadTemplateSet(Guid id)
		{
						try
						{
								// Guid.Empty is rejected before any database context is opened.
								if (id == Guid.Empty)
										return new Error<TemplateSet>("InvalidId");

								var lw = _logwatch.Start();

								await using (var context = _dbFactory.Create())
								{
										var templ = await context.TemplateSet
												.AsNoTracking()
												.Include(x => x.Descriptions)
												.Include(x => x.Entries)
												.FirstOrDefaultAsync(x => x.TemplateSetID == id);

										if (templ == null)
											return new Error<TemplateSet>("RecordDoesNotExist");

										// Include does not order child rows, so the entries are
										// sorted by Position here.
										templ.Entries = templ.Entries
											.OrderBy(x => x.Position)
											.ToList();

										lw.Stop($"Loaded template set [{templ.TemplateSetID}]");

										return new Ok<TemplateSet>(templ);
								}
						}

						catch (Exception ex)

						{
								_logger.Error(ex);

								return new Error<TemplateSet>(ex);
						}
				}

				

				/// <summary>
				/// The filters match LoadTemplates, but here the style template is not excluded and
				/// neither the sets nor their entries are sorted.
				/// </summary>
				internal async Task<List<TemplateSet>> LoadTemplateSets(string language, int? documentType)
				{
				await using var context = _dbFactory.Create();

								IQueryable<TemplateSet> query = context.TemplateSet
										.AsNoTracking()
										.Include(x => x.Descriptions)
										.Include(x => x.Entries);

								if (documentType.HasValue)
										query = query.Where(x => x.DocumentType == documentType);

								if (language is not null)
										query = query.Where(x => x.Language == language || x.Language == null);

										return await query.ToListAsync();
				}

				#endregion
	}
