using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;
using TXTextControl;
using DocumentSubstituteFields = ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.DocumentSubstituteFields;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Contracts
{
    /// <summary>
    /// Schnittstelle zur Dokumentgenerierung. 
    /// </summary>
    public interface IDocumentBuilder
    {
        /// <summary>
        /// Führt die Serverseitiges Dokumentrendering mittels Textcontrol durch.
        /// </summary>
        /// <param name="Tx"></param>
        /// <param name="headerFooter"></param>
        /// <param name="whbNameList">whb list to use otherwise automatic</param>
        /// <param name="ofDetailShowDocmentGeneratorMessages"></param>
        /// <param name="textControlTimeSpan"></param>
        /// <returns></returns>
        byte[] GenerateServerDocument(ServerTextControl Tx, HeaderFooter headerFooter, string whbNameList,
            int ofDetailShowDocmentGeneratorMessages, ref TimeSpan textControlTimeSpan);

        /// <summary>
        /// The repetition area list.
        /// </summary>
        Dictionary<string, byte[]> RepetitionAreaList { get; }

        /// <summary>
        /// The document substitution fields. 
        /// </summary>
        DocumentSubstituteFields DocSubstituteFields { get; }
    }
}
