using System.Linq;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

using System;
using System.Collections.Generic;
using System.Text;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

/// <summary>
/// Term IDs each with optional format parameters, translated together into lines.
/// </summary>
[Serializable]
public class TermIdParameterInfo
{
    private Dictionary<string, string[]> listOfTermIds;

    public TermIdParameterInfo()
    {
        this.listOfTermIds = new Dictionary<string, string[]>();
    }
   
    /// <summary>
    /// Fügt eine TermId ohne Parameter hinzu.
    /// </summary>
    public void Add(string termId)
    {
        // Throws on a duplicate term ID; the entry has null parameters so no formatting happens.
        this.listOfTermIds.Add(termId, null);
    }

    /// <summary>
    /// Fügt eine TermId mit Parametern hinzu; bereits vorhandene Parameter der TermId bleiben erhalten.
    /// </summary>
    public void Add(string termId, params string[] parameters)
    {
        List<string> parametersToAdd = new List<string>();
        if (this.listOfTermIds.ContainsKey(termId))
        {
            // Existing parameters are kept and the new ones appended after them.
            parametersToAdd = this.listOfTermIds.FirstOrDefault(x => x.Key.Equals(termId)).Value?.ToList() ?? new List<string>();
            // Removed and re-added, so the term moves to the end and its order in the output
            // changes.
            this.listOfTermIds.Remove(termId);
        }
        for (int counter = 0; counter < parameters.Count(); counter++)
        {
            parametersToAdd.Add(parameters[counter]);
        }
        this.listOfTermIds.Add(termId, parametersToAdd.ToArray());
    }

    /// <summary>
    /// Übersetzt die kombinierten Werte (TermId + Parameter) und gibt die übersetzten Inhalte zeilenweise in einem String zurück.
    /// </summary>
    public string TranslatedSubsitutedItem(ITranslator translator)
    {
        var listOfValues = new StringBuilder();
        // Dictionary order, which follows insertion here, sets line order in the result.
        for (int i = 0; i < this.listOfTermIds.Count; i++)
        {
            string termKey = this.listOfTermIds.ElementAt(i).Key;
            string[] termParameters = this.listOfTermIds.ElementAt(i).Value;
            string translatedValue = translator.Translate(termKey);
            if (termParameters != null)
            {
                // Placeholders {0}, {1} are filled in order; too few parameters throw
                // FormatException.
                translatedValue = string.Format(translatedValue, termParameters.ToArray());
            }
            listOfValues.AppendLine(translatedValue);
        }
        // Strips the trailing line break, leaving inner ones.
        return listOfValues.ToString().TrimEnd("\r\n".ToCharArray());
    }

    public int Count => this.listOfTermIds.Count;
}
