/*
 * Gives list-view system items a Default sys code function type. It applies to items that show a
 * project or proposal custom field with a data group and have no function type yet. Projects are
 * handled first and saved, then proposals are handled and saved. Items that already have a
 * function type are never overwritten.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface;

namespace ZENSANIA.LeegooBuilder.Server.StartupScripts.Scripts
{
  public class Scrtipt_015_DefaultSysCodesFunction : IStartupScript
  {
    public OperationResult Migrate(Entity context)
    {
      try
      {
        // Distinct keeps each field name once, even when several definitions share it.
        var customFields = context.ProjectCustomDefinitions.Where(k => !string.IsNullOrEmpty(k.DataGroup))
          .Select(k => k.CustomFieldName).Distinct().ToList();

        var fullNames = new List<string>();

        // A field named "Color" becomes "Project.CustomDefinition.Color", which is the form stored
        // in FieldName.
        customFields.ForEach(x => { fullNames.Add("Project.CustomDefinition." + x); });

        // Only ProjectList items match. ToList loads them before the property is set on each one.
        context.SystemViewItem
          .Where(x => fullNames.Contains(x.FieldName) && x.ModuleName == "ProjectList" &&
                      x.SysCodeFunctionType == null).ToList().ForEach(x => x.SysCodeFunctionType = (int)SysCodeFunctionsType.Default);

        context.BulkSaveChanges();

        customFields = context.ProposalCustomDefinitions.Where(k => !string.IsNullOrEmpty(k.DataGroup))
            .Select(k => k.CustomFieldName).Distinct().ToList();

        // The list is reused, so it is cleared first; otherwise project names would also be
        // matched against ProposalList items.
        fullNames.Clear();

        customFields.ForEach(x => { fullNames.Add("Proposal.CustomDefinition." + x); });

        context.SystemViewItem
          .Where(x => fullNames.Contains(x.FieldName) && x.ModuleName == "ProposalList" &&
                      x.SysCodeFunctionType == null).ToList().ForEach(x => x.SysCodeFunctionType = (int)SysCodeFunctionsType.Default);
        
        context.BulkSaveChanges();

        return new Ok();
      }
      catch (Exception e)
      {
        return new Error(e);
      }
    }
  }
}
