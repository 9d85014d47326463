/*
 * Reads, saves and deletes the text documents attached to components and elements, and builds or
 * converts rich-text data with TX Text Control's ServerTextControl. Loads and saves go through
 * repositories obtained from _identityService. Before a document is returned or saved, a set
 * Modifier id is resolved first to a user and then to that user's person, giving ModifierName in
 * the form "Name, FirstName". Delete methods mark an item deleted and pass it to the matching save
 * method. Further methods merge a reference long text with an element's own text, clear tracked
 * changes across a proposal's component documents, render a proposal document as PDF, and read
 * attribute groups and attributes by direct SQL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.Security.Extensions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using TXTextControl;
using TXTextControl.DocumentServer;
using TXTextControl.DocumentServer.TextProcessingRules;
using TrackedChange = TXTextControl.TrackedChange;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    public partial class DocumentsDataAccess
    {
        /// <summary>
        /// Returns null for a null configuration item. Otherwise loads the component's documents
        /// and fills ModifierName on each one that has a modifier.
        /// </summary>
        public ComponentDocuments GetComponentDocuments(ConfigurationItem configItem, string textLanguage)
        {
            if (configItem is null)
            {
                return null;
            }

            // An empty or null language selects the repository overload that takes only the
            // component id. Any other value also filters by language.
            var componentDocuments = string.IsNullOrEmpty(textLanguage) ? _identityService.Repository<IComponentDocumentsRepository>().Load(configItem.ComponentID) : _identityService.Repository<IComponentDocumentsRepository>().Load(configItem.ComponentID, textLanguage);

            foreach (var componentDocument in componentDocuments)
            {
                if (componentDocument.Modifier != null)
                {
                    // The modifier id is a user key, not a person key. The person is reached
                    // through the user's PersonID, and the lookup is skipped when that id is null
                    // or Guid.Empty.
                    var modifier = _identityService.Repository<ILBUsersRepository>().LoadByPrimaryKey((Guid)componentDocument.Modifier);
                    PersonItem modifierPerson = null;
                    if (modifier != null)
                    {
                        if (modifier.PersonID != null && modifier.PersonID != Guid.Empty)
                        {
                            modifierPerson = _identityService.Repository<IPersonsRepository>().LoadByPrimaryKey((Guid)modifier.PersonID);
                        }
                    }

                    if (modifierPerson != null)
                    {
                        // For a person with Name X and FirstName Y this gives "X, Y". When no
                        // person is found, ModifierName is left as loaded.
                        componentDocument.ModifierName = modifierPerson.Name + ", " + modifierPerson.FirstName;
                    }
                }
            }

            return componentDocuments;
        }

        /// <summary>
        /// Returns the first component document for the id, text type and language, with compressed
        /// file data replaced by its decompressed form. Returns null for Guid.Empty or when nothing
        /// is found.
        /// </summary>
        public ComponentDocument GetComponentDocument(Guid componentID, int textElementType, string textLanguage)
        {
            if (componentID == Guid.Empty)
            {
                return null;
            }

            // Only the first entry of the loaded list is used. Any further matches are ignored.
            var componentDocument = _identityService.Repository<IComponentDocumentsRepository>().Load(componentID, textLanguage, textElementType);

            if (componentDocument.Count <= 0)
            {
                return null;
            }

            var modifierId = componentDocument.First().Modifier;
            if (modifierId != null)
            {
                var modifier = _identityService.Repository<ILBUsersRepository>().LoadByPrimaryKey((Guid)modifierId);
                PersonItem modifierPerson = null;
                if (modifier != null)
                {
                    if (modifier.PersonID != null && modifier.PersonID != Guid.Empty)
                    {
                        modifierPerson = _identityService.Repository<IPersonsRepository>().LoadByPrimaryKey((Guid)modifier.PersonID);
                    }
                }

                if (modifierPerson != null)
                {
                    componentDocument.First().ModifierName = modifierPerson.Name + ", " + modifierPerson.FirstName;
                }
            }

            // Return if null
            if (componentDocument.First() == null)
            {
                return componentDocument.First();
            }

            // CheckCompressed decides whether FileData is compressed. FileData is replaced only
            // after DecompressData has produced its output.
            try
            {
                var doc = componentDocument.First();
                if (doc != null && CheckCompressed(doc.FileData))
                {
                    DecompressData(doc.FileData, out var temp);
                    doc.FileData = temp;
                }
            }
            catch
            {
                // Any failure while checking or decompressing is swallowed. The document is then
                // returned with its FileData as loaded.
                return componentDocument.First();
            }

            return componentDocument.First();
        }

        /// <summary>
        /// Same lookup as GetComponentDocument but for elements. It returns the first match with
        /// ModifierName filled, and its file data is not checked for compression.
        /// </summary>
        public ElementDocumentItem GetElementDocument(Guid elementID, int textElementType, string textLanguage)
        {
            if (elementID == Guid.Empty)
            {
                return null;
            }

            var elementDocument = _identityService.Repository<IElementDocumentsRepository>().Load(elementID, textLanguage, textElementType);
            if (elementDocument.Count <= 0)
            {
                return null;
            }

            var modifierId = elementDocument.First().Modifier;
            if (modifierId != null)
            {
                var modifier = _identityService.Repository<ILBUsersRepository>().LoadByPrimaryKey((Guid)modifierId);
                PersonItem modifierPerson = null;
                if (modifier != null)
                {
                    if (modifier.PersonID != null && modifier.PersonID != Guid.Empty)
                    {
                        modifierPerson = _identityService.Repository<IPersonsRepository>().LoadByPrimaryKey((Guid)modifier.PersonID);
                    }
                }

                if (modifierPerson != null)
                {
                    elementDocument.First().ModifierName = modifierPerson.Name + ", " + modifierPerson.FirstName;
                }
            }


            return elementDocument.First();
        }

        /// <summary>
        /// Fills ModifierName from the modifier before saving. Returns true only when the
        /// repository reports no error; the error, if any, goes out through coreErrorInfo.
        /// </summary>
        public bool SaveComponentDocument(ComponentDocument componentDocument, out CoreErrorInfo coreErrorInfo)
        {
            if (componentDocument.Modifier != null)
            {
                var modifier = _identityService.Repository<ILBUsersRepository>().LoadByPrimaryKey((Guid)componentDocument.Modifier);
                PersonItem modifierPerson = null;
                if (modifier != null)
                {
                    if (modifier.PersonID != null && modifier.PersonID != Guid.Empty)
                    {
                        modifierPerson = _identityService.Repository<IPersonsRepository>().LoadByPrimaryKey((Guid)modifier.PersonID);
                    }
                }

                if (modifierPerson != null)
                {
                    componentDocument.ModifierName = modifierPerson.Name + ", " + modifierPerson.FirstName;
                }
            }

            // The repository's Save also acts on an item marked deleted, which is how
            // DeleteComponentDocument removes a document.
            coreErrorInfo = _identityService.Repository<IComponentDocumentsRepository>().Save(componentDocument);

            return coreErrorInfo == null;
        }

        /// <summary>
        /// Works like SaveComponentDocument, with one addition: element data that
        /// CheckDocumentIsEmpty judges empty causes the item to be deleted instead of stored.
        /// </summary>
        public bool SaveElementDocument(ElementDocumentItem elementDocumentItem, out CoreErrorInfo coreErrorInfo)
        {
            if (elementDocumentItem.Modifier != null)
            {
                var modifier = _identityService.Repository<ILBUsersRepository>().LoadByPrimaryKey((Guid)elementDocumentItem.Modifier);
                PersonItem modifierPerson = null;
                if (modifier != null)
                {
                    if (modifier.PersonID != null && modifier.PersonID != Guid.Empty)
                    {
                        modifierPerson = _identityService.Repository<IPersonsRepository>().LoadByPrimaryKey((Guid)modifier.PersonID);
                    }
                }

                if (modifierPerson != null)
                {
                    elementDocumentItem.ModifierName = modifierPerson.Name + ", " + modifierPerson.FirstName;
                }
            }

            // Null FileData skips the emptiness check, so an item without data is saved normally.
            if (elementDocumentItem.FileData != null && CheckDocumentIsEmpty(elementDocumentItem.FileData))
                //Set to delete
                elementDocumentItem.MarkAsDeleted();
            coreErrorInfo = _identityService.Repository<IElementDocumentsRepository>().Save(elementDocumentItem);
            return coreErrorInfo == null;
        }

        /// <summary>
        /// Marks the document deleted and removes it through SaveComponentDocument, so ModifierName
        /// is still resolved and the result and error follow that method.
        /// </summary>
        public bool DeleteComponentDocument(ComponentDocument componentDocument, out CoreErrorInfo coreErrorInfo)
        {
            componentDocument.MarkAsDeleted();
            return SaveComponentDocument(componentDocument, out coreErrorInfo);
        }

        /// <summary>
        /// Marks the item deleted and removes it through SaveElementDocument.
        /// </summary>
        public bool DeleteElementDocument(ElementDocumentItem elementDocumentItem, out CoreErrorInfo coreErrorInfo)
        {
            elementDocumentItem.MarkAsDeleted();
            return SaveElementDocument(elementDocumentItem, out coreErrorInfo);
        }

        /// <summary>
        /// Load reference long texts
        /// </summary>
        /// <param name="configItem">ConfigurationItem</param>
        /// <param name="textLanguage">text language</param>
        /// <returns>ElementDocuments</returns>
        public ElementDocuments GetReferenceLongTextDocuments(ConfigurationItem configItem, string textLanguage)
        {
            // Returns null when the item is null, has no element, or its element names no
            // reference text.
            if (configItem is null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(configItem.Element?.ReferenceTextInternalElementID))
            {
                return null;
            }

            ElementDocuments elementDocuments = null;

            // The reference is stored as an ElementID string. That string is resolved to an
            // element, and the documents are then loaded by that element's InternalElementID.
            var element = _identityService.Repository<IElementsRepository>().LoadByElementID(configItem.Element?.ReferenceTextInternalElementID);
            if (element != null)
            {
                elementDocuments = _identityService.Repository<IElementDocumentsRepository>().Load(element.InternalElementID, textLanguage);
            }

            // A reference that resolves to no element leaves elementDocuments null, so the method
            // returns null.
            if (elementDocuments == null)
            {
                return null;
            }

            // Each loaded document gets ModifierName by the same user-then-person lookup as the
            // other loaders.
            foreach (var elementDocument in elementDocuments)
            {
                if (elementDocument.Modifier != null)
                {
                    var modifier = _identityService.Repository<ILBUsersRepository>().LoadByPrimaryKey((Guid)elementDocument.Modifier);
                    PersonItem modifierPerson = null;
                    if (modifier != null)
                    {
                        if (modifier.PersonID != null && modifier.PersonID != Guid.Empty)
                        {
                            modifierPerson = _identityService.Repository<IPersonsRepository>().LoadByPrimaryKey((Guid)modifier.PersonID);
                        }
                    }

                    if (modifierPerson != null)
                    {
                        elementDocument.ModifierName = modifierPerson.Name + ", " + modifierPerson.FirstName;
                    }
                }
            }

            return elementDocuments;
        }

        /// <summary>
        /// Builds one RTF byte array: the reference text first, then a line break and the element's
        /// own text. Returns null when there is no reference, no reference document, or no
        /// reference data.
        /// </summary>
        public byte[] GetByteArrayFromReferenceLongText(ConfigurationItem configItem, string textLanguage, int textElementType)
        {
            if (configItem is null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(configItem.Element.ReferenceTextInternalElementID))
            {
                return null;
            }


            ElementDocumentItem referenceElementDocumentItem = null;
            // The element's own document, loaded by its InternalElementID. It may be null, in
            // which case only the reference text is produced.
            var elementDocument = _identityService.Repository<IElementDocumentsRepository>().Load(configItem.Element.InternalElementID, textLanguage, textElementType).FirstOrDefault();

            // Get the reference text element if existing
            var referenceElement = _identityService.Repository<IElementsRepository>().LoadByElementID(configItem.Element.ReferenceTextInternalElementID);
            if (referenceElement != null)
            {
                referenceElementDocumentItem = _identityService.Repository<IElementDocumentsRepository>().Load(referenceElement.InternalElementID, textLanguage, textElementType)
                    .FirstOrDefault();
            }

            ComponentDocument referenceComponentDocument = null;
            // A reference element with no document of this type and language ends the method with
            // null, before any text control is created.
            if (string.IsNullOrEmpty(configItem.Element.ReferenceTextInternalElementID) ||
                referenceElementDocumentItem == null)
            {
                return null;
            }

            // Only when the ReferenceTextCanBeSpecialized setting is true is the referenced
            // element searched for in the proposal's configuration. A component document found
            // there overrides the element document.
            if (ReferenceTextCanBeSpecialized == true)
            {
                //Suche der Referenztext Komponente
                if (ReferenceTextCanBeSpecialized != null && ReferenceTextCanBeSpecialized.Value)
                {
                    // InDepth is searched for the first item whose element's ElementID equals the
                    // reference id. GetComponentDocument then supplies that component's document,
                    // already decompressed.
                    var referenceTextConfigItem = configItem.Proposal.Configuration.InDepth.FirstOrDefault(item => item.Element.ElementID == configItem.Element.ReferenceTextInternalElementID);
                    if (referenceTextConfigItem != null)
                    {
                        referenceComponentDocument = GetComponentDocument(referenceTextConfigItem.ComponentID, textElementType, textLanguage);
                    }
                }
            }

            // Returns null only when neither source has data. If the component document exists but
            // has no data, textData below is null and nothing is loaded.
            if (referenceElementDocumentItem.FileData == null && referenceComponentDocument?.FileData == null)
            {
                return null;
            }

            // The control is disposed when the method returns, because of the using declaration.
            using var myServerTextControl = new ServerTextControl();
            myServerTextControl.Create();
            var textData = referenceComponentDocument != null ? referenceComponentDocument.FileData : referenceElementDocumentItem.FileData;
            if (textData != null)
            {
                myServerTextControl.Load(textData, BinaryStreamType.RichTextFormat, new LoadSettings()
                {
                    ValidateFormat = true
                });
            }

            // Setting Start to the text length and Length to 0 places the caret at the end of the
            // reference text, so the element's text is appended after it.
            myServerTextControl.Selection.Start = myServerTextControl.Text.Length;
            myServerTextControl.Selection.Length = 0;
            if (elementDocument != null)
            {
                // A line break is inserted first so the appended text starts on a new line. The
                // element's RTF is then loaded into the selection at the caret.
                myServerTextControl.Selection.Text = Environment.NewLine;

                myServerTextControl.Selection.Load(elementDocument.FileData, BinaryStreamType.RichTextFormat, new LoadSettings()
                {
                    ValidateFormat = true
                });
            }

            // The merged document is saved back as RTF, not in the format of either source.
            myServerTextControl.Save(out var replacedData, BinaryStreamType.RichTextFormat);

            return replacedData;
        }

        /// <summary>
        /// Für alle Textbelege die Änderungsverfolgungen übernehmen (überarbeitet wegen Textbeleg-Splitting)
        /// </summary>
        /// <param name="internalProposalID">ID des Angebots</param>
        public void ApplyAllTrackedChanges(Guid internalProposalID)
        {
            // Collects the rewritten RTF per key and writes all entries back in a single
            // SaveAllFileDataFromDictionary call after the loop.
            var dataDic = new Dictionary<string, byte[]>();

            // Entries with null data are skipped, so they are not written back.
            foreach (var data in _identityService.Repository<IComponentDocumentsRepository>().LoadAllFileDataInDictionary(internalProposalID))
            {
                if (data.Value == null)
                {
                    continue;
                }

                // A new control is created for each document and disposed at the end of the
                // iteration.
                using var myServerTextControl = new ServerTextControl();
                myServerTextControl.Create();
                myServerTextControl.Load(data.Value, BinaryStreamType.RichTextFormat);

                //Schleifendurchlauf rückwärts um gefahrlos Elemente aus der Liste entfernen zu können
                for (var j = myServerTextControl.TrackedChanges.Count; j > 0; j--)
                {
                    var trackedChange = myServerTextControl.TrackedChanges[j];

                    // Tracked changes whose UserName equals the proposal id as a string are kept.
                    // All others are removed with the true argument, and the range they covered is
                    // then recoloured.
                    if (!trackedChange.UserName.Equals(internalProposalID.ToString()))
                    {
                        var trackedChangeStart = trackedChange.Start;
                        var trackedChangeLength = trackedChange.Length;

                        myServerTextControl.TrackedChanges.Remove(trackedChange, true);
                        // Start and length are read before the removal so the same range can be
                        // selected and set to black afterwards.
                        myServerTextControl.Selection.Start = trackedChangeStart;
                        myServerTextControl.Selection.Length = trackedChangeLength;
                        myServerTextControl.Selection.ForeColor = System.Drawing.Color.Black;
                    }
                }

                // Every non-null document is saved back, including one whose tracked changes were
                // all kept.
                myServerTextControl.Save(out var resultData, BinaryStreamType.RichTextFormat);

                dataDic.Add(data.Key, resultData);
            }
            _identityService.Repository<IComponentDocumentsRepository>().SaveAllFileDataFromDictionary(dataDic);
        }

        /// <summary>
        /// Converts a stored proposal document from RTF to PDF. Returns null when the record or its
        /// file data is missing. The text-control time is added to textControlTimeSpan, so repeated
        /// calls accumulate it.
        /// </summary>
        public byte[] GetProposalDocumentAsPDF(Guid konfigTextbelegID, ref TimeSpan textControlTimeSpan)
        {
            // The stopwatch is started and stopped only around text-control work: construction,
            // creation, load and save, and disposal. The repository load is not counted.
            var textControlWatch = new Stopwatch();
            textControlWatch.Start();
            var textControlDocument = new ServerTextControl();
            textControlWatch.Stop();

            byte[] temp = null;
            var proposalDocument = _identityService.Repository<IProposalDocumentsRepository>().LoadByPrimaryKey(konfigTextbelegID);
            if (proposalDocument != null)
            {
                try
                {
                    temp = proposalDocument.Filedata;
                    if (temp != null)
                    {
                        LoadSettings loadSettings = new LoadSettings
                        {
                            ValidateFormat = true
                        };

                        textControlWatch.Start();
                        textControlDocument.Create();
                        // Create is followed by polling IsCreated every 50 ms, so Load runs only
                        // after the control reports it is created.
                        while (!textControlDocument.IsCreated)
                        {
                            System.Threading.Thread.Sleep(50);
                        }

                        textControlDocument.Load(temp, BinaryStreamType.RichTextFormat, loadSettings);
                        // Save overwrites temp with the PDF bytes. If Load or Save throws, the
                        // exception propagates after the finally block has run.
                        textControlDocument.Save(out temp, BinaryStreamType.AdobePDF);
                        textControlWatch.Stop();
                    }
                }
                finally
                {
                    // Disposal runs in finally, so the control is released even when loading or
                    // conversion fails, and its time is still measured.
                    textControlWatch.Start();
                    textControlDocument.Dispose();
                    textControlDocument = null;
                    textControlWatch.Stop();
                }
            }

            // The caller's value is extended, not replaced. For example, 2 s passed in plus 0.5 s
            // measured gives 2.5 s.
            textControlTimeSpan = textControlTimeSpan.Add(textControlWatch.Elapsed);
            return temp;
        }

        /// <summary>
        /// holt eine Liste mit allen vorhandenen Serienbereichs-Eigenschaften
        /// </summary>
        /// <returns>IDictionary<string, string> - Name/Description der Eigenschaft</returns>
        public IDictionary<string, string> GetRepetitionAreaSubstituteList()
        {
            var substituteList = new Dictionary<string, string>();

            foreach (var repetitionAreaObject in _identityService.Repository<ITextRepetitionAreasRepository>().Load())
            {
                // Null or empty descriptions and duplicates are skipped; the description serves as
                // both key and value.
                if (!string.IsNullOrEmpty(repetitionAreaObject.Description) && !substituteList.TryGetValue(repetitionAreaObject.Description, out var temp))
                {
                    substituteList.Add(repetitionAreaObject.Description, repetitionAreaObject.Description ?? "");
                }
            }

            return substituteList;
        }

        /// <summary>
        /// Liest alle verfügbaren Gruppen ein
        /// </summary>
        /// <param name="language">Sprache</param>
        /// <returns>Gruppen</returns>
        public IEnumerable<string> GetAttributGroupList(string language)
        {
            // The list always begins with an empty string, followed by each distinct non-empty
            // group name in the order the query returns them.
            List<string> attributGroupList = new List<string>();
            var dSet = DataRepository.Provider.ExecuteDataSet(CommandType.Text, "select DISTINCT(NAME) from dbo.FO_MERKMALGRP");

            attributGroupList.Add(string.Empty);

            // The reader runs over the in-memory DataSet already filled by ExecuteDataSet, and it
            // is disposed when the method ends.
            using var nullableDataReader = new NullableDataReader(dSet.CreateDataReader());
            while (nullableDataReader.Read())
            {
                string name = nullableDataReader.GetNullableString("NAME");

                if (!string.IsNullOrEmpty(name))
                {
                    attributGroupList.Add(name);
                }
            }

            return attributGroupList;
        }

        /// <summary>
        /// Liest alle verfügbaren Attribute ein
        /// </summary>
        /// <param name="language">Sprache</param>
        /// <returns></returns>
        public IDictionary<string, AttributeInfo> GetGlobalAttributList(string language)
        {
            // Keys combine configurator code and attribute name, so the same name under different
            // configurators gives separate entries.
            IDictionary<string, AttributeInfo> attributDic = new Dictionary<string, AttributeInfo>();

            // The query joins each attribute definition with its dictionary texts and its
            // configurator, keeping rows with TOPFKZ = '0'. An attribute can return one row per
            // language.
            using (var nullableDataReader = new NullableDataReader(DataRepository.Provider.ExecuteReader(CommandType.Text,
                       "select DISTINCT(NAME), DATTYP, OBJTEXT, " +
                       "FO_MERKMALDEF.FO_CONFIGURATORKP_ID, KFCODE, FO_MERKMALDEF.FO_MERKMALDEF_ID, KFBENENN, " +
                       "FO_MERKMALDEFDICTIONARY.SPRACHE as SPRACHE " +
                       "from FO_MERKMALDEF, FO_MERKMALDEFDICTIONARY, FO_CONFIGURATORKP " +
                       "WHERE(FO_MERKMALDEFDICTIONARY.FO_MERKMALDEF_ID = FO_MERKMALDEF.FO_MERKMALDEF_ID) " +
                       "AND (FO_CONFIGURATORKP.FO_CONFIGURATORKP_ID = FO_MERKMALDEF.FO_CONFIGURATORKP_ID) " +
                       "AND (TOPFKZ='0')")))
            {
                while (nullableDataReader.Read())
                {
                    string name = nullableDataReader.GetNullableString("NAME");
                    string datType = nullableDataReader.GetNullableString("DATTYP");
                    // A null text becomes an empty string.
                    string description = nullableDataReader.GetNullableString("objtext") ?? string.Empty;
                    Guid configuratorKPID = nullableDataReader.GetGuid("FO_CONFIGURATORKP_ID");
                    var kfCode = nullableDataReader.GetNullableString("KFCODE");
                    var kfBenenn = nullableDataReader.GetNullableString("KFBENENN");
                    string textLanguage = nullableDataReader.GetNullableString("SPRACHE");
                    // A text in another language is blanked, but that row's language is still
                    // recorded if it creates the entry.
                    if (textLanguage != language)
                    {
                        description = string.Empty;
                    }

                    // For example, KFCODE "K1" and NAME "Color" give the key "K1|Color". A null
                    // KFCODE gives "|Color".
                    string key = kfCode + "|" + name;

                    // The first row for a key fixes the name, data type and configurator fields.
                    // Later rows can only change the description and its language.
                    if (!attributDic.ContainsKey(key))
                    {
                        var attributInfo = new AttributeInfo()
                        {
                            Name = name, Description = description, DescriptionLanguage = textLanguage,
                            DatType = datType, ConfiguratorKPID = configuratorKPID, ConfiguratorName = kfCode,
                            ConfiguratorDescription = kfBenenn
                        };
                        attributDic.Add(key, attributInfo);
                    }
                    else
                    {
                        // For a key already present, only a row in the requested language sets the
                        // description and its language; rows in other languages leave them as they are.
                        if (textLanguage == language && attributDic.TryGetValue(key, out var attributInfo))
                        {
                            attributInfo.Description = description;
                            attributInfo.DescriptionLanguage = textLanguage;
                        }
                    }
                }
            }

            return attributDic;
        }
    }
}
