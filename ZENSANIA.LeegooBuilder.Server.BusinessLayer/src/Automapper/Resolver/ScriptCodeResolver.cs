/*
 * When AutoMapper maps an EditedScriptInfo onto a SYS_SCRIPTS entity, this resolver supplies the
 * byte-array member by encoding the script's source text.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.Resolver
{
    using AutoMapper;

    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
    using ZENSANIA.LeegooBuilder.Server.Entities;
    using System.Text;

    public class ScriptCodeResolver : IValueResolver<EditedScriptInfo, SYS_SCRIPTS, byte[]>
    {
        public byte[] Resolve(EditedScriptInfo source, SYS_SCRIPTS destination, byte[] destMember, ResolutionContext context)
        {
            // Encoding.Default is the runtime's default encoding, so whatever decodes these bytes
            // must use the same one; a null ScriptCode makes GetBytes throw.
            return Encoding.Default.GetBytes(source.ScriptCode);
        }
    }
}
