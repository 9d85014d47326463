namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images
{
    using global::System;
    using global::System.Collections.Generic;

    /// <summary>
    /// Defines the methods, properties and events for the StammImages repository objects.
    /// </summary>
    public interface IStammImagesRepository : IBaseRepository
    {
        /// <summary>
        /// Gibt alle Bilder die einem Konfigurator zugewisen sind, zurück.
        /// </summary>
        /// <param name="ConfiguratorID"> ConfiguratorID </param>
        /// <returns> </returns>
        StammImages LoadConfiguratorStammImages(Guid ConfiguratorID);

        /// <summary>
        /// This takes the same configurator ID as LoadConfiguratorStammImages and also returns a
        /// StammImages collection. The two methods differ only in name, so a caller has to pick the
        /// right one explicitly.
        /// </summary>
        StammImages LoadGUIConfiguratorStammImages(Guid ConfiguratorID);

        /// <summary>
        /// Gibt alle Bilder in der Tabelle zurück.
        /// </summary>
        StammImages LoadStammImages();

        /// <summary>
        /// Gibt alle Bilder in der Tabelle zurück.
        /// </summary>
        /// <param name="imageID"> </param>
        /// <returns> </returns>
        StammImages LoadStammImagesHeader(Guid? imageID);

        /// <summary>
        /// Gibt alle Bilder in der Tabelle zurück.
        /// </summary>
        /// <param name="imageID"> </param>
        /// <returns> </returns>
        AppliedImageInfo GetAppliedImageInfo(Guid imageID);

        /// <summary>
        /// Gibt Alle Bilder aus der Tabelle mit gleichem HashCode.
        /// </summary>
        /// <param name="HashCode"> </param>
        /// <returns> </returns>
        StammImages GetImagesWithHashCode(string HashCode);
        
        /// <summary>
        /// Gets the images with the specified description.
        /// </summary>
        /// <param name="description">Image description</param>
        StammImages GetImageWithDescription(string description);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        StammImageItem LoadByPrimaryKey(Guid primaryKey);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        StammImageItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

        /// <summary>
        /// Saves the changes for the specified object.
        /// </summary>
        CoreErrorInfo Save(StammImageItem stammImageItem);

        /// <summary>
        /// Saves the changes.
        /// </summary>
        CoreErrorInfo Save(IList<StammImageItem> stammImageItem);
    }
}
