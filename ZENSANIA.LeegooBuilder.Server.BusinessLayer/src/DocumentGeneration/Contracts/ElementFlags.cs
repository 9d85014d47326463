/*
 * Numbers an element's flags as consecutive ordinals from 0 to 11 rather than powers of two, so
 * the values are not bit masks.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Contracts
{
    /// <summary>
    /// Kennzeichen eines Elements.
    /// </summary>
    public enum ElementFlags
    {
        GpreisRead = 0,
        Generalsperre = 1,
        Subbenennung = 2,
        MengeFix = 3,
        BenennungFix = 4,
        LangtextFix = 5,
        GrundpreisFix = 6,
        Loeschschutz = 7,
        Preisstellungsposition = 8,
        Pricenullok = 9,
        Locked = 10,
        Aoselectprohibited = 11
    }
}
