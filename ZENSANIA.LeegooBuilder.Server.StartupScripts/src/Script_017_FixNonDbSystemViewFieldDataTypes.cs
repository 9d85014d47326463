/*
 * Corrects the DataType of system view items whose field name the resolver recognises. It loads
 * every item with a non-blank FieldName, assigns the resolved type only where it differs, and
 * calls SaveChanges once at the end if anything changed; exceptions come back as an Error result.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface;

namespace ZENSANIA.LeegooBuilder.Server.StartupScripts.Scripts
{
    public class Script_017_FixNonDbSystemViewFieldDataTypes : IStartupScript
    {
        public OperationResult Migrate(Entity entity)
        {
            try
            {
                var systemViewItems = entity.SystemViewItem
                    .Where(x => !string.IsNullOrWhiteSpace(x.FieldName))
                    .ToList();

                var isChanged = false;

                foreach (var systemViewItem in systemViewItems)
                {
                    // Field names the resolver does not know keep their current DataType; trimming
                    // first lets padded names still match.
                    if (!SystemViewFieldDataTypeResolver.TryResolve(systemViewItem.FieldName!.Trim(), out var dataType))
                    {
                        continue;
                    }

                    if (systemViewItem.DataType != dataType)
                    {
                        systemViewItem.DataType = dataType;
                        isChanged = true;
                    }
                }

                if (isChanged)
                {
                    entity.SaveChanges();
                }

                return new Ok();
            }
            catch (Exception ex)
            {
                return new DataTransfer.DTO.Common.Error(ex);
            }
        }
    }
}
