/*
 * Adds three read-only, secured field definitions for the ProposalList module to
 * SYS_CUSTOMIZEAVAILABLE: the proposal's profile ID, and the linked profile's short name and long
 * description. Each row maps a property path on Proposal to a table and column, with a data type
 * and a display position. All three rows are added to the context and written by a single
 * SaveChanges. Any exception is returned as an Error. Nothing here looks for existing rows before
 * adding.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface;

namespace ZENSANIA.LeegooBuilder.Server.StartupScripts.Scripts;

public class Script_013_InsertProposalIDView : IStartupScript
{
    public OperationResult Migrate(Entity context)
    {
        try
        {
            // The ID is read directly from column SYS_PROFILE_ID of KONFIG_BELEG as a Guid. POSI
            // values 6815, 6816 and 6817 keep the three rows next to each other.
            context.SYS_CUSTOMIZEAVAILABLE.Add(
                new SYS_CUSTOMIZEAVAILABLE
                {
                    MODNAME = "ProposalList",
                    CLASSNAME = "Proposal",
                    PROPERTYNAME = "Proposal.ProfileID",
                    TABNAME = "KONFIG_BELEG",
                    FIELDNAME = "SYS_PROFILE_ID",
                    COMMENT = "Profil für Vorbelegung bei Dokumentenerzeugung",
                    DATATYP = FieldDataType.Guid,
                    VIEWONLY = 1,
                    FIELDCATEGORY = (int)FieldCategory.SECURED,
                    STATUS = "1000",
                    POSI = 6815
                });

            // Name and description go through the Profile navigation to SYS_PROFILE, so their
            // property paths reach one level deeper than the ID path.
            context.SYS_CUSTOMIZEAVAILABLE.Add(
                new SYS_CUSTOMIZEAVAILABLE
                {
                    MODNAME = "ProposalList",
                    CLASSNAME = "Proposal",
                    PROPERTYNAME = "Proposal.Profile.Name",
                    TABNAME = "SYS_PROFILE",
                    FIELDNAME = "PROFILNAME",
                    COMMENT = "Kurzbezeichnung des Profils für Vorbelegung bei Dokumentenerzeugung",
                    DATATYP = FieldDataType.String,
                    VIEWONLY = 1,
                    FIELDCATEGORY = (int)FieldCategory.SECURED,
                    STATUS = "1000",
                    POSI = 6816
                });

            context.SYS_CUSTOMIZEAVAILABLE.Add(
                new SYS_CUSTOMIZEAVAILABLE
                {
                    MODNAME = "ProposalList",
                    CLASSNAME = "Proposal",
                    PROPERTYNAME = "Proposal.Profile.Description",
                    TABNAME = "SYS_PROFILE",
                    FIELDNAME = "DESCRIPTION",
                    COMMENT = "Lange Bezeichnung des Profils für Vorbelegung bei Dokumentenerzeugung",
                    DATATYP = FieldDataType.String,
                    VIEWONLY = 1,
                    FIELDCATEGORY = (int)FieldCategory.SECURED,
                    STATUS = "1000",
                    POSI = 6817
                });

            // The three rows reach the database together here. An exception from saving goes to
            // the catch and comes back as an Error.
            context.SaveChanges();
            return new Ok();
        }
        catch (Exception e)
        {
            return new Error(e);
        }
    }
}
