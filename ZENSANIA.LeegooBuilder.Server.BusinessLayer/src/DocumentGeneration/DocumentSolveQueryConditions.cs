/*
 * Splits a repetition-area query-condition string into top-level brace groups and the plain text
 * between them, then turns each piece into a DocumentQueryConditionsClass. SearchQueryConditions
 * does the splitting by tracking brace depth. SolveRepetitionAreaQueryConditions hands brace
 * groups to QueryConditions.SolveRepetitionAreaQueryCondition and wraps plain text itself,
 * together with start and end positions. An unbalanced brace count is reported through
 * errorMessage and produces an empty list.
 */
using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;


namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    static class DocumentSolveQueryConditions
    {
        public static IEnumerable<DocumentQueryConditionsClass> SolveRepetitionAreaQueryConditions(string queryCondition, out string errorMessage)
        {
            var listOfQueryConditionsClass = new List<DocumentQueryConditionsClass>();

            // Line breaks are reduced to "\n" before splitting, so positions are counted on the
            // normalized string.
            queryCondition = queryCondition.Replace(Environment.NewLine, "\n");
            queryCondition.IndexOf(Environment.NewLine);

            errorMessage = string.Empty;

            List<string> searchQueryConditions = SearchQueryConditions(queryCondition, out errorMessage);

            int startPosition = 0;
            // The error is checked once, before the loop. A splitting error or a null split yields
            // an empty list.
            if (searchQueryConditions != null && errorMessage == string.Empty)
                foreach (string queryConditionString in searchQueryConditions)
                {
                    if (queryConditionString != string.Empty)
                    {
                        //Ist es ein geklammerter Ausdruck dann muss er anders gehandelt werden
                        if (queryConditionString.Substring(0, 1) == "{")
                        {
                            // The whole normalized string is passed along as well. This call may
                            // overwrite errorMessage, but the remaining pieces are still
                            // processed.
                            listOfQueryConditionsClass.Add(QueryConditions.SolveRepetitionAreaQueryCondition(queryConditionString, out errorMessage, queryCondition, 0, 1));
                        }
                        else
                        {
                            // Plain text between groups becomes a flat condition: Flag 0 and no
                            // parent.
                            var sq = new DocumentQueryConditionsClass();

                            sq.Conditions = queryConditionString;
                            sq.Flag = 0;
                            sq.Parent = null;
                            if (string.IsNullOrEmpty(sq.Conditions) == false)
                            {
                                sq.Startposition = startPosition;
                                // Endposition adds the piece's string length, whereas the running
                                // start below advances by its text-control length.
                                sq.Endposition = startPosition + sq.Conditions.Length;
                            }
                            listOfQueryConditionsClass.Add(sq);
                        }
                        // Positions accumulate piece by piece in order. For example, pieces "a",
                        // "{b}" give the second piece a start equal to the text-control length of
                        // "a".
                        startPosition += ParseQueryConditionsHelperClass.RealTextControlStringLength(queryConditionString);
                    }
                }
            return listOfQueryConditionsClass;
        }

        /// <summary>
        /// Returns null only for null input. Otherwise it returns the pieces in order: untrimmed
        /// separator text and trimmed brace groups.
        /// </summary>
        private static List<string> SearchQueryConditions(string cellText, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (cellText != null)
            {
                //Die Routine arbietet mit dem Wert-Paaren von ( und ) rekursiv durch den gesamten Ausdruck. Anschließend schreibt er alle geklammerten Bereiche für sich
                //gesondert in der Liste und den Rest im Trennungsbereich.
                //
                //Bsp.:
                //
                //{ }  { }  {}   {} und {{ }}{ } func ( { { } }   )   : list (3,10,11,18) list (4 , 9)
                //
                // Ebene 0 des Systems ist der Bereich außerhalb der geschweiften Klammern
                // 
                var listOfStart = new List<int>();
                var listOfStop = new List<int>();
                var listOfContent = new List<string>();
                var queryConditionString = string.Empty;

                var trenner = string.Empty;   //das ist der Bereich außerhalb der Stammdatenabfrage


                // Current brace depth; it reaches zero again when a top-level group closes.
                var parentheses = 0;
                // True while characters belong to an open top-level group.
                bool masterDataQueryCondtionFlag = false;
                //first step seek for list of strings for substitute fields and SQLs
                for (int i = 0; i < cellText.Length; i++)
                {
                    if (cellText.Substring(i, 1) == "{")   //" Startzeichen  gefunden dann klammer auf plus eins
                    {
                        // Separator text collected before a group is stored as its own piece when
                        // the group opens.
                        if (masterDataQueryCondtionFlag == false && trenner != string.Empty)
                        {
                            listOfContent.Add(trenner);
                            trenner = string.Empty;
                        }
                        masterDataQueryCondtionFlag = true;
                        parentheses++;
                        listOfStart.Add(i);
                    }

                    if (masterDataQueryCondtionFlag)
                    {
                        // Every character of the group is kept, including its outer and nested
                        // braces.
                        queryConditionString += cellText.Substring(i, 1);

                    }
                    if (cellText.Substring(i, 1) == "}")  //Endzeichen gefunden dann anschließend die Klammer minimieren und Startzeichen Setzen
                    {
                        parentheses--;
                        listOfStop.Add(i);

                    }

                    // Outside any group at depth zero, the character belongs to the separator. A
                    // "}" with no opening brace drives the depth below zero, so later text is kept
                    // neither as separator nor as group, and the error below is set.
                    if ((parentheses == 0) && (masterDataQueryCondtionFlag == false))
                    {
                        trenner += cellText.Substring(i, 1);

                    }

                    // A closing brace returned the depth to zero, so the group is stored trimmed.
                    // For example, "a{b}c" yields "a", "{b}" and then, after the loop, "c".
                    if ((parentheses == 0) && (masterDataQueryCondtionFlag))
                    {
                        listOfContent.Add(queryConditionString.Trim());
                        queryConditionString = string.Empty;
                        masterDataQueryCondtionFlag = false;
                    }

                }

                // Any nonzero final depth, whether from an unclosed "{" or an extra "}", is
                // reported, but the pieces found so far are still returned.
                if (parentheses != 0)
                {
                    errorMessage = "BracketCounterError";
                }

                // Trailing text is added untrimmed, like earlier separators.
                if (masterDataQueryCondtionFlag == false && trenner != string.Empty)
                {
                    // An unclosed group's collected characters are never added; only pending
                    // separator text is.
                    listOfContent.Add(trenner);
                }


                return listOfContent;


            }
            return null;
        }
    }
}
