/*
 * Rewrites every stored script version so that its Main override returns a nullable object, and
 * recomputes each version's checksum. The checksum input is the key id, version, script text and
 * status, one per line. All versions are changed in memory and then written with one bulk save.
 * Any exception is returned as an Error.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface;

namespace ZENSANIA.LeegooBuilder.Server.StartupScripts.Scripts
{
  public class Scrtipt_014_NullableEnabledInScripts : IStartupScript
  {
    public OperationResult Migrate(Entity context)
    {
      try
      {
        context.SYS_SCRIPTSVERSIONS?.ForEach(script =>
        {
          // A script that already has the nullable return type is left unchanged, because the old
          // pattern no longer matches it.
          script.SCRIPT = script.SCRIPT.Replace("public override object Main(", "public override object? Main(");

          var stringBuilder = new StringBuilder();
          stringBuilder.AppendLine(value(script.SYS_SCRIPTSKP_ID));
          stringBuilder.AppendLine(value(script.VERSION));
          stringBuilder.AppendLine(value(script.SCRIPT));
          stringBuilder.AppendLine(value(script.STATUS));

          var format = stringBuilder.ToString();

          // The MD5 digest is written as uppercase hex with the dashes removed, giving 32
          // characters.
          if (format.Length != 0)
            script.CHECKSUM = BitConverter.ToString(MD5.Create().ComputeHash(Encoding.Default.GetBytes(format))).Replace("-", string.Empty).ToUpper();
        });

        context.BulkSaveChanges();

        return new Ok();
      }
      catch (Exception e)
      {
        return new Error(e);
      }
    }

    /// <summary>
    /// A null field becomes the text "null", so it still takes up its own line in the checksum
    /// input.
    /// </summary>
    internal static string value(object value)
    {
      return value is null ? "null" : value.ToString();
    }
  }
}
