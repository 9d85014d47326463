/*
 * Creates the DOCUMENTTYPE data group with a German and an English dictionary text. If a group
 * with that key already exists, it returns Ok with a note and adds nothing. The group and both
 * entries are written by one SaveChanges call, and the reported row count is then checked. Any
 * exception is returned as an Error.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.StartupScripts.Scripts;

public class Script_012_AddDocumentTypeDataGroup : IStartupScript
{
    private const string DocumentType = "DOCUMENTTYPE";

    public OperationResult Migrate(Entity context)
    {
        try
        {
            var dataGroup = context.SYS_DATAGROUP
                .Include(x => x.SYS_DATAGROUPDICTIONARY)
                .FirstOrDefault(x => x.DATAGRP == DocumentType);

            // Because of this lookup, running the script again does not add a second DOCUMENTTYPE
            // group.
            if (dataGroup is not null)
                return new Ok("Data group already exists");

            dataGroup = new SYS_DATAGROUP
            {
                DATAGRP = DocumentType,
                CUSTOMIZEFLAG = 0,
                SYS_DATAGROUPDICTIONARY = new List<SYS_DATAGROUPDICTIONARY>()
            };
            context.SYS_DATAGROUP.Add(dataGroup);

            var dictionaryEntryGerman = new SYS_DATAGROUPDICTIONARY
            {
                SYS_DATAGROUP = dataGroup,
                SPRACHE = "de-DE",
                OBJTEXT = "Typen von Dokumenten"
            };
            context.SYS_DATAGROUPDICTIONARY.Add(dictionaryEntryGerman);
            // The entry is added to the context and also to the group's collection. Its
            // SYS_DATAGROUP navigation links it to the new group, so EF Core can fill in the key
            // when it saves.
            dataGroup.SYS_DATAGROUPDICTIONARY.Add(dictionaryEntryGerman);

            var dictionaryEntryEnglish = new SYS_DATAGROUPDICTIONARY
            {
                SYS_DATAGROUP = dataGroup,
                SPRACHE = "en-GB",
                OBJTEXT = "Types of documents"
            };
            context.SYS_DATAGROUPDICTIONARY.Add(dictionaryEntryEnglish);
            dataGroup.SYS_DATAGROUPDICTIONARY.Add(dictionaryEntryEnglish);

            var itemsAffected = context.SaveChanges();

            // The expected 3 is one group row plus two dictionary rows. The check runs only after
            // SaveChanges has returned.
            if (itemsAffected != 3)
                return new Error($"Expected 3 changes, but {itemsAffected} were made");

            return new Ok();
        }
        catch (Exception e)
        {
            return new Error(e);
        }
    }
}
