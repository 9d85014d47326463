#region Using directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;

using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.DocumentGenerator;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
#endregion

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    #region class DocumentRepresentationFlag
    /// <summary>
    /// Decides, per component, whether it is printed in a text repetition area. Each
    /// RepresentationFlags entry holds a three-state PrintComponentFlag: true means print, false
    /// means do not print under OR linking, and null means excluded under AND linking. Rules never
    /// set a null flag back to true, so an AND exclusion survives every later rule.
    /// </summary>
    public class DocumentRepresentationFlag
    {
        #region IdentitiyService

        private readonly ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IIdentityService _identityService;

        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : DocumentRepresentationFlag</para>
        /// <para>Anzeigename: DocumentRepresentationFlag</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// Konstruktor um Service als Argument einzubinden
        /// <para/>
        /// <para>Kommentar:</para>
        /// Konstruktor um Service als Argument einzubinden
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="identityService"></param>
        public DocumentRepresentationFlag(ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IIdentityService identityService)
        {
            _identityService = identityService;
        }
        #endregion
    
        // ################### Anfang Methoden der Klasse ################################################

        // Flag allen Komponenten hinzufügen
        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : SetRepresentationFlagForAllItems</para>
        /// <para>Anzeigename: SetRepresentationFlagForAllItems</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// Setzt das DocumentRepresentation-Flag für alle Komponenten
        /// <para/>
        /// <para>Kommentar:</para>
        /// Setzt das DocumentRepresentation-Flag für alle Komponenten
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="textRepetitionAreaItem"></param>
        ///<param name="configuration"></param>
        ///<returns></returns>
        public TextRepetitionAreaItem SetRepresentationFlagForAllItems(ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IClientCommunicationService Client, TextRepetitionAreaItem textRepetitionAreaItem, Configuration configuration)
        {
            // The thread name is used as the repetition area label in the debug message, so the
            // name given to the generating thread shows up in these log lines.
            DocumentShowMessages.CreateDocumentGeneratorMessages(Client,"SetRepresentationFlagForAllItems Begin: (Repetition area:" +
						  Thread.CurrentThread.Name +
						  ")",
						  DocumentGeneratorOfDetailMessagesEnums.OfDetails.LevelDebug);

            // Visits every tree node depth first and marks each component for printing, with no
            // condition. This overwrites any null or false flag left by earlier rules.
            foreach (TreeStructureItem<ConfigurationItem> treeStructureItem in configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator) // alle Komponenten mit Sachbearbeiterkontrolle
            {
                if ((treeStructureItem != null) &&
                    (treeStructureItem.Value != null))
                {
                    var item = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == treeStructureItem.Value.ComponentID).Select(entry => entry.Value);
                    if (item != null)
                    {
                        item.First().PrintComponentFlag = true;
                    }
                }
            }

            DocumentShowMessages.CreateDocumentGeneratorMessages(Client,"SetRepresentationFlagForAllItems End: (Repetition area:" +
									  Thread.CurrentThread.Name +
									  ")",
									  DocumentGeneratorOfDetailMessagesEnums.OfDetails.LevelDebug);
            return textRepetitionAreaItem;
        }

        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : SetRepresentationNonFlagForAllItems</para>
        /// <para>Anzeigename: SetRepresentationNonFlagForAllItems</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// Setzt das No-Print-Flag bei allen Komponenten
        /// <para/>
        /// <para>Kommentar:</para>
        /// 
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="textRepetitionAreaItem"></param>
        ///<param name="configuration"></param>
        public TextRepetitionAreaItem SetRepresentationNonFlagForAllItems(ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IClientCommunicationService Client, TextRepetitionAreaItem textRepetitionAreaItem, Configuration configuration)
        {
            DocumentShowMessages.CreateDocumentGeneratorMessages(Client,"SetRepresentationNonFlagForAllItems Begin: (Repetition area:" +
						  Thread.CurrentThread.Name +
						  ")",
						  DocumentGeneratorOfDetailMessagesEnums.OfDetails.LevelDebug);

            // Clears every component to false, including any null AND marker. A pass over the area
            // can start from this state so that later OR rules can switch single components on.
            foreach (TreeStructureItem<ConfigurationItem> treeStructureItem in configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator) // alle Komponenten mit Sachbearbeiterkontrolle
            {
                if ((treeStructureItem != null) &&
                    (treeStructureItem.Value != null))
                {
                    var item = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == treeStructureItem.Value.ComponentID).Select(entry => entry.Value);
                    if (item != null)
                    {
                        item.First().PrintComponentFlag = false;
                    }
                }
            }

            DocumentShowMessages.CreateDocumentGeneratorMessages(Client,"SetRepresentationNonFlagForAllItems End: (Repetition area:" +
									  Thread.CurrentThread.Name +
									  ")",
									  DocumentGeneratorOfDetailMessagesEnums.OfDetails.LevelDebug);
            return textRepetitionAreaItem;
        }

        // Flag für Eintragbenötigte Komponenten
        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : SetRepresentationFlagForEntryComponentAlways</para>
        /// <para>Anzeigename: SetRepresentationFlagForEntryComponentAlways</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// Setzt das Flag für Eintragen benötigte Komponenten
        /// <para/>
        /// <para>Kommentar:</para>
        /// Setzt das Flag für Eintragen benötigte Komponenten
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="textRepetitionAreaItem"></param>
        ///<param name="configurationItem"></param>
        ///<param name="andLinking"></param>
        ///<returns></returns>
        public TextRepetitionAreaItem SetRepresentationFlagForEntryComponentAlways(TextRepetitionAreaItem textRepetitionAreaItem, ConfigurationItem configurationItem, bool andLinking)
        {			// mit Flag versehen
            // Sets the flag to true without the null check the other rules use, so this also
            // revives a component that an AND rule excluded. The andLinking argument is not read
            // here.
            var item =
	            textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == configurationItem.ComponentID).Select(entry => entry.Value);
            if (item != null)
            {
                item.First().PrintComponentFlag = true;
            }

            return textRepetitionAreaItem;
        }

        // Flag für eine bestimmte Anzahl Ordnungszahlstelle setzen
        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : SetRepresentationFlagForAOSelect</para>
        /// <para>Anzeigename: SetRepresentationFlagForAOSelect</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// Setzt das Flag für eine bestimmte Anzahl Ordnungszahlstelle
        /// <para/>
        /// <para>Kommentar:</para>
        /// Setzt das Flag für eine bestimmte Anzahl Ordnungszahlstelle
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="textRepetitionAreaItem"></param>
        ///<param name="configuration"></param>
        ///<param name="sAOSelect"></param>
        ///<param name="andLinking"></param>
        ///<returns></returns>
        public TextRepetitionAreaItem SetRepresentationFlagForAOSelect(TextRepetitionAreaItem textRepetitionAreaItem, Configuration configuration, string sAOSelect, bool andLinking)
        {
            // sAOSelect has two special values. "*" matches every component that has an ordinal
            // number or has a child with the ordinal number, and "Ø" matches components without an
            // inherited ordinal number. Any other value must equal AoSelectInherited, or
            // HasChildOfAOSelect must report a child with that number.
            foreach (TreeStructureItem<ConfigurationItem> treeStructureItem in configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator) // alle Komponenten mit Sachbearbeiterkontrolle
            {
                if ((treeStructureItem != null) &&
                    (treeStructureItem.Value != null))
                {
                    var item = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == treeStructureItem.Value.ComponentID).Select(entry => entry.Value);
                    if (item != null)
                    {
                        if (sAOSelect == "*") // alle Angebotspositionen
                        {
                            // A parent is kept when one of its children carries the ordinal
                            // number, so a heading is still printed above matching positions.
                            if ((DocumentAOSelectQueryConditions.HasChildOfAOSelect(treeStructureItem, sAOSelect))
                                || (!string.IsNullOrEmpty(treeStructureItem.Value.AoSelectInherited))) // Alle mit einer Ordnungzahl
                            {
                                // ok keine Änderungen machen da diese in den Normalen Druck sollen
                                if (item.First().PrintComponentFlag != null)
                                {
                                    item.First().PrintComponentFlag = true;
                                }
                            }
                            else
                            {
                                SetPrintComponentFlagWithLinking(andLinking, item.FirstOrDefault());
                            }
                        }
                        else if (sAOSelect == "Ø") // alle Komponenten ohne Ordnungszahl
                        {
                            // An empty or null AoSelectInherited counts as "no ordinal number".
                            // Such components are kept, and all others go through the AND/OR
                            // linking.
                            if (string.IsNullOrEmpty(treeStructureItem.Value.AoSelectInherited))
                            {
                                // ok keine Änderungen machen da diese in den Normalen Druck sollen
                                if (item.First().PrintComponentFlag != null)
                                {
                                    item.First().PrintComponentFlag = true;
                                }
                            }
                            else
                            {
                                SetPrintComponentFlagWithLinking(andLinking, item.FirstOrDefault());
                            }
                        }
                        else if ((DocumentAOSelectQueryConditions.HasChildOfAOSelect(treeStructureItem, sAOSelect)) ||
						 ((!string.IsNullOrEmpty(treeStructureItem?.Value?.AoSelectInherited)) && treeStructureItem?.Value?.AoSelectInherited == sAOSelect)) // mit bestimmter Ordnugzahl
                        {
                            // ok keine Änderungen machen da diese in den Normalen Druck sollen
                            if (item.First().PrintComponentFlag != null)
                            {
                                item.First().PrintComponentFlag = true;
                            }
                        }
                        else
                        {
                            SetPrintComponentFlagWithLinking(andLinking, item.FirstOrDefault());
                        }
                    }
                }
            }// foreach (TreeStructureItem<ConfigurationItem> treeStructureItem in configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator)

            return textRepetitionAreaItem;
        }

        /// <summary>
        /// Central AND/OR rule for a component that fails a condition. With AND linking the flag
        /// becomes null, which the other rules leave alone, so the component stays out whatever
        /// later rules say. With OR linking only a flag that is not already true becomes false, so
        /// a component that matched an earlier rule keeps printing.
        /// </summary>
        private static void SetPrintComponentFlagWithLinking(bool andLinking, RepresentationFlag representationFlag)
        {
	        if (representationFlag != null)
	        {
		        if (andLinking)
		        {
                    // Null is the AND "excluded" marker. Later rules test for null before setting
                    // true, so this result cannot be undone within the same pass.
                    representationFlag.PrintComponentFlag = null;
                }
                else
		        {
			        // Under OR linking a match from an earlier rule must win. For example, a
			        // component set to true by a group rule stays true even when it then fails a
			        // level rule.
			        if (representationFlag.PrintComponentFlag != true)
			        {
                        representationFlag.PrintComponentFlag = false;
                    }
                }
	        }
        }

        // Kalkulationsflag
        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : SetRepresentationFlagForKalkFlag</para>
        /// <para>Anzeigename: SetRepresentationFlagForKalkFlag</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// Setzt das Flag für die Komponente "PriceEdition"
        /// <para/>
        /// <para>Kommentar:</para>
        /// Setzt das Flag für die Komponente "PriceEdition"
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="client"></param>
        ///<param name="textRepetitionAreaItem"></param>
        ///<param name="configuration"></param>
        ///<param name="sysCodes"></param>
        ///<param name="andLinking"></param>
        ///<returns></returns>
        public TextRepetitionAreaItem SetRepresentationFlagForKalkFlag(ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IClientCommunicationService client, TextRepetitionAreaItem textRepetitionAreaItem, Configuration configuration, SysCodes sysCodes, bool andLinking)
        {
            // History values are never requested here; the field is always read from the current
            // configuration item.
            bool isHistory = false;

            foreach (TreeStructureItem<ConfigurationItem> treeStructureItem in configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator) // alle Komponenten mit Sachbearbeiterkontrolle
            {
                if ((treeStructureItem != null) &&
                    (treeStructureItem.Value != null))
                {
                    var item = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == treeStructureItem.Value.ComponentID).Select(entry => entry.Value);
                    if (item != null)
                    {
                        try
                        {
                            // The PriceEdition field is read through substitution, with code lists
                            // resolved to their value. Only the exact text "1" counts as a match,
                            // so for example "1.0" or " 1" would not match.
                            // LoadConfigurationItemCustomDefinitionValues is passed so that the
                            // substitution can load custom field values on demand.
                            if (SubstituteConfigurationItem.GetConfigurationItemField("PriceEdition", treeStructureItem.Value, sysCodes, LoadConfigurationItemCustomDefinitionValues, isHistory, SysCodesSubstituteModeEnums.SubstituteMode.GetValueInCaseOfCodeList).ToString() == "1")           // Materialien
                            {
                                // ok keine Änderungen machen da diese in den Normalen Druck sollen
                                if (item.First().PrintComponentFlag != null)
                                {
                                    item.First().PrintComponentFlag = true;
                                }
                            }
                            else
                            {
                                SetPrintComponentFlagWithLinking(andLinking, item.FirstOrDefault());
                            }
                        }
                        catch (Exception ex)
                        {
                            // A NotSupportedException is reported to the client at the important
                            // level and rethrown with the element ID. Any other exception is
                            // rethrown as it is, so the document is not printed from a rule that
                            // was never evaluated.
                            if (ex is NotSupportedException)
                            {
                                string sElementID = treeStructureItem?.Value?.ElementID; 
                                string sMessage = string.Format("ERROR in Methode SetRepresentationFlagForKalkFlag (ElementID: {0})" + Environment.NewLine + "{1}", sElementID, ex.Message);
                                DocumentShowMessages.CreateDocumentGeneratorMessages(client, sMessage, DocumentGeneratorOfDetailMessagesEnums.OfDetails.LevelImportant);
                                throw new DocumentGeneratingException(sMessage);
                            }
                            throw;
                        }
                    }
                }
            }	// foreach (TreeStructureItem<ConfigurationItem> treeStructureItem in configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator)

            return textRepetitionAreaItem;
        }
        // Methode um im Kalkulationsflag von Custem_Field_Definition zu lesen
        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : LoadConfigurationItemCustomDefinitionValues</para>
        /// <para>Anzeigename: LoadConfigurationItemCustomDefinitionValues</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// <para/>
        /// <para>Kommentar:</para>
        ///Methode um im Kalkulationsflag von Custem_Field_Definition zu lesen
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="configurationItem"></param>
        private void LoadConfigurationItemCustomDefinitionValues(ConfigurationItem configurationItem)
        {
            // Loads the custom definition values into the given item through the configuration
            // repository of the injected identity service. It is used as the loader callback for
            // field substitution.
            _identityService.Repository<IConfigurationRepository>().LoadCustomDefinitionValues(configurationItem);
        }

        // Ebenen
        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : SetRepresentationFlagForLevelOnly</para>
        /// <para>Anzeigename: SetRepresentationFlagForLevelOnly</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// Setzt das Flag für die Ebenen
        /// <para/>
        /// <para>Kommentar:</para>
        /// Setzt das Flag für die Ebenen
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="textRepetitionAreaItem"></param>
        ///<param name="configuration"></param>
        ///<param name="nLevel"></param>
        ///<param name="andLinking"></param>
        ///<returns></returns>
        public TextRepetitionAreaItem SetRepresentationFlagForLevelOnly(TextRepetitionAreaItem textRepetitionAreaItem, Configuration configuration, string nLevel, bool andLinking)
        {
            // Keeps only the components on exactly level nLevel. Their flags are not touched, so
            // they keep whatever earlier rules gave them. Every other level goes through the
            // AND/OR linking. nLevel must parse as a 16-bit integer, otherwise Convert throws.
            foreach (TreeStructureItem<ConfigurationItem> treeStructureItem in configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator) // alle Komponenten der Ebene
            {
                if ((treeStructureItem != null) &&
                    (treeStructureItem.Value != null))
                {
                    if (treeStructureItem.Value.Level != Convert.ToInt16(nLevel))
                    {
                        var item = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == treeStructureItem.Value.ComponentID).Select(entry => entry.Value);
                        if (item != null)
                        {
                            SetPrintComponentFlagWithLinking(andLinking, item.FirstOrDefault());
                        }
                    }
                }
            }
            return textRepetitionAreaItem;
        }
        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : SetRepresentationFlagForLevelIncluded</para>
        /// <para>Anzeigename: SetRepresentationFlagForLevelIncluded</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// Setzt das Flag für die Ebenen
        /// <para/>
        /// <para>Kommentar:</para>
        /// Setzt das Flag für die Ebenen
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="textRepetitionAreaItem"></param>
        ///<param name="configuration"></param>
        ///<param name="nLevel"></param>
        ///<param name="andLinking"></param>
        ///<returns></returns>
        public TextRepetitionAreaItem SetRepresentationFlagForLevelIncluded(TextRepetitionAreaItem textRepetitionAreaItem, Configuration configuration, string nLevel, bool andLinking)
        {
            // Keeps level nLevel and all levels above it (smaller numbers). For example, with
            // nLevel "2", levels 1 and 2 are untouched and levels 3 and deeper are linked.
            foreach (TreeStructureItem<ConfigurationItem> treeStructureItem in configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator) // alle Komponenten der Ebene
            {
                if ((treeStructureItem != null) &&
                    (treeStructureItem.Value != null))
                {
                    if (treeStructureItem.Value.Level > Convert.ToInt16(nLevel))
                    {
                        var item = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == treeStructureItem.Value.ComponentID).Select(entry => entry.Value);
                        if (item != null)
                        {
                            SetPrintComponentFlagWithLinking(andLinking, item.FirstOrDefault());
                        }
                    }
                }
            }
            return textRepetitionAreaItem;
        }

        // Ebenen an Positionselement
        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : SetRepresentationFlagForPosNo</para>
        /// <para>Anzeigename: SetRepresentationFlagForPosNo</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// Setzt das Flag für die Positionsnummer
        /// <para/>
        /// <para>Kommentar:</para>
        /// Setzt das Flag für die Positionsnummer
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="textRepetitionAreaItem"></param>
        ///<param name="configuration"></param>
        ///<param name="andLinking"></param>
        ///<returns></returns>
        public TextRepetitionAreaItem SetRepresentationFlagForPosNo(TextRepetitionAreaItem textRepetitionAreaItem, Configuration configuration, bool andLinking)
        {
            // A component with a non-empty Posno (position number) is kept, which means true
            // unless it is AND-excluded. One with no position number is linked.
            foreach (TreeStructureItem<ConfigurationItem> treeStructureItem in configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator) // alle Element mit PositionsNummer
            {
                if (treeStructureItem?.Value != null)
                {
                    var item = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == treeStructureItem.Value.ComponentID).Select(entry => entry.Value);
                    if (!string.IsNullOrEmpty(treeStructureItem.Value.Posno))
                    {
                        if (item.First().PrintComponentFlag != null)
                        {
                            item.First().PrintComponentFlag = true;
                        }
                    }
                    else
                    {
                        SetPrintComponentFlagWithLinking(andLinking, item.FirstOrDefault());
                    }
                }
            }
            return textRepetitionAreaItem;
        }

        // Unterleistungsbeschreibung nein
        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : SetRepresentationFlagForSubDescriptionFlag</para>
        /// <para>Anzeigename: SetRepresentationFlagForSubDescriptionFlag</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// Setzt das Flag für die Ausnahmen von Unterleistungsbeschreibung 
        /// <para/>
        /// <para>Kommentar:</para>
        /// Setzt das Flag für die Ausnahmen von Unterleistungsbeschreibung 
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="textRepetitionAreaItem"></param>
        ///<param name="configuration"></param>
        ///<param name="andLinking"></param>
        ///<returns></returns>
        public TextRepetitionAreaItem SetRepresentationFlagForSubDescriptionFlag(TextRepetitionAreaItem textRepetitionAreaItem, Configuration configuration, bool andLinking)
        {
            // Components whose element has Flag3_SubDescription set are forced to true without the
            // null check, so they print even after an AND exclusion. All other components go
            // through the linking.
            foreach (TreeStructureItem<ConfigurationItem> treeStructureItem in configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator) // alle Komponenten die eine Unterleistung sind
            {
                if ((treeStructureItem != null) &&
                    (treeStructureItem.Value != null) &&
                   (treeStructureItem.Value.Element != null) &&
                    (treeStructureItem.Value.Element.Flag3_SubDescription))
                {
                    var item = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == treeStructureItem.Value.ComponentID).Select(entry => entry.Value);
                    if (item != null)
                    {       // mit Flag versehen
                        item.First().PrintComponentFlag = true;
                    }
                }
                else if (treeStructureItem?.Value != null)
                {
                    var item = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == treeStructureItem.Value.ComponentID).Select(entry => entry.Value);
                    if (item != null)
                    {
                        SetPrintComponentFlagWithLinking(andLinking, item.FirstOrDefault());

                    }
                }
            }
            return textRepetitionAreaItem;
        }

        // Charakteristik
        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : SetRepresentationFlagForCharacteristics</para>
        /// <para>Anzeigename: SetRepresentationFlagForCharacteristics</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// Setzt das Flag für Charakteristik
        /// <para/>
        /// <para>Kommentar:</para>
        /// Setzt das Flag für Charakteristik
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="textRepetitionAreaItem"></param>
        ///<param name="configuration"></param>
        ///<param name="sCharacteristics"></param>
        ///<param name="andLinking"></param>
        ///<returns></returns>
        public TextRepetitionAreaItem SetRepresentationFlagForCharacteristics(TextRepetitionAreaItem textRepetitionAreaItem, Configuration configuration, string sCharacteristics, bool andLinking)
        {
            // sCharacteristics is a pipe-separated list of 1-based positions in the item's
            // GroupCharacteristics string. An empty filter makes every component fail the rule and
            // go through the linking.
            foreach (TreeStructureItem<ConfigurationItem> treeStructureItem in configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator) // alle Komponenten mit Char.
            {
                if ((treeStructureItem != null) &&
                    (treeStructureItem.Value != null))
                {
                    if ((treeStructureItem.Value.GroupCharacteristics != null) &&
                        (sCharacteristics != "") &&
                        ExistingInGroupCharateristics(treeStructureItem.Value, sCharacteristics))
                    {
                        var item = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == treeStructureItem.Value.ComponentID).Select(entry => entry.Value);
                        if ((item != null) && (item.First().PrintComponentFlag != null))
                        {        // mit Flag versehen
                            item.First().PrintComponentFlag = true;
                        }
                    }
                    else if (treeStructureItem?.Value != null)
                    {
                        var item = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == treeStructureItem.Value.ComponentID).Select(entry => entry.Value);

                        SetPrintComponentFlagWithLinking(andLinking, item.FirstOrDefault());
                    }
                }
            }
            return textRepetitionAreaItem;
        }

        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : ExistingInGroupCharateristics</para>
        /// <para>Anzeigename: ExistingInGroupCharateristics</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// Prüft ob in Charakteristikwert enthalten ist
        /// <para/>
        /// <para>Kommentar:</para>
        /// Prüft ob in Charakteristikwert enthalten ist
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="configurationItem"></param>
        ///<param name="sCharacteristics"></param>
        ///<returns></returns>
        private bool ExistingInGroupCharateristics(ConfigurationItem configurationItem, string sCharacteristics)
        {
            bool ReturnValue = false;
            string[] RangeValues = null;

			// wie %Char% auswertten   123|12|13
			RangeValues = sCharacteristics.Split('|');

            foreach (string sRangeValue in RangeValues)
            {
                // Empty entries and "0" are skipped, because position 0 does not exist in the
                // 1-based scheme.
                if (((configurationItem.GroupCharacteristics != null)) && (sRangeValue != "") &&
                    (sRangeValue != "0"))
                {	// ist eine prozent- oder Wertangabe
                    // Positions past the end of the string do not match and are not an error. With
                    // a string of length 5, position 12 is simply ignored.
                    if ((configurationItem.GroupCharacteristics.Length > (Convert.ToInt32(sRangeValue) - 1)))
                    {
                        // Only the character '1' counts as set. Any other character at that
                        // position is treated as not set.
                        if (configurationItem.GroupCharacteristics[Convert.ToInt32(sRangeValue) - 1] == '1')
                        {
                            ReturnValue = true;
                            break;
                        }
                    }
                }
            }

            return ReturnValue;
        }

        // Gruppen
        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : SetRepresentationFlagForGroups</para>
        /// <para>Anzeigename: SetRepresentationFlagForGroups</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// Setzt das Flag für Gruppen
        /// <para/>
        /// <para>Kommentar:</para>
        /// Setzt das Flag für Gruppen
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="textRepetitionAreaItem"></param>
        ///<param name="configuration"></param>
        ///<param name="sGroups"></param>
        ///<param name="andLinking"></param>
        ///<returns></returns>
        public TextRepetitionAreaItem SetRepresentationFlagForGroups(TextRepetitionAreaItem textRepetitionAreaItem, Configuration configuration, string sGroups, bool andLinking)
        {
            // sGroups is a pipe-separated list of group numbers. A component matches when its
            // ElementGroup equals one of them. Components without a group, and every component
            // when sGroups is empty, go through the linking.
            foreach (TreeStructureItem<ConfigurationItem> treeStructureItem in configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator) // alle Komponenten mit Groups
            {
                if ((treeStructureItem?.Value?.ElementGroup != null) &&
                    (sGroups != "") &&
                    (ExistingInGroups(treeStructureItem.Value, sGroups)))
                {
                    var item = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == treeStructureItem.Value.ComponentID).Select(entry => entry.Value);
                    if (item.First().PrintComponentFlag != null)
                    {        // mit Flag versehen
                        item.First().PrintComponentFlag = true;
                    }
                }
                else if (treeStructureItem?.Value != null)
                {
                    var item = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == treeStructureItem.Value.ComponentID).Select(entry => entry.Value);
                    SetPrintComponentFlagWithLinking(andLinking, item.FirstOrDefault());
                }
            }        // foreach (TreeStructureItem<ConfigurationItem> treeStructureItem in configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator)


            return textRepetitionAreaItem;
        }
        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : ExistingInGroups</para>
        /// <para>Anzeigename: ExistingInGroups</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// Prüft ob sich in der Gruppe befindet
        /// <para/>
        /// <para>Kommentar:</para>
        /// Prüft ob sich in der Gruppe befindet
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="configurationItem"></param>
        ///<param name="sGroups"></param>
        ///<returns></returns>
        private bool ExistingInGroups(ConfigurationItem configurationItem, string sGroups)
        {
            bool bRetValue = false;

			// wie %Char% auswertten   123|12|13
			var RangeValues = sGroups.Split('|');

            foreach (string sRangeValue in RangeValues)
            {
                // Each entry is parsed with Convert.ToInt32, so an entry like "4a" throws
                // FormatException instead of being skipped. Empty entries from a trailing or
                // doubled '|' are skipped.
                if (sRangeValue != "")
                {
                    if (configurationItem.ElementGroup != null)
                    {
                        if (configurationItem.ElementGroup.Value == Convert.ToInt32(sRangeValue))
                        {
                            bRetValue = true;
                            break;
                        }
                    }
                }
            }

            return (bRetValue);
        }

        // Ausgabeebenen definieren
        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : SetRepresentationFlagForOutputLevelWithSubComponents</para>
        /// <para>Anzeigename: SetRepresentationFlagForOutputLevelWithSubComponents</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// Setzt das Flag für die Ausgabeebene mit alle Unterkomponenten
        /// <para/>
        /// <para>Kommentar:</para>
        /// Setzt das Flag für die Ausgabeebene mit alle Unterkomponenten wenn &lt; &gt;0 ansont nicht ausgeben
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="textRepetitionAreaItem"></param>
        ///<param name="configuration"></param>
        ///<param name="nOutputLevel"></param>
        ///<param name="componentMapping"></param>
        ///<param name="andLinking"></param>
        ///<returns></returns>
        public TextRepetitionAreaItem SetRepresentationFlagForOutputLevelWithSubComponents(TextRepetitionAreaItem textRepetitionAreaItem, Configuration configuration, string nOutputLevel, DocumentConfigurationDictionariesList componentMapping, bool andLinking)
        {
            // mit der Mapingtabelle weitermachen
            for (int i = 0; i <= componentMapping.ComponentIDAbsoluteIndexList.Count; i++)
            {
                TreeStructureItem<ConfigurationItem> treeStructureItem;

                // ist der erst level
                if (componentMapping.AbsoluteIndexTreeStructureItemList.TryGetValue(i, out treeStructureItem))
                {
                    if ((treeStructureItem != null) &&
                        (treeStructureItem.Value != null))
                    {
                        // An OutputLevel of null or 0 means the component has no restriction and
                        // always counts as visible. Otherwise it is visible when OutputLevel is
                        // less than or equal to nOutputLevel. For example, with nOutputLevel "2",
                        // levels 1 and 2 are shown and level 3 is not.
                        if ((treeStructureItem.Value.OutputLevel == null) ||
                            (treeStructureItem.Value.OutputLevel == 0) ||
                            (treeStructureItem.Value.OutputLevel <= Convert.ToInt16(nOutputLevel)))
                        {
                            // ToList runs the lookup once, so both reads of First below use the
                            // same snapshot.
                            var item = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == treeStructureItem.Value.ComponentID).Select(entry => entry.Value).ToList();
                            if(item.First().PrintComponentFlag != null)
                            {
                                item.First().PrintComponentFlag = true;
                                // A visible component is finished once its flag is set. Its
                                // children are still visited later on their own index.
                                continue;
                            }
                        }
                        else if (treeStructureItem.Children.Count > 0)	// Children vorhanden
                        {
                            // A component above the output level that has children is hidden
                            // together with its whole subtree by nulling the flags. That is
                            // stronger than the linking and applies even under OR. The loop index
                            // is set to the mapping index that SetOutputLevelForChildren returns,
                            // and after i++ the loop goes on from there.
                            i = SetOutputLevelForChildren(ref textRepetitionAreaItem, treeStructureItem, componentMapping);
                        }
						else
						{
							
                            var item = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == treeStructureItem.Value.ComponentID).Select(entry => entry.Value);
                            SetPrintComponentFlagWithLinking(andLinking, item.FirstOrDefault());

                        }
                    }
                }
            }
            return textRepetitionAreaItem;
        }

        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : SetOutputLevelForChildren</para>
        /// <para>Anzeigename: SetOutputLevelForChildren</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// Flag für die Ausgabeebene mit alle Unterkomponenten
        /// <para/>
        /// <para>Kommentar:</para>
        /// Flag für die Ausgabeebene mit alle Unterkomponenten
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="configurationItem"></param>
        ///<param name="documentConfigurationDictionariesList"></param>
        ///<returns></returns>
        private int SetOutputLevelForChildren(ref TextRepetitionAreaItem textRepetitionAreaItem, TreeStructureItem<ConfigurationItem> configurationItem,
                                               DocumentConfigurationDictionariesList documentConfigurationDictionariesList)
        {
            // Level holds the absolute mapping index of the last direct child found in
            // ComponentIDAbsoluteIndexList. That is the value returned to the caller's loop.
            // Children that are not in the mapping leave it unchanged, and with no children it
            // stays 0.
            int Level = 0;
            int childIndex;
                                                   
			var item = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == configurationItem.Value.ComponentID).Select(entry => entry.Value);
            if (item != null)
            {
                // The parent and every child get null, the AND "excluded" marker, so no later rule
                // in the pass switches them back to print.
                item.First().PrintComponentFlag = null;
            }

			// Alle Children mit Flag ausblenden
			foreach (TreeStructureItem<ConfigurationItem> configItem in configurationItem.Children)
			{
				// Flag ausschalten
				var it = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == configItem.Value.ComponentID).Select(entry => entry.Value);
				if (it != null)
				{
                    it.First().PrintComponentFlag = null;
                }
                // children node auch deaktivieren
                // auslesen ob schon in Mapingtabelle
                if (documentConfigurationDictionariesList.ComponentIDAbsoluteIndexList.TryGetValue(configItem.Value.ComponentID, out childIndex))
                {
                    Level = childIndex;
                    // Children vorhanden
                    if (configItem.Children.Count > 0)
                    {
                        // Goes down only through children that are in the mapping. A child that is
                        // missing from the mapping still has its own flag nulled, but its children
                        // are not visited here.
                        SetOutputLevelForChildren(ref textRepetitionAreaItem, configItem, documentConfigurationDictionariesList);
                    }
                }
            }

            return Level;
        }

        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : SetRepresentationFlagForOutputLevelOnlyForThisComponent</para>
        /// <para>Anzeigename: SetRepresentationFlagForOutputLevelOnlyForThisComponent</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// Flag setzen für alle Komponenten deren Ausgabeebene &lt; als die nOutputLevel ist.
        /// <para/>
        /// <para>Kommentar:</para>
        /// 
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="textRepetitionAreaItem"></param>
        ///<param name="configuration"></param>
        ///<param name="nOutputLevel"></param>
        ///<param name="andLinking"></param>
        ///<returns></returns>
        public TextRepetitionAreaItem SetRepresentationFlagForOutputLevelOnlyForThisComponent(TextRepetitionAreaItem textRepetitionAreaItem, Configuration configuration, string nOutputLevel, bool andLinking)
        {
            // alle Komponenten ohne Sachbearbeiter-Kontrolle
            foreach (TreeStructureItem<ConfigurationItem> treeStructureItem in configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator)
            {
                // The lookup is built before the null checks, using a null-safe key, so a node
                // without a value can never match an entry.
                var item = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == treeStructureItem.Value?.ComponentID).Select(entry => entry.Value);
                if ((treeStructureItem != null) &&
                    (treeStructureItem.Value != null))
                {
                    // Unlike the output level rule with subcomponents, a null OutputLevel is kept
                    // here, and 0 is kept because it is never greater than a non-negative
                    // nOutputLevel. Only this single component is linked, and its children are
                    // judged on their own level.
                    if ((treeStructureItem.Value.OutputLevel != null) &&
                        (treeStructureItem.Value.OutputLevel > Convert.ToInt16(nOutputLevel)))
                    {
                        // ok keine Änderungen machen da diese in den Normalen Druck sollen
                        if ((item != null) && (item.Count() > 0))
                        {
                            SetPrintComponentFlagWithLinking(andLinking, item.FirstOrDefault());

                        }
                    }
                    else
                    {	// bedingung für extern
                        // Stimmt die Externebedingung mit dem Flag der Komponente überein ?
                        if ((item != null) && (item.Count() > 0))
                        {
                            if (item.First().PrintComponentFlag != null)
                            {
                                item.First().PrintComponentFlag = true;
                            }

                        }
                    }
                }
            }          // foreach (TreeStructureItem<ConfigurationItem> treeStructureItem in configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator)

            return textRepetitionAreaItem;
        }

        // Einheitspreis im Bereich
        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : SetRepresentationFlagForPriceTerm</para>
        /// <para>Anzeigename: SetRepresentationFlagForPriceTerm</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// Setzt das Flag für den Einheitspreis im Bereich
        /// <para/>
        /// <para>Kommentar:</para>
        /// Setzt das Flag für den Einheitspreis im Bereich
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="textRepetitionAreaItem"></param>
        ///<param name="configuration"></param>
        ///<param name="sField"></param>
        ///<param name="sOperand"></param>
        ///<param name="nComparisonValue"></param>
        ///<returns></returns>
        public TextRepetitionAreaItem SetRepresentationFlagForPriceTerm(TextRepetitionAreaItem textRepetitionAreaItem, Configuration configuration, string sField, string sOperand, double nComparisonValue)
        {
            return (textRepetitionAreaItem);
        }

        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : SetRepresentationFlagForIfLangtext</para>
        /// <para>Anzeigename: SetRepresentationFlagForIfLangtext</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// Setzt das Flag für das Setzen der Bedingung für den IF Langtext
        /// <para/>
        /// <para>Kommentar:</para>
        /// Setzt das Flag für das Setzen der Bedingung für den IF Langtext
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="docDataAccess"></param>
        ///<param name="textRepetitionAreaItem"></param>
        ///<param name="configurationItem"></param>
        ///<param name="textElementType"></param>
        ///<param name="sLanguage1"></param>
        ///<param name="sLanguage2"></param>
        ///<param name="andLinking"></param>
        ///<returns></returns>
        public TextRepetitionAreaItem SetRepresentationFlagForIfLangtext(DocumentsDataAccess docDataAccess, TextRepetitionAreaItem textRepetitionAreaItem, TreeStructureItem<ConfigurationItem> configurationItem, int textElementType, string sLanguage1, string sLanguage2, bool andLinking)
        {
            // Checks the long text only in sLanguage1. A component with a long text of
            // textElementType is kept, and one without is linked. Then the method goes down
            // through the subtree.
            var item = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == configurationItem.Value.ComponentID).Select(entry => entry.Value);
            if ((configurationItem?.Value != null) && (docDataAccess.CheckLongtextForElement(configurationItem.Value, textElementType, sLanguage1)))
            {
                if (item.First().PrintComponentFlag != null)
                {
                    item.First().PrintComponentFlag = true;
                }
            }
            else
            {
                SetPrintComponentFlagWithLinking(andLinking, item.FirstOrDefault());
            }

            // alle Children auf langtext überprüfen
            if (configurationItem.HasChildren)
            {
                // Grandchildren are handled by the recursive call, which also evaluates the child
                // itself as its own root. The direct child is then checked again in this loop,
                // which gives the same result, because a true or null flag is not changed by a
                // second pass of the same rule.
                foreach (TreeStructureItem<ConfigurationItem> item1 in configurationItem.Children)
                {
                    if (item1.HasChildren)
                    {
                        SetRepresentationFlagForIfLangtext(docDataAccess, textRepetitionAreaItem, item1, textElementType, sLanguage1, sLanguage2, andLinking);
                    }

                    item = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == item1.Value.ComponentID).Select(entry => entry.Value);
                    if ((item1.Value != null) && (docDataAccess.CheckLongtextForElement(item1.Value, textElementType, sLanguage1)))
                    {
                        if (item.First().PrintComponentFlag != null)
                        {
                            item.First().PrintComponentFlag = true;
                        }
                    }
                    else
                    {
                        SetPrintComponentFlagWithLinking(andLinking, item.FirstOrDefault());

                    }
                }
            }
            return (textRepetitionAreaItem);
        }

        // IsPricedItem
        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : SetRepresentationFlagIsPricedItem</para>
        /// <para>Anzeigename: SetRepresentationFlagIsPricedItem</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// Setzt das Flag IsPricedItem
        /// <para/>
        /// <para>Kommentar:</para>
        /// Setzt das Flag IsPricedItem
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="textRepetitionAreaItem"></param>
        ///<param name="configurationItem"></param>
        ///<param name="andLinking"></param>
        ///<returns></returns>
        public TextRepetitionAreaItem SetRepresentationFlagIsPricedItem(TextRepetitionAreaItem textRepetitionAreaItem, TreeStructureItem<ConfigurationItem> configurationItem, bool andLinking)
        {
            // The subtree is passed in depth-first order. A null configurationItem gives a null
            // sequence instead of an exception here.
            return RepresentationFlagIsPricedItem(textRepetitionAreaItem, configurationItem?.DepthFirstEnumerator, andLinking);
        }

        private TextRepetitionAreaItem RepresentationFlagIsPricedItem(TextRepetitionAreaItem textRepetitionAreaItem, IEnumerable<ConfigurationItem> configurationItem, bool andLinking)
        {
            return (textRepetitionAreaItem);
        }

        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : SetPrintComponentFlagFormOriceItem</para>
        /// <para>Anzeigename: SetPrintComponentFlagFormOriceItem</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// rekursiv bis zum Priceitem-Parent auf Flag setzen
        /// <para/>
        /// <para>Kommentar:</para>
        /// 
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="textRepetitionAreaItem"></param>
        ///<param name="configItem"></param>
        ///<returns></returns>
        private TextRepetitionAreaItem SetPrintComponentFlagFormOriceItem(TextRepetitionAreaItem textRepetitionAreaItem, ConfigurationItem configItem)
        {
            // Marks this component and then each parent up to the root, so a priced item also
            // brings its parent headings into print. Parents that are AND-excluded (null) stay
            // excluded, but the walk still goes on above them.
            var item = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == configItem.ComponentID).Select(entry => entry.Value);
            if (item.First().PrintComponentFlag != null)
            {
                item.First().PrintComponentFlag = true;
            }

            if (configItem.Parent != null)
            {
                textRepetitionAreaItem = SetPrintComponentFlagFormOriceItem(textRepetitionAreaItem, configItem.Parent);
            }

            return textRepetitionAreaItem;
        }

        // CalculationField
        ///<summary>
        /// <para>--------------------------------------------------------------------------------------------------</para>
        /// <para>Methode : SetRepresentationFlagForCalculationFieldQuery</para>
        /// <para>Anzeigename: SetRepresentationFlagForCalculationFieldQuery</para>
        /// <para/>
        /// <para>Beschreibung</para>
        /// Setzt das Flag für CalculationFieldQuery
        /// <para/>
        /// <para>Kommentar:</para>
        /// Setzt das Flag für CalculationFieldQuery
        /// <para>--------------------------------------------------------------------------------------------------</para>
        ///</summary>
        ///<param name="areaItem"></param>
        ///<param name="configuration"></param>
        ///<param name="andLinking"></param>
        ///<returns></returns>
        public TextRepetitionAreaItem SetRepresentationFlagForCalculationFieldQuery(TextRepetitionAreaItem areaItem, Configuration configuration, bool andLinking)
        {
            foreach (TreeStructureItem<ConfigurationItem> treeStructureItem in configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator) // alle Komponenten mit Sachbearbeiterkontrolle
            {
                if (treeStructureItem?.Value != null)
                {
                    // FirstOrDefault on the key/value pairs gives a default pair when nothing is
                    // found, so Value is null for a component without an entry. Such a component
                    // is skipped.
                    var item = areaItem.RepresentationFlags.FirstOrDefault(entry => entry.Key == treeStructureItem.Value.ComponentID).Value;
                    if (item != null)
                    {
                        // A component is tested only when it has numeric calculation results
                        // (VKField) or text results (VKTextField). Components with neither go
                        // through the linking.
                        if ((treeStructureItem.Value.VKField?.Count > 0) || (treeStructureItem.Value.VKTextField?.Count > 0))           // VK-Feld
                        {
                            // ok keine Änderungen machen da diese in den Normalen Druck sollen
                            if ((treeStructureItem.Value.VKField?.Count > 0) && treeStructureItem.Value.VKField.ContainsKey(areaItem.CalculationField))
                            {											// entspricht der Vergleich area.CalculationField = treeStructureItem.Value.Vk-Field[treeStructureItem.Value.TempPPPosition]
                                if (item.PrintComponentFlag != null)
                                {
                                    // A met condition sets the flag to true, and a failed one goes
                                    // through the linking. A null numeric value is compared as
                                    // "0". Flags that are null (AND-excluded) are not evaluated.
                                    if ((treeStructureItem.Value.VKField[areaItem.CalculationField]?.ToString() ?? "0").CheckConditions("CALCULATIONRESULTSFIELD[" + areaItem.CalculationField + "]", "CALCULATIONRESULTSFIELD[",
                                        areaItem.OperandForCalculationFieldQuery, areaItem.CalculationFieldValue, "") == true)
                                    {
                                        item.PrintComponentFlag = true;
                                    }
                                    else
                                    {
                                        SetPrintComponentFlagWithLinking(andLinking, item);
                                    }
                                }
                            }
                            else if ((treeStructureItem.Value.VKTextField?.Count > 0) && treeStructureItem.Value.VKTextField.ContainsKey(areaItem.CalculationField))
                            {
                                if (item.PrintComponentFlag != null)
                                {
                                    // Text results are compared as stored and get no "0" default.
                                    // The prefix "CALCULATIONRESULTSTXTFIELD[" keeps this apart
                                    // from the numeric field in CheckConditions.
                                    if (treeStructureItem.Value.VKTextField[areaItem.CalculationField].CheckConditions("CALCULATIONRESULTSTXTFIELD[" + areaItem.CalculationField + "]", "CALCULATIONRESULTSTXTFIELD[",
                                        areaItem.OperandForCalculationFieldQuery, areaItem.CalculationFieldValue, "") == true)
                                    {
                                        item.PrintComponentFlag = true;
                                    }
                                    else
                                    {
                                        SetPrintComponentFlagWithLinking(andLinking, item);
                                    }
                                }
                            }
                            else
                            {
                                // A component with calculation results that does not contain the
                                // requested field fails the rule like one without any results.
                                SetPrintComponentFlagWithLinking(andLinking, item);
                            }
                        }
                        else
                        {
                            SetPrintComponentFlagWithLinking(andLinking, item);
                        }
                    } // if (item != null)

                }
            }             // foreach (TreeStructureItem<ConfigurationItem> treeStructureItem in configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator)

            return areaItem;
        }

        // ################### ENDE Methoden der Klasse ################################################
    }
    #endregion
}
