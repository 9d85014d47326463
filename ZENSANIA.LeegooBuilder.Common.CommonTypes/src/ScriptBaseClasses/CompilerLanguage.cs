/*
 * Script language to compile. Csharp is an alias of CSharp (1).
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses
{
    public enum CompilerLanguage
    {
        Undefined = 0,
        CSharp = 0x01,
        VB = 0x02,
        JavaScript = 0x03,
        Csharp = CSharp,
        BestMatching = 0x04
    }
}
