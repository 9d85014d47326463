/*
 * Adds string extensions that prefix every line of a log text with a red or green colour marker,
 * for a consumer that reads these markers.
 */
using System.IO;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Helper
{
    public static class Extensions
    {
        public static string SetTextcolorRed(this string log)
        {
            string result = "";
            using (StringReader reader = new StringReader(log))
            {
                string line;
                // Line breaks are dropped, so "a\nb" becomes "<TextColourRed>a<TextColourRed>b"
                // and only the markers separate the lines. An empty string gives an empty result.
                while ((line = reader.ReadLine()) != null)
                {
                    result = result + "<TextColourRed>" + line;
                }
            }

            return result;
        }

        public static string SetTextcolorGreen(this string log)
        {
            string result = "";
            using (StringReader reader = new StringReader(log))
            {
                string line;
                // Works the same way as the red version, with the green marker.
                while ((line = reader.ReadLine()) != null)
                {
                    result = result + "<TextColourGreen>" + line;
                }
            }

            return result;
        }
    }
}
