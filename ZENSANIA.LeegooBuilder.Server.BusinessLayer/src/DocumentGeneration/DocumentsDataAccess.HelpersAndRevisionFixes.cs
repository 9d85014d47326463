/*
 * Helper routines for document generation: they count and read component texts and attribute
 * values with plain SQL, inflate compressed document bytes, test whether a TX Text Control
 * document has any content, and create folder entries for a proposal. The four FixGuid methods
 * rewrite the shared static revision-change dictionaries on
 * DocumentNewOrChangedQuantityComponentsClass. They replace old component IDs with new ones taken
 * from a reference map. Every method is private, so other parts of DocumentsDataAccess decide when
 * each runs.
 */
using System.Data;
using Autofac;
using Autofac.Core;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.SerializeHelper;
using Elskom.Generic.Libs;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using FrameBase = TXTextControl.FrameBase;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    public partial class DocumentsDataAccess
    {
        /// <summary>
        /// Counts the KONFIG_TEXT rows for the component. When a language is given, rows marked '*'
        /// count for every language, and single quotes in the language are doubled before it is put
        /// into the SQL.
        /// </summary>
        private  int? GetComponentDocumentsCount(ConfigurationItem configItem, string textLanguage)
        {
           

            DataSet ds;


            if (string.IsNullOrEmpty(textLanguage))
            {
                ds = DataRepository.Provider.ExecuteDataSet(CommandType.Text,
                "SELECT COUNT(KONFIG_TEXT_ID) cnt FROM dbo.KONFIG_TEXT WHERE (KONFIG_BASE_ID = '" + configItem.ComponentID + "')");
            }
            else
            {
                ds = DataRepository.Provider.ExecuteDataSet(CommandType.Text,
                "SELECT COUNT(KONFIG_TEXT_ID) cnt FROM dbo.KONFIG_TEXT WHERE ((KONFIG_BASE_ID = '" + configItem.ComponentID + "') AND ((SPRACHE = '*') OR (SPRACHE = '" + textLanguage.Replace("'", "''") + "')))");
            }

         // The loop keeps the value from the last row read. If no row comes back or cnt is null,
         // GetValueOrDefault turns that into 0, so callers never receive null despite the nullable
         // return type.
         int? result = 0;

            using (NullableDataReader reader = new NullableDataReader(ds.CreateDataReader()))
            {
                while (reader.Read())
                {
                   result = reader.GetNullableInt32("cnt");
                }
            }


            return result.GetValueOrDefault();

        }

        /// <summary>
        /// Returns every MWERT value for the attribute definition, ordered by LFDW, joined by the
        /// '║' character. For the values A and B, the loop builds "A║B║", and the final step trims
        /// it to "A║B".
        /// </summary>
        private string GetStringAttributeRange(Guid foMerkmalDefID)
        {

            DataTableReader reader =  DataRepository.Provider.ExecuteDataSet(CommandType.Text,
                "select MWERT from dbo.FO_MERKMALVAL WHERE(FO_MERKMALDEF_ID = '" + foMerkmalDefID + "') ORDER BY LFDW")


                .CreateDataReader();

            string result = string.Empty;

            using (NullableDataReader nullableReader = new NullableDataReader(reader))
            {
                while (nullableReader.Read())
                {
                    // A null MWERT appends nothing, which leaves an empty segment between two
                    // separators so later values keep their positions.
                    result = result + nullableReader.GetNullableString("MWERT") + "║";
                }
            }
            
            // An empty result means no rows were read, and the guard keeps Substring from being
            // called with a negative length.
            if (!string.IsNullOrEmpty(result))

            result = result.Substring(0, result.Length - 1);
            return result;

        }

        /// <summary>
        /// Inflates inData by pushing it through a ZOutputStream that wraps the output memory
        /// stream. outData is read only after Finish, so the tail of the stream is included.
        /// </summary>
        private void DecompressData(byte[] inData, out byte[] outData)
        {
            using (MemoryStream outMemoryStream = new MemoryStream())
                using (var zOutStream = new ZOutputStream(outMemoryStream))
                    using (Stream inMemoryStream = new MemoryStream(inData))
                    {
                        CopyStream(inMemoryStream, zOutStream);
                        // Finish must run before ToArray. Without it, bytes still buffered inside
                        // the ZOutputStream would be missing from outData.
                        zOutStream.Finish();
                        outData = outMemoryStream.ToArray();
                    }
                   

        }
        
        /// <summary>
        /// Copies the input in 2000-byte chunks until Read returns 0, then flushes the output so
        /// buffered writes reach the underlying stream.
        /// </summary>
        private static void CopyStream(Stream input, Stream output)
        {
            var data = new byte[2000];
            int size;
            while ((size = input.Read(data, 0, data.Length)) > 0)
            {
                output.Write(data, 0, size);
            }
            output.Flush();
        }

        private static bool CheckCompressed(byte[] array)
        {
            // Compares the first two bytes with a fixed signature. With a null array, the
            // null-conditional makes the comparison false, and the && stops before array[1] is
            // read.
            return array?[0] == 0x78 && array[1] == 0x9C; // 120 156
        }

        /// <summary>
        /// Reports true when there is nothing worth keeping: the input is null or empty, it cannot
        /// be loaded as TX Text Control internal Unicode format, or its text is only whitespace and
        /// it holds no images.
        /// </summary>
        private bool CheckDocumentIsEmpty(byte[] byteArray)
        {
         

            if (byteArray == null || byteArray.Length == 0)
            {
               return true;
            }


            using (TXTextControl.ServerTextControl serverTextControl = new TXTextControl.ServerTextControl())
            {
                serverTextControl.Create();
                // Create may return before the control is ready, so the loop polls every 50 ms
                // until IsCreated is set. Load must not run earlier.
                while (!serverTextControl.IsCreated)
                {
                    Thread.Sleep(50);
                }

                try
                {
                TXTextControl.LoadSettings loadSettings = new TXTextControl.LoadSettings()
                {
                    ValidateFormat = true
                };
                    serverTextControl.Load(byteArray, TXTextControl.BinaryStreamType.InternalUnicodeFormat, loadSettings);
                }
                catch (Exception exception)
                {
                    _logger.Error(exception);
                    // A document that fails to load or validate is logged and counted as empty
                    // rather than passing the exception to the caller.
                    return true;
                }
               

                var retValue =  serverTextControl.Text.Trim() == string.Empty || serverTextControl.Text.Trim() == Environment.NewLine;

               // Text that is blank still counts as content when the document contains at least
               // one image.
               if (retValue) retValue = serverTextControl.Images.Count == 0;
                return retValue;
            }

          
        }

        /// <summary>
        /// Builds a folder entry (TemplateType "F", DocType 1) with a new ID, the login language,
        /// the current user and the current time. It saves the entry and returns the same instance,
        /// so the caller can read its ProposalTextID.
        /// </summary>
        private ProposalDocument ExecuteCreateStandardFolder(string standardFolder, Guid proposalGuid, Guid currentUserID)
        {
            ProposalDocument proposalDocument;

            proposalDocument = new ProposalDocument()
            {
                TemplateType = "F",
                Description = standardFolder,
                ProposalTextID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                DocType = 1,
                Language = _identityService.LoginLanguage,
                InternalProposalID = proposalGuid,
                CopyRelevant = 1,
                Creator = currentUserID,
                CreateDate = DateTime.Now
            };

            proposalDocument.Description = standardFolder;

            SaveProposalDocument(proposalDocument);
            return proposalDocument;
        }

        #region methods for fix component Changes

        /// <summary>
        /// Rebuilds the fourth-revision change map. Each key found in componentReferenceList is
        /// replaced by its mapped value, and every other key is kept as it is. A null map is left
        /// untouched.
        /// </summary>
        private static void FixGuidAtFoursRevisionComponentChanges(Dictionary<Guid, Guid> componentReferenceList)
        {
            if (DocumentNewOrChangedQuantityComponentsClass.AtFoursRevisionComponentChanges == null) return;

            var result = new Dictionary<Guid, Enum>();

            foreach (KeyValuePair<Guid, Enum> keyValuePair in DocumentNewOrChangedQuantityComponentsClass.AtFoursRevisionComponentChanges)
            {
                Guid newValue;
                if (componentReferenceList.TryGetValue(keyValuePair.Key, out newValue))
                {
                    var val = keyValuePair.Value;

                    // Add throws if a remapped ID equals a key already placed in result, for
                    // example when two old IDs map to the same new ID.
                    result.Add(newValue, val);
                }
                else
                {
                    result.Add(keyValuePair.Key, keyValuePair.Value);
                }
            }

            // The static property is given a new dictionary instead of being changed in place.
            // Anyone still holding the old dictionary keeps seeing the old keys.
            DocumentNewOrChangedQuantityComponentsClass.AtFoursRevisionComponentChanges = result;
        }

        /// <summary>
        /// Does the same remapping for the third-revision change map, with the same null check and
        /// the same handling of keys that are not in the map.
        /// </summary>
        private static void FixGuidThirdRevisionComponentChanges(Dictionary<Guid, Guid> componentReferenceList)
        {
            if (DocumentNewOrChangedQuantityComponentsClass.ThirdRevisionComponentChanges == null) return;

            var result=new Dictionary<Guid, Enum>();

            foreach (KeyValuePair<Guid, Enum> keyValuePair in DocumentNewOrChangedQuantityComponentsClass.ThirdRevisionComponentChanges)
            {
              Guid newValue;
              if (componentReferenceList.TryGetValue(keyValuePair.Key, out newValue))
                {
                    var val = keyValuePair.Value;

                    result.Add(newValue, val);
                }
                else
                {
                    result.Add(keyValuePair.Key, keyValuePair.Value);
                }
            }

            DocumentNewOrChangedQuantityComponentsClass.ThirdRevisionComponentChanges=result;
        }

        /// <summary>
        /// Does the same remapping for the second-revision change map. Entries whose IDs are not in
        /// componentReferenceList stay unchanged.
        /// </summary>
        private static void FixGuidSecondRevisionComponentChanges(Dictionary<Guid, Guid> componentReferenceList)
        {
            if (DocumentNewOrChangedQuantityComponentsClass.SecondRevisionComponentChanges == null) return;

            var result = new Dictionary<Guid, Enum>();

            foreach (KeyValuePair<Guid, Enum> keyValuePair in DocumentNewOrChangedQuantityComponentsClass.SecondRevisionComponentChanges)
            {
                Guid newValue;
                if (componentReferenceList.TryGetValue(keyValuePair.Key, out newValue))
                {
                    var val = keyValuePair.Value;

                    result.Add(newValue, val);
                }
                else
                {
                    result.Add(keyValuePair.Key, keyValuePair.Value);
                }
            }

            DocumentNewOrChangedQuantityComponentsClass.SecondRevisionComponentChanges = result;
        }

        /// <summary>
        /// Does the same remapping for the first-revision change map. For example, with the entry
        /// {X: value} and the map {X → Y}, the result is {Y: value}.
        /// </summary>
        private static void FixGuidFirstRevisionComponentChanges(Dictionary<Guid, Guid> componentReferenceList)
        {
            if (DocumentNewOrChangedQuantityComponentsClass.FirstRevisionComponentChanges == null) return;

            var result = new Dictionary<Guid, Enum>();

            foreach (KeyValuePair<Guid, Enum> keyValuePair in DocumentNewOrChangedQuantityComponentsClass.FirstRevisionComponentChanges)
            {
                Guid newValue;
                if (componentReferenceList.TryGetValue(keyValuePair.Key, out newValue))
                {
                    var val = keyValuePair.Value;

                    result.Add(newValue, val);
                }
                else
                {
                    result.Add(keyValuePair.Key, keyValuePair.Value);
                }
            }

            DocumentNewOrChangedQuantityComponentsClass.FirstRevisionComponentChanges = result;
        }
        #endregion
    }

    internal class DocumentDescriptionQueryConditions
    {
    }
}
