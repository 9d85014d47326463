namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	/// <summary>
	/// definiert die im File Dialog angebotenen Bildformate für den Bildimport
	/// </summary>
    [IsScriptRelevant]
	public enum ImageFileType
	{
		/// <summary>
		/// Gif through Svg continue implicitly from 2 to 7; the 3D formats jump to 100.
		/// </summary>
		Bitmap = 0,
		Jpeg = 1,
		Gif,
		Icon,
		Metafile,
		Png,
		Tiff,
		/// <summary>
		/// SVG-Format
		/// </summary>
		Svg,
		/// <summary>
		/// Dreidimensionales Modell im 3DS-Format
		/// </summary>
		Model3d_3ds = 100,
		/// <summary>
		/// Geometriedaten des Alias Wavefront OBJ-Formats
		/// </summary>
		Model3d_obj = 101,
		Jpg = Jpeg
	}
}
