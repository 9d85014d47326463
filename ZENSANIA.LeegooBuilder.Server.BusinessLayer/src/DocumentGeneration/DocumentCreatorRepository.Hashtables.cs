/*
 * Loads every attribute definition whose configurator has TOPFKZ '0' and returns them in a
 * dictionary keyed by configurator code and attribute name. The text in the requested language
 * replaces the default description where one exists. A fresh database context is created for each
 * call and disposed once the results are built. The work runs inside a log scope that ends after
 * disposal.
 */
using System.Diagnostics.CodeAnalysis;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

// ReSharper disable once PartialTypeWithSinglePart
public partial class DocumentCreatorRepository
{
    /// <summary>
    /// Return Hashtable with all GLOBAL Attributes with the key consisting of "{Configurator name}|{Attribute name}" and the value a AttributeInfo instance.
    /// IMPORTANT: Note that the key has the configurator name, sometimes called ECABS.
    /// </summary>
    /// <param name="displayLanguage"></param>
    /// <returns></returns>
    public async Task<Dictionary<string, AttributeInfo>> GetGlobalAttributes(string displayLanguage)
    {
        using (_logwatch.Create("Display information for global attributes loaded"))
        {
            var result = new Dictionary<string, AttributeInfo>();
            Entity? db = _dbFactory.Create();
            try
            {
                // The filtered Include loads only dictionary rows in displayLanguage. AsNoTracking
                // keeps the rows out of change tracking.
                var query = db.FO_MERKMALDEF
                    .Include(x => x.FO_MERKMALDEFDICTIONARY.Where(y => y.SPRACHE == displayLanguage))
                    .Include(x => x.FO_CONFIGURATORKP_FO_CONFIGURATORKP_ID)
                    .Where(x => x.FO_CONFIGURATORKP_FO_CONFIGURATORKP_ID.TOPFKZ == '0')
                    .Select(x => new
                    {
                        Name = x.NAME,
                        DataType = x.DATTYP,
                        ConfiguratorID = x.FO_CONFIGURATORKP_ID,
                        ConfiguratorName = x.FO_CONFIGURATORKP_FO_CONFIGURATORKP_ID.KFCODE,
                        Description = x.COMMENT_,
                        Dictionary = x.FO_MERKMALDEFDICTIONARY
                    }).AsNoTracking();

                // Enumerating runs the query. All rows are read before the context is disposed.
                foreach (var l in query)
                {
                    AttributeInfo atti =
                        new AttributeInfo
                        {
                            Name = l.Name, DatType = l.DataType,
                            ConfiguratorKPID = l.ConfiguratorID ?? Guid.Empty,
                            ConfiguratorName = l.ConfiguratorName, ConfiguratorDescription = l.ConfiguratorName,
                            Description = l.Description
                        };

                    IList<FO_MERKMALDEFDICTIONARY> tryGet = l.Dictionary;

                    // Only rows in displayLanguage are loaded, so this takes the first of them.
                    // With none, the COMMENT_ text stays as the description.
                    FO_MERKMALDEFDICTIONARY? odic = tryGet.
                            FirstOrDefault(x => x.SPRACHE == displayLanguage);

                    if (odic != null)
                    {
                        //Override the description field with the translatedf text
                        atti.Description = odic.OBJTEXT;
                        atti.DescriptionLanguage = odic.SPRACHE;
                    }

                    // For example, configurator code "A" and attribute "B" give the key "A|B".
                    var key = atti.ConfiguratorName + "|" + atti.Name;
                    // On a duplicate key the first entry is kept and later ones are dropped
                    // silently.
                    result.TryAdd(key, atti);
                }

                return result;
            }
            finally
            {
                // The context is disposed here even if the query or the mapping throws.
                if (db != null)
                    await db.DisposeAsync();
            }
        }
    }
}
