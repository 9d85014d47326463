/*
 * Converts between ImageContainer and System.Drawing images, builds BMP thumbnails and draws a
 * fixed image for 3D model files. Every public method returns null or false unless running on
 * Windows 6.1 or later. ImageData is decoded as stored, so a container whose Compressed flag is
 * true has to be decompressed first. FillImageContainerWithThumbNail chains the others: it
 * decodes, shrinks through GetThumbNailImage and writes back BMP.
 */
using ScriptingToolsAndUtilities;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Images
{
	public static class ImageContainerConverter
	{

		/// <summary>
		/// SVG data is rendered at the container's Width and Height and round-tripped through
		/// encoded bytes into a new Bitmap. 3D model types get Get3dDefaultBitmap, and everything
		/// else is decoded by GDI+.
		/// </summary>
		public static System.Drawing.Image ConvertImageContainerToImage(ImageContainer imageContainer)
		{
			if (imageContainer == null) { return null; }
			if (!OperatingSystem.IsWindowsVersionAtLeast(6, 1))
			{
				return null;
			}
			if (imageContainer.ImageFileType == ImageFileType.Svg)
			{
				try
				{
					var svgDocument = Svg.SvgDocument.Open<Svg.SvgDocument>(imageContainer.ImageData.ToMemoryStream());
					var bitmap = svgDocument.Draw(imageContainer.Width, imageContainer.Height);
					var converter = new System.Drawing.ImageConverter();
					var bytes = (byte[])converter.ConvertTo(bitmap, typeof(byte[]));
					if (bytes != null)
					{
						return System.Drawing.Bitmap.FromStream(new MemoryStream(bytes));
					}

					return null;
				}
				catch (Exception)
				{
					// Data stored as raster under the Svg type is read by the raster path below.
				}
			}

			switch (imageContainer.ImageFileType)
			{
				// GDI+ cannot decode model files, so both 3D types are shown as the drawn "3D"
				// image.
				case ImageFileType.Model3d_3ds:
				case ImageFileType.Model3d_obj: 
					return Get3dDefaultBitmap();

				default:
					break;
			}

			try
			{
				// GDI+ expects the stream to stay open for the image's lifetime, so the image
				// gets its own stream that is not disposed on return.
				return System.Drawing.Image.FromStream(new MemoryStream(imageContainer.ImageData));
			}
			catch (Exception e)
			{

			}

			return null;
		}
		/// <summary>
		/// Encodes the image in the format chosen by imageFileType and stores it uncompressed with
		/// the image's pixel size. Types without a case, such as Metafile, write nothing, leaving
		/// ImageData empty; any exception gives null.
		/// </summary>
		public static ImageContainer ConvertImageToImageContainer(System.Drawing.Image image, ImageFileType imageFileType)
		{
			if (image == null) { return null; }
			if (!OperatingSystem.IsWindowsVersionAtLeast(6, 1))
			{
				return null;
			}
			using (MemoryStream memoryStream = new MemoryStream())
			{
				try
				{
					switch (imageFileType)
					{
						case ImageFileType.Bitmap:
							image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Bmp);
							break;
						case ImageFileType.Jpg:
							image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
							break;
						case ImageFileType.Gif:
							image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Gif);
							break;
						case ImageFileType.Icon:
							image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Icon);
							break;
						case ImageFileType.Png:
							image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);

							break;
						case ImageFileType.Tiff:
							image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Tiff);

							break;
						// GDI+ cannot write SVG, so the raster goes in as BMP while the type stays
						// Svg. ConvertImageContainerToImage then fails the SVG parse and reads it
						// through its raster path.
						case ImageFileType.Svg:
							image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Bmp);

							break;
					}

					ImageContainer imageContainer = new ImageContainer
					{
						ImageData = memoryStream.ToArray(),
						Height = image.Height,
						Width = image.Width,
						ImageFileType = imageFileType
					};


					return imageContainer;
				}
				catch (Exception e)
				{

				}
			}


			return null;
		}

		private static bool ThumbnailCallback()
		{
			return false;
		}

		/// <summary>
		/// Scales to exactly thumbWidth by thumbHeight without keeping aspect ratio; sourceImage
		/// must not be null.
		/// </summary>
		public static System.Drawing.Image GetThumbNailImage(System.Drawing.Image sourceImage, int thumbWidth, int thumbHeight)
		{
			var callBack = new System.Drawing.Image.GetThumbnailImageAbort(ThumbnailCallback);
			if (!OperatingSystem.IsWindowsVersionAtLeast(6, 1))
			{
				return null;
			}
			return sourceImage.GetThumbnailImage(thumbWidth, thumbHeight, callBack, IntPtr.Zero);
		}

		/// <summary>
		/// Replaces the container's data with a BMP of the image shrunk to fit size, keeping its
		/// aspect ratio; Width and Height keep their old values. Returns false when decoding fails
		/// or any step throws.
		/// </summary>
		public static bool FillImageContainerWithThumbNail(ImageContainer imageContainer, System.Drawing.Size size)
		{
			var image = ImageContainerConverter.ConvertImageContainerToImage(imageContainer);
			if (image == null) return false;
			if (!OperatingSystem.IsWindowsVersionAtLeast(6, 1))
			{
				return false;
			}


			try
			{
				double zoom = 0;
				if (image.Width > size.Width || image.Height > size.Height)
				{
					// The smaller ratio makes both sides fit. Example: 800x400 into 200x200 gives
					// min(0.25, 0.5) = 0.25, a 200x100 thumbnail; images already inside size keep
					// zoom 1 and are never enlarged.
					zoom = Math.Min((double)size.Width / (double)image.Width, (double)size.Height / (double)image.Height);
				}
				else
				{
					zoom = 1;
				}

				var thumb = ImageContainerConverter.GetThumbNailImage(image, (int)(image.Width * zoom), (int)(image.Height * zoom));
				using (var memoryStream = new MemoryStream())
				{
					imageContainer.ImageFileType = ImageFileType.Bitmap;
					thumb.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Bmp);
					imageContainer.ImageData = memoryStream.ToArray();
				}

				return true;
			}
			catch
			{
				return false;
			}

		}

		/// <summary>
		/// Draws grey "3D" on a white 90x60 bitmap; the caller owns the returned bitmap.
		/// </summary>
		public static System.Drawing.Bitmap Get3dDefaultBitmap()
		{
			if (!OperatingSystem.IsWindowsVersionAtLeast(6, 1))
			{
				return null;
			}
			var bitmap = new System.Drawing.Bitmap(90, 60);
			using var g = System.Drawing.Graphics.FromImage(bitmap);
			var rectAll = new System.Drawing.Rectangle(0, 0, 90, 60);
			g.FillRectangle(System.Drawing.Brushes.White, rectAll);
			var font = new System.Drawing.Font("Arial", 40);
			g.DrawString("3D", font, System.Drawing.Brushes.Gray, 0, 0);
			return bitmap;
		}
	}
}
