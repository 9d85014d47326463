/*
 * Adds the FORMATDATE data group with a German and an English description if it does not exist
 * yet, otherwise it returns Ok with a note and changes nothing. Each new dictionary entry is
 * linked to the group from both sides and registered with the context before one SaveChanges
 * writes everything. The saved row count is checked against the expected three, and any exception
 * is returned as an Error.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface;
using Microsoft.EntityFrameworkCore;

// ReSharper disable CheckNamespace

namespace ZENSANIA.LeegooBuilder.Server.StartupScripts.Scripts;

public class Script_008_AddFormatDateDatagroup : IStartupScript
{
    private const string FormatDate = "FORMATDATE";

    public OperationResult Migrate(Entity context)
    {
        try
        {
            var dataGroup = context.SYS_DATAGROUP
                                   .Include(x => x.SYS_DATAGROUPDICTIONARY)
                                   .FirstOrDefault(x => x.DATAGRP == FormatDate);

            if (dataGroup is not null)
            {
                return new Ok("Datagroup already exists");
            }

            // The collection is initialised here so the two entries can be added to the group
            // below.
            dataGroup = new()
                        {
                            DATAGRP = FormatDate,
                            CUSTOMIZEFLAG = 0,
                            SYS_DATAGROUPDICTIONARY = new List<SYS_DATAGROUPDICTIONARY>()
                        };

            context.SYS_DATAGROUP.Add(dataGroup);

            var dataGroupDictionaryItem1 = new SYS_DATAGROUPDICTIONARY
                                           {
                                                   SYS_DATAGROUP = dataGroup,
                                                   SPRACHE = "de-DE",
                                                   OBJTEXT = "Formatierungsanweisungen für Datumswerte"
                                           };
            context.SYS_DATAGROUPDICTIONARY.Add(dataGroupDictionaryItem1);
            // Adding the same instance to the set and to the group's collection tracks it once, so
            // it is written as one row.
            dataGroup.SYS_DATAGROUPDICTIONARY.Add(dataGroupDictionaryItem1);

            var dataGroupDictionaryItem2 = new SYS_DATAGROUPDICTIONARY
                                           {
                                                   SYS_DATAGROUP = dataGroup,
                                                   SPRACHE = "en-GB",
                                                   OBJTEXT = "Formatting instructions for date values"
                                           };
            context.SYS_DATAGROUPDICTIONARY.Add(dataGroupDictionaryItem2);
            dataGroup.SYS_DATAGROUPDICTIONARY.Add(dataGroupDictionaryItem2);

            var dbChanges = context.SaveChanges();

            // SaveChanges returns the number of rows written: one group plus two dictionary
            // entries makes 3. Any other count is reported as an Error.
            if (dbChanges != 3)
            {
                return new Error($"Expected 3 changes, but {dbChanges} were made");
            }

            return new Ok();
        }
        catch (Exception ex)
        {
            return new Error(ex, false);
        }
    }
}
