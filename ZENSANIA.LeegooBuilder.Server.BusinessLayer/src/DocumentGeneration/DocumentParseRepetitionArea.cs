/*
 * Splits a repetition area of RTF text into segments for later processing. The part before \deftab
 * is handed back as the header through the ref parameter. The rest is scanned once, character by
 * character, into plain text, escaped brace blocks starting with "\{", and colon-started tokens.
 * Each finished block or token is added right after the plain text gathered before it, so the list
 * keeps the source order. Begin and end messages carrying the thread name go to the client.
 */
using System.Text;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

internal class DocumentParseRepetitionArea
{
    public List<string> ParseRepetitionArea(IClientCommunicationService client, string repArea, ref string header)
    {
        DocumentShowMessages.DocGenMessageCallingMethods(client, "ParseRepetitionArea Begin: (Repetition area:" + Thread.CurrentThread.Name + ")");
        List<string> parsedRepArea = [];

        int index = repArea.IndexOf(@"\deftab");
        // Requires \deftab at position 1 or later, otherwise Substring throws. Example: for
        // "ab\deftab1}" the index is 2, so the header is "a" (the character just before \deftab is
        // dropped) and the parsed part is "\deftab1" (the final character is dropped).
        header = repArea.Substring(0, index - 1);
        String parseRepArea = repArea.Substring(index, repArea.Length - index - 1);
        int i = 0;
        StringBuilder contentBuilder = new StringBuilder();
        StringBuilder specialContentBuilder = new StringBuilder();
        StringBuilder stringReplacementBuilder = new StringBuilder();

        // Each pass first moves the current character into the plain text, then checks the
        // following character for the start of a block or token.
        while (i < parseRepArea.Length - 1)
        {
            contentBuilder.Append(parseRepArea[i]);
            i++;
            // If "\{" occurs, Collecting all the words between this occurrence and the next '}' occurrence.
            if (parseRepArea[i] == '\\' && parseRepArea[i + 1] == '{')
            {
                // Collects from "\{" to its matching "\}", counting nested escaped braces, so
                // "\{a\{b\}c\}" stays one block. Afterwards i points just past the closing brace.
                i += 2;
                specialContentBuilder.Append(@"\{");
                int bracket = 1;

                //Open bracket
                for (; bracket > 0 && i < parseRepArea.Length; i++)
                {
                    specialContentBuilder.Append(parseRepArea[i]);

                    if (parseRepArea[i] == '{' && parseRepArea[i - 1] == '\\')
                        bracket++;

                    if (parseRepArea[i] == '}' && parseRepArea[i - 1] == '\\')
                        bracket--;
                }
            }

            if (parseRepArea.Length - 1 >= i && parseRepArea[i] == ':')
            {
                stringReplacementBuilder.Clear();
                int opensquare = 0;
                int opentFreeFun = 0;
                // A colon followed by a space starts no token. The builder stays empty, and the
                // colon is added to the plain text on the next pass.
                int bracket = parseRepArea[i + 1] == ' ' ? 0 : 1;
                // The token ends at a space outside square brackets and parentheses, at a
                // backslash, or at the end of the text. A ']' raises and lowers the count in the
                // same step, so it only closes the square bracket. The ending character is not
                // appended and is read again as plain text; ":NAME rest" yields ":NAME".
                while (bracket > 0 && i < parseRepArea.Length)
                {
                    stringReplacementBuilder.Append(parseRepArea[i]);
                    i++;

                    if (i >= parseRepArea.Length)
                        break;

                    if (parseRepArea[i] == '{' && parseRepArea[i - 1] == '\\')
                        bracket++;
                    // square is used to skip the blanks in the format [...]
                    if (parseRepArea[i] == '[')
                        opensquare++;
                    if (parseRepArea[i] == '(')
                        opentFreeFun++;

                    if (parseRepArea[i] == ']')
                        bracket++;

                    if (parseRepArea[i] == '}' && parseRepArea[i - 1] == '\\')
                        bracket--;

                    if ((opentFreeFun == 0) && (opensquare == 0) && (parseRepArea[i] == ' '))
                        bracket--;

                    if (parseRepArea[i] == ']')
                    {
                        bracket--;
                        opensquare--;
                    }

                    if (parseRepArea[i] == ')')
                        opentFreeFun--;

                    if (parseRepArea[i] == '\\')
                        bracket--;
                    if (bracket == 0)
                        break;
                }
            }

            // Three characters or more means "\{" plus content. The text before the block and the
            // block itself are emitted, and both builders are cleared.
            if (specialContentBuilder.Length >= 3)
            {
                //add parse string to array
                if (contentBuilder.Length > 0)
                {
                    parsedRepArea.Add(contentBuilder.ToString());
                }

                if (specialContentBuilder.Length > 0)
                {
                    parsedRepArea.Add(specialContentBuilder.ToString());
                }

                contentBuilder.Clear();
                specialContentBuilder.Clear();
            }

            // Two characters or more means a colon plus content. Spaces are removed unless a
            // preserve or page-reference keyword appears in any letter case. For example ":FMT[a
            // b]" becomes ":FMT[ab]", while ":TEXTPRESERVE[a b]" is kept as it is.
            if (stringReplacementBuilder.Length >= 2)
            {
                string parseString = string.Empty;
                if (!(stringReplacementBuilder.ToString().ToUpper().Contains(":LONGTEXTPRESERVE") ||
                      stringReplacementBuilder.ToString().ToUpper().Contains(":TEXTPRESERVE") ||
                      stringReplacementBuilder.ToString().ToUpper().Contains(":LONGTEXTPRESERVE2") ||
                      stringReplacementBuilder.ToString().ToUpper().Contains(":TEXTPRESERVE2") ||
                      stringReplacementBuilder.ToString().ToUpper().Contains(":PAGEREFERENCE")))
                {
                    parseString = stringReplacementBuilder.ToString().Replace(" ", "");
                }
                else
                {
                    parseString = stringReplacementBuilder.ToString();
                }

                if (contentBuilder.Length > 0)
                {
                    parsedRepArea.Add(contentBuilder.ToString());
                }

                if (stringReplacementBuilder.Length > 0)
                {
                    parsedRepArea.Add(parseString);
                }

                contentBuilder.Clear();
                stringReplacementBuilder.Clear();
            }
        }

        //Adding remained StringContent to array.
        if (contentBuilder.Length > 0)
        {
            parsedRepArea.Add(contentBuilder.ToString());
        }

        if (specialContentBuilder.Length > 0)
        {
            parsedRepArea.Add(specialContentBuilder.ToString());
        }

        DocumentShowMessages.DocGenMessageCallingMethods(client, "ParseRepetitionArea End: (Repetition area:" + Thread.CurrentThread.Name + ")");
        return parsedRepArea;
    }
}
