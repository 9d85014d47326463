/*
 * Provides lookup, document-substitution and template-set helpers that share the class's injected
 * services and `DataRepository` provider. Attribute lookups run raw SQL to find an attribute
 * definition by name, optionally scoped to a configurator code, and build a per-name attribute
 * dictionary whose description depends on the requested language. Long-text substitution loads a
 * Word binary into a `ServerTextControl`, runs the field substituters over it and saves it back.
 * The template-set matrix is built as a `DataTable` with one row per supplier and one bool column
 * per business field, and the save path expects exactly that layout back. The last method marks a
 * table cell in a live text control with an application field that encodes long-text information.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using System.Threading;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using System.Globalization;
using System.ComponentModel;
using System.Xml.Serialization;

using ZENSANIA.SqlExpressionHandling;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.QueryProcessor;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using TXTextControl;
using TXTextControl.Barcode.BarcodeGenerator;
using TXTextControl.DocumentServer;
using TXTextControl.DocumentServer.Fields;
using TXTextControl.WebTextControl.ServerSide;
using LoadSettings = TXTextControl.LoadSettings;
using ReadingDirection = TXTextControl.ReadingDirection;


namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    #region Documents
    public partial class DocumentsDataAccess
    {
        public string GetStringAttributeRangeFromAttribute(string configuratorName, string attributeName)
        {
            // Single quotes are doubled so the values can sit inside SQL string literals; a null
            // name stays null and interpolates as an empty string.
            var safeAttributeName = attributeName?.Replace("'", "''");
            var safeConfiguratorName = configuratorName?.Replace("'", "''");

            // Without a configurator name the query still lists `FO_CONFIGURATORKP` but never
            // joins it, so each matching definition repeats once per configurator row. That is
            // harmless because only one id is kept. With a name, it restricts to definitions under
            // a configurator whose `KFCODE` matches and whose `TOPFKZ` is '0'.
            var reader = DataRepository.Provider.ExecuteDataSet(System.Data.CommandType.Text,

                string.IsNullOrEmpty(configuratorName)

                    ? $@"select FO_MERKMALDEF.FO_MERKMALDEF_ID from dbo.FO_MERKMALDEF, FO_CONFIGURATORKP
                WHERE(dbo.FO_MERKMALDEF.NAME = '{safeAttributeName}')"

                    : $@"select FO_MERKMALDEF.FO_MERKMALDEF_ID from dbo.FO_MERKMALDEF, FO_CONFIGURATORKP
                WHERE(dbo.FO_MERKMALDEF.NAME = '{safeAttributeName}') AND (dbo.FO_MERKMALDEF.FO_CONFIGURATORKP_ID = FO_CONFIGURATORKP.FO_CONFIGURATORKP_ID) AND (FO_CONFIGURATORKP.KFCODE = '{safeConfiguratorName}') AND (FO_CONFIGURATORKP.TOPFKZ='0')").CreateDataReader();

            var id = Guid.Empty;
            using (var nullableDataReader = new NullableDataReader(reader))
            {
                // Each row overwrites `id`, so when several definitions match, the row read last
                // wins; the query gives no ordering.
                while (nullableDataReader.Read())
                {
                    id = nullableDataReader.GetGuid("FO_MERKMALDEF_ID");
                }
            }

            var range = string.Empty;
            // `Guid.Empty` here means no row matched, and the method then returns an empty string
            // without querying the range.
            if (id != Guid.Empty)
            {
                range = GetStringAttributeRange(id);
            }

            return range;
        }

        /// <summary>
        /// Results of every component are appended in list order without de-duplication; an empty
        /// list yields an empty collection.
        /// </summary>
        public GlobalAttributes GetListOfGlobalAttributes(List<Guid> componentIDList)
        {
            var result = new GlobalAttributes();
            foreach (var id in componentIDList)
            {
                var tempGlobalAttribute = _identityService.Repository<IGlobalAttributesRepository>().LoadGlobalAttributes(id);
                foreach (var globalAttribute in tempGlobalAttribute)
                {
                    result.Add(globalAttribute);
                }
            }

            return result;
        }

        public IDictionary<string, AttributeInfo> GetLocalAttributList(string language)
        {
            var localAttributList = new Dictionary<string, AttributeInfo>();
            // The join returns one row per attribute and dictionary language. `DISTINCT` applies
            // to the whole row, so a name with entries in three languages arrives three times.
            using (var reader = new NullableDataReader(DataRepository.Provider.ExecuteDataSet(System.Data.CommandType.Text,
                "select DISTINCT(NAME), DATTYP, OBJTEXT, dbo.STAMM_ATTRDEFDICTIONARY.SPRACHE as SPRACHE from dbo.STAMM_ATTRDEF, dbo.STAMM_ATTRDEFDICTIONARY WHERE (dbo.STAMM_ATTRDEFDICTIONARY.STAMM_ATTRDEF_ID=dbo.STAMM_ATTRDEF.STAMM_ATTRDEF_ID)")
                .CreateDataReader()))
            {
                while (reader.Read())
                {
                    var name = reader.GetNullableString("NAME");
                    var attDatType = reader.GetNullableString("DATTYP");
                    // Cast directly, so a `DBNull` language would throw here, unlike the
                    // description column handled below.
                    var attLanguage = (string)reader["SPRACHE"];
                    var obj = reader["objtext"];

                    var objtext = string.Empty;
                    if (obj != DBNull.Value)
                    {
                        objtext = (string)obj;
                    }

                    // A description is kept only from rows in the requested language; rows in
                    // other languages contribute an empty one.
                    if (attLanguage != language)
                    {
                        objtext = string.Empty;
                    }

                    // The first row for a name creates the entry and fixes its data type.
                    if (!localAttributList.ContainsKey(name))
                    {
                        var value = new AttributeInfo();
                        value.Name = name;
                        value.Description = objtext;
                        value.DatType = attDatType;
                        localAttributList.Add(name, value);
                    }
                    else
                    {
                        // Later rows overwrite the description, so the row read last for a name
                        // decides it: its text if that row is in the requested language, empty
                        // otherwise.
                        if (localAttributList.TryGetValue(name, out var item))
                        {
                            if (attLanguage != language)
                            {
                                item.Description = string.Empty;
                            }
                            else
                            {
                                item.Description = objtext;
                            }
                        }
                    }
                }
            }

            return localAttributList;
        }

        public byte[] SubstituteLongtext(Proposal proposal, TreeStructureItem<ConfigurationItem> configItem, byte[] longtext, string language, string culture, SysCodes sysCodes, bool keepControlChars = true)
        {
            // The given codes are reused only when their first entry is already in the requested
            // language. An empty list gives a null language, so the codes are reloaded unless
            // `language` is itself null.
            var codes = (sysCodes.FirstOrDefault()?.Language != language) ? DocumentHelperClass.LoadSysCodesFirstLanguage(language) : sysCodes;

            using (var textControl = new ServerTextControl())
            {
                DocumentShowMessages.DocGenMessageOnlyTextControl(_client,
                    $"Create ServerTextControl in DocumentDataAccess.SubstituteLongtext. ThreadName: {Thread.CurrentThread.Name}");
                
                // `Create` is followed by polling every 50 ms until the control reports itself
                // created, because loading before that point would act on an unready control.
                textControl.Create();
                while (!textControl.IsCreated)
                {
                    Thread.Sleep(50);
                }

                var loadSettings = new LoadSettings { ValidateFormat = true };
                // A null long text leaves the control empty, so substitution runs on a blank
                // document.
                if (longtext != null)
                {
                    textControl.Load(longtext, BinaryStreamType.MSWord, loadSettings);
                }

                var luaInterpreter = new CheckSubstitutionFieldSyntax(_cachingService, _customDefinitionsService);
                var dataAccessSubFF = new DocumentSubstituteLongTextFields(luaInterpreter, this);

                var substituteKeep = new DocumentSubstituteAttributeFields(_identityService, _sysCodesService);

                var ts = new TimeSpan();
                var saveSettings = new SaveSettings();

                // An empty culture falls back to the current thread culture's name, e.g. "de-CH".
                var culture2 = culture.IsNullOrEmpty() ? CultureInfo.CurrentCulture.ToString() : culture;

                // Both languages are set to the same value, so substitution has no distinct
                // secondary language.
                var langSetting = new LangSetting
                {
                    First = language,
                    Second = language,
                    Profile = culture2
                };

                dataAccessSubFF.SubstituteLongTextFields(_client, textControl, proposal, string.Empty, configItem, langSetting, codes, null, ref ts);

                textControl.Save(out byte[] result, BinaryStreamType.MSWord, saveSettings);

                result = CheckLastCharForNewLine(result, null, 0, "Test");

                // Only when control characters are not to be kept does the saved binary go through
                // a second pass of the attribute-field substituter.
                if (!keepControlChars)
                {
                    result = substituteKeep.DeleteQueryConditionActionFlag(_client, result, true);
                }

                return result;
            }
        }

        /// <summary>
        /// Each supplier becomes one row of `ID` and `Supplier` followed by one bool column per
        /// business field, ordered by code. Columns are named by the code's `SystemTableID` and
        /// captioned with its text. With 2 fields and 3 suppliers the table has 3 rows and 4
        /// columns.
        /// </summary>
        public DataTable GetTemplateSetMatrix(Guid setId, string language)
        {
            var busiField = _identityService.Repository<ISysCodesRepository>()
                .LoadSysCodes("BUSIFIELD", language)
                .OrderBy(x => x.Code)
                .ToList();

            var filter = new FilterCompany
            {
                CompanyType = (int)Common.CommonTypes.Constants.CompanyTypes.Supplier
            };
            // `int.MaxValue` lifts the result limit; null data becomes an empty collection, giving
            // a table with columns but no rows.
            var companies =
                _identityService.Repository<ICompaniesRepository>().GetCompaniesWithFilter(filter, int.MaxValue).ObjectData ??
                new Companies();

            var currentMatrix = _identityService.Repository<ITemplateSetMatrixRepository>().LoadByTemplateHeaderID(setId);

            var table = new DataTable();
            table.Columns.Add(@"ID", typeof(Guid));
            table.Columns.Add(@"Supplier", typeof(string));

            foreach (var sysCode in busiField)
            {
                var dc = new DataColumn();
                dc.DataType = typeof(bool);
                dc.ColumnName = sysCode.SystemTableID.ToString();
                dc.Caption = sysCode.Text;
                table.Columns.Add(dc);
            }

            foreach (var company in companies)
            {
                var row = table.NewRow();
                row[@"ID"] = company.InternalCompanyID;
                row[@"Supplier"] = company.Name1;

                foreach (var field in busiField)
                {
                    // A cell is true when the stored matrix holds an entry for this company and
                    // field code. The scan is linear per cell, so the cost grows with suppliers ×
                    // fields × entries.
                    var isSelectedForTemplateSet = currentMatrix.Any(x =>
                        x.CompanyID == company.InternalCompanyID && x.BusinessField == field.Code);

                    row[field.SystemTableID.ToString()] = isSelectedForTemplateSet;
                }

                table.Rows.Add(row);
            }

            return table;
        }

        /// <summary>
        /// Reads a table in the layout `GetTemplateSetMatrix` produces: column 0 must hold the
        /// company `Guid`, and checked cells are bool columns named by a sys code's
        /// `SystemTableID`. Non-bool cells, such as `ID` and `Supplier`, and unchecked cells add
        /// nothing.
        /// </summary>
        public CoreErrorInfo SaveTemplateSetMatrix(DataTable matrix, Guid setId)
        {
            // All sys codes are loaded unfiltered, and a column maps to a code by comparing its
            // `SystemTableID` string with the column name.
            var busiField = _identityService.Repository<ISysCodesRepository>().LoadSysCodes();

            var currentMatrix = _identityService.Repository<ITemplateSetMatrixRepository>().LoadByTemplateHeaderID(setId);

            var newMatrix = new TemplateSetMatrix();

            foreach (DataRow row in matrix.Rows)
            {
                foreach (DataColumn column in matrix.Columns)
                {
                    var value = row[column.Ordinal];
                    if (value is bool isSelectedForSet)
                    {
                        if (isSelectedForSet)
                        {
                            // `SingleOrDefault` throws if two codes share a `SystemTableID`; no
                            // match leaves the business field null.
                            var businessField =
                                busiField.SingleOrDefault(x => x.SystemTableID.ToString() == column.ColumnName);

                            // Reusing an existing entry keeps its `TemplateMatrixID`, so an
                            // already checked cell is updated rather than added as a new record.
                            var entry = currentMatrix.SingleOrDefault(x =>
                                x.CompanyID == (Guid)row[0] && x.BusinessField == businessField?.Code);
                            if (entry == null)
                            {
                                entry = new TemplateSetMatrixItem
                                {
                                    TemplateMatrixID = Guid.NewGuid()
                                };
                            }

                            entry.BusinessField = businessField?.Code;
                            entry.CompanyID = (Guid)row[0];
                            entry.TemplateHeaderID = setId;

                            newMatrix.Add(entry);
                        }
                    }

                }
            }

            // Stored entries whose id is absent from the new set were unchecked and are marked
            // deleted. Reused entries are the same objects in both collections.
            foreach (var entry in currentMatrix)
            {
                if (newMatrix.SingleOrDefault(x => x.TemplateMatrixID == entry.TemplateMatrixID) == null)
                {
                    entry.MarkAsDeleted();
                }
            }

            // Deletions are saved first; only the second save's result is returned to the caller.
            _identityService.Repository<ITemplateSetMatrixRepository>().Save(currentMatrix);
            return _identityService.Repository<ITemplateSetMatrixRepository>().Save(newMatrix);
        }

        public bool SetLongTextInfo(LongtextInformationParameterClass args)
        {
            // The cell name has the form "#<component>|<element
            // type>|<profile>|<language>|<source>|LongtextInformation".
            var fieldName =
                $@"#{args.ComponentId}|{args.TextElementType}|{args.Profile}|{args.Language}|{args.SourceObject}|" + LongTextFieldType.LongtextInformation;
            
            
            args.TableCell.Name = fieldName;
            // `Start - 1` turns the cell position into a selection index with an empty selection,
            // i.e. a caret at the cell's first character.
            args.Tx.Selection.Start = args.TableCell.Start - 1;
            var endPosition = args.TableCell.Start + args.TableCell.Length;
            args.Tx.Selection.Length = 0;

            var tempX = 0;

            // While the caret sits on an application field, it is moved one character forward. The
            // loop stops when a step makes no progress, i.e. the start is no larger than the last
            // recorded value, or when the cell end is reached. For a caret at 10 with a field
            // covering 10 to 14, it ends at 15.
            while (args.Tx.ApplicationFields.GetItem() != null)
            {
                args.Tx.Selection.Start++;
                if (tempX > 0)
                {
                    if (tempX >= args.Tx.Selection.Start)
                    {
                        break;
                    }
                }

                tempX = args.Tx.Selection.Start;
                args.Tx.Selection.Length = 0;

                if (args.Tx.Selection.Start >= endPosition)
                {
                    break;
                }
            }

            tempX = 0;

            // The same forward walk is repeated for ordinary text fields, starting from wherever
            // the first walk stopped.
            while (args.Tx.TextFields.GetItem() != null)
            {
                args.Tx.Selection.Start++;
                if (tempX > 0)
                {
                    if (tempX >= args.Tx.Selection.Start)
                    {
                        break;
                    }
                }

                tempX = args.Tx.Selection.Start;
                args.Tx.Selection.Length = 0;

                if (args.Tx.Selection.Start >= endPosition)
                {
                    break;
                }
            }

            tempX = 0;
            string savedText = string.Empty;

            // If the control cannot select one character at this point, the caret is reset to the
            // cell's first character.
            args.Tx.Selection.Length = 1;
            if (args.Tx.Selection.Length != 1)
            {
                args.Tx.Selection.Length = 0;
                args.Tx.Selection.Start = (args.TableCell.Start - 1);
            }

            args.Tx.Selection.Length = 1;
            int tempY = 0;

            // This scans forward one character at a time until a space is selected. It stops when
            // the start stops changing, fails to exceed the last recorded value, or reaches the
            // cell end.
            while (args.Tx.Selection.Text != " ")
            {
                args.Tx.Selection.Start++;
                if (tempY == args.Tx.Selection.Start)
                {
                    break;
                }

                tempY = args.Tx.Selection.Start;

                if (tempX > 0)
                {
                    if (tempX >= args.Tx.Selection.Start)
                    {
                        break;
                    }
                }

                tempX = args.Tx.Selection.Start;
                args.Tx.Selection.Length = 1;

                if (args.Tx.Selection.Start >= endPosition)
                {
                    break;
                }
            }

            // If the scan ran past the cell and the cell has text, its first character is saved
            // and removed; it returns as the field's text below.
            if (args.Tx.Selection.Start >= (args.TableCell.Start + args.TableCell.Length) &&
                args.TableCell.Text.Length > 0)
            {
                args.Tx.Selection.Length = 0;
                args.Tx.Selection.Start = (args.TableCell.Start - 1);
                args.Tx.Selection.Length = 1;
                savedText = args.Tx.Selection.Text;

                args.Tx.Clear();
            }

            // A start of 0 takes the same path, except that the character is left in place when an
            // image lies within the selected range, so the image is not removed.
            if (args.Tx.Selection.Start == 0 && args.TableCell.Text.Length > 0)
            {
                args.Tx.Selection.Length = 0;
                args.Tx.Selection.Start = (args.TableCell.Start - 1);
                args.Tx.Selection.Length = 1;
                savedText = args.Tx.Selection.Text;

                bool foundImage = false;

                if (args.Tx.Images?.Count > 0)
                {
                    foreach (var item in args.Tx.Images)
                    {
                        if (item is Image img)
                        {
                            if (img.TextPosition > args.Tx.Selection.Start)
                            {
                                if (img.TextPosition <= (args.Tx.Selection.Start + args.Tx.Selection.Length))
                                {
                                    foundImage = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (!foundImage)
                {
                    args.Tx.Clear();
                }
            }

            // The inserted field's type name is the cell name without its type suffix; the type
            // travels as the single parameter instead.
            var filenameInternal1 =
                $@"#{args.ComponentId}|{args.TextElementType}|{args.Profile}|{args.Language}|{args.SourceObject}";
            var result = new[] {LongTextFieldType.LongtextInformation.ToString()};

            // A selection still wider than one character is reduced to the cell's first character,
            // which is saved and cleared as above.
            if (args.Tx.Selection.Length > 1)
            {
                args.Tx.Selection.Length = 0;
                args.Tx.Selection.Start = (args.TableCell.Start - 1);
                args.Tx.Selection.Length = 1;
                savedText = args.Tx.Selection.Text;

                args.Tx.Clear();
            }

            // The saved character, possibly empty, becomes the visible text of the new field at
            // the current selection.
            var tf = new TXTextControl.ApplicationField(
                (TXTextControl.ApplicationFieldFormat)7,
                filenameInternal1, savedText, result);

            // Returns the control's result of adding the field.
            return args.Tx.ApplicationFields.Add(tf);
        }

    }
    #endregion
}
