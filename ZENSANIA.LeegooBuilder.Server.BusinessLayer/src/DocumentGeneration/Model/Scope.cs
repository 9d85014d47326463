/*
 * Holds the context passed through document generation: configuration item, template, serial
 * print, language, revision, a nesting stack and a thread-safe variable map. The with-expressions
 * in CreateChild and CreateClean copy every init property by reference; only Variables gets a new
 * dictionary, seeded from the parent or empty.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ConfigurationItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model
{
    public record Scope
    {
        /// <summary>
        /// A new Scope starts with an empty nesting stack and an empty, case-sensitive ordinal
        /// variable map; other properties stay at their defaults.
        /// </summary>
        public Scope() {
            DocumentNestingStack = ImmutableStack<DocumentNestingFrame>.Empty;
            Variables = new ConcurrentDictionary<string, string>(StringComparer.Ordinal);
        }

        public ConfigurationItem ConfigurationItem { get; init; }
        public SerialPrint CurrentSerialPrint { get; init; }
        public Template CurrentTemplate { get; init; }
        public TemplateSet CurrentTemplateSet { get; init; }
        public ImmutableStack<DocumentNestingFrame> DocumentNestingStack { get; init; }
        public ConfigurationItem EntryPoint { get; init; }

        public bool IsEvaluation { get; init; }
        public LanguageOptions LanguageOptions { get; init; }
        public ComponentRevision Revision { get; init; }
        public bool TrackChangesInSerialPrints { get; init; }
        public ConcurrentDictionary<string, string> Variables { get; init; }

        /// <summary>
        /// Snapshots the parent's variables, so later writes on either side don't reach the other.
        /// </summary>
        public Scope CreateChild() => this with { Variables = new ConcurrentDictionary<string, string>(Variables, StringComparer.Ordinal) };

        public Scope CreateClean() => this with { Variables = new ConcurrentDictionary<string, string>(StringComparer.Ordinal) };
    }
}
