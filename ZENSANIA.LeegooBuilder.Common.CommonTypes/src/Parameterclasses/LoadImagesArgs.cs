/*
 * Carries an optional category ID and a recursive flag for loading images.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class LoadImagesArgs
    {
        public Guid? CategoryID { get; set; }

        public bool Recursive { get; set; }
    }
}
