namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// These are default layout values for configurator screen elements. Most are readonly, but the
    /// font, font size, label sizes and viewport sizes are plain mutable statics, so a change to
    /// them affects every later reader.
    /// </summary>
    public static class GuiConfiguratorItemDefaultValues
    {
        public static bool IsInitialized = true;

        /// <summary>TabIndex</summary>
        public static readonly int GuiConfiguratorItemTabIndex = int.MaxValue;
        /// <summary>ist TabStop zutreffend?</summary>
        public static readonly bool GuiConfiguratorItemIsTabStop = true;
        /// <summary>
        /// This is mutable, so it can be overridden globally at runtime.
        /// </summary>
        public static string GuiConfiguratorItemStandardFont = "Segoe UI";
        public static double GuiConfiguratorItemStandardFontSize = 12;
        /// <summary>
        /// Colors are ARGB hex strings. The first byte pair is alpha, so FF means opaque.
        /// </summary>
        public static readonly string GuiConfiguratorItemLabelColor = "#FF000000";

        /// <summary>Ausrichtung des Textes im Label (TextAlignment)</summary>
        public static readonly ConfiguratorLogicService.ConfiguratorLogicClasses.PropertyOptions.GuiConfiguratorTextAlignment GuiConfiguratorEditItemTextAlignmentLabel = ConfiguratorLogicService.ConfiguratorLogicClasses.PropertyOptions.GuiConfiguratorTextAlignment.Default;

        /// <summary>Ausrichtung des Textes im Edit-Field (TextAlignment)</summary>
        public static readonly ConfiguratorLogicService.ConfiguratorLogicClasses.PropertyOptions.GuiConfiguratorTextAlignment GuiConfiguratorEditItemTextAlignmentEditField = ConfiguratorLogicService.ConfiguratorLogicClasses.PropertyOptions.GuiConfiguratorTextAlignment.Default;

        /// <summary>Breite des Labels in Designerpixel</summary>
        public static readonly int GuiConfiguratorEditItemLabelWidth = 100;

        /// <summary>Der horizontale Abstand - wird auch für Columns benutzt</summary>
        public static readonly int GuiConfiguratorEditItemGapHorz = 5;

        /// <summary>Der vertikale Abstand - wird auch für Rows benutzt</summary>
        public static readonly int GuiConfiguratorEditItemGapVert = 2;

        /// <summary>Standard-Breite des EditItems.</summary>
        public static readonly double GuiConfiguratorEditItemWidth = 255.0;

        /// <summary>Standard-Höhe des EditItems.</summary>
        public static readonly double GuiConfiguratorEditItemHeight = 24.0;

        /// <summary>Anzahl der Columns des EditItems (WrapPanels)</summary>
        public static readonly int GuiConfiguratorEditItemColumns = 1;

        /// <summary>Standard-Position des Labels = lpLeft.</summary>
        public static readonly EsLabelPosition GuiConfiguratorEditItemLabelPosition = EsLabelPosition.lpLeft;

        /// <summary>Standard-Vertikalausrichtung des Labels = lvaCenter.</summary>
        public static readonly ConfiguratorLogicService.ConfiguratorLogicClasses.PropertyOptions.EsLabelVerticalAlignment GuiConfiguratorEditItemLabelVerticalAlignment = ConfiguratorLogicService.ConfiguratorLogicClasses.PropertyOptions.EsLabelVerticalAlignment.Center;

        /// <summary>Maus-nur-Anzeige (keine Tastatureingaben möglich)</summary>
        public static readonly bool GuiConfiguratorEditItemMickeyMouseMode = true;

        /// <summary>Immer Icons-Space anzeigen</summary>
        public static readonly bool GuiConfiguratorEditItemIconSpace = true;

        /// <summary>Anzahl der Dezimalstellen bei Zahlwerten</summary>
        public static readonly int GuiConfiguratorEditItemDecimalPlaces = 2;

        /// <summary>Die Standardbreite des gesamten Container Items</summary>
        public static readonly double GuiConfiguratorContainerWidth = 300;

        /// <summary>Die Standardhoehe des gesamten Container Items</summary>
        public static readonly double GuiConfiguratorContainerHeight = 160;

        /// <summary>
        /// This is opaque white in ARGB hex.
        /// </summary>
        public static readonly string GuiConfiguratorContainerBackgroundColor = "#FFFFFFFF";

        /// <summary>
        /// Zero is the default value of the transparency setting.
        /// </summary>
        public static readonly int GuiConfiguratorContainerBackgroundTransparency = 0;

        /// <summary>Die Standardbreite des gesamten Image Items</summary>
        public static readonly double GuiConfiguratorImageWidth = 300;

        /// <summary>Die Standardhoehe des gesamten Image Items</summary>
        public static readonly double GuiConfiguratorImageHeight = 160;

        /// <summary>Standardwert für Image.Stretch. Mögliche Werte: None, Fill, Uniform, UniformToFill</summary>
        public static readonly string GuiConfiguratorImageStretch = "Fill";

        /// <summary>Anzeigequelle des Bildes. Mögliche Werte: Database, File, URL. Standard: Database</summary>
        public static readonly ConfiguratorLogicService.ConfiguratorLogicClasses.PropertyOptions.ImageSources GuiConfiguratorImageSource = ConfiguratorLogicService.ConfiguratorLogicClasses.PropertyOptions.ImageSources.Database;

        /// <summary>Hintergrundfarbe des Image-Controls. Standard: #FFF0F8FF</summary>
        public static readonly string GuiConfiguratorImageBackgroundColor = "#FFF0F8FF";

        /// <summary>Rahmenfarbe des Image-Controls. Standard: #FFD3D3D3</summary>
        public static readonly string GuiConfiguratorImageBorderColor = "#FFD3D3D3";

        /// <summary>Rahmendicke des Image-Controls in Pixel. Standard: 1</summary>
        public static readonly int GuiConfiguratorImageBorderThickness = 1;

        /// <summary>Vertikale Ausrichtung des Bildes. Mögliche Werte: Top, Center, Bottom, Stretch. Standard: Stretch</summary>
        public static readonly string GuiConfiguratorImageVerticalAlignment = "Stretch";

        /// <summary>Horizontale Ausrichtung des Bildes. Mögliche Werte: Left, Center, Right, Stretch. Standard: Stretch</summary>
        public static readonly string GuiConfiguratorImageHorizontalAlignment = "Stretch";

        /// <summary>Die Standardbreite des gesamten Button Items</summary>
        public static readonly double GuiConfiguratorButtonWidth = 300;

        /// <summary>Die Standardhoehe des gesamten Button Items</summary>
        public static readonly double GuiConfiguratorButtonHeight = 30;

        /// <summary>
        /// Label width and height default to zero. Whether zero means automatic sizing is decided
        /// by the code that reads these values.
        /// </summary>
        public static double GuiConfiguratorLabel_Width = 0.0;

        public static double GuiConfiguratorLabel_Height = 0.0;

        /// <summary>
        /// The 3D viewport defaults to a 250 by 250 square. These values are mutable statics.
        /// </summary>
        public static double GuiConfigurator3DViewport_Width = 250;

        public static double GuiConfigurator3DViewport_Height = 250;

    }
}
