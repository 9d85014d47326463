using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Versioning;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities
{
    public class ModuleInfoReader
    {
        /// <summary>
        ///   Returns the module information of the assembly file.
        /// </summary>
        /// <returns>The complete module information.</returns>
        public Models.ModuleInfo ReadClientModuleInfos(string assemblyName)
        {
            // load the assembly from the file
            // Ohne diese Anweisung wird die Datei im *Explorer* gesperrt und bleibt solange gesperrt, bis die Anwendung
            // beendet wird (Freigabe-Instanz von File.ReadAllBytes() wird nicht gefreigt):
            Assembly assembly = Assembly.Load(File.ReadAllBytes(assemblyName));
            return ApplyFileInfos(ReadAssemblyInfos(assembly), assemblyName);
        }

        /// <summary>
        /// Return module information for the assembly.
        /// </summary>
        /// <param name="assembly">The assembly object to read the module information from.</param>
        public Models.ModuleInfo ReadClientModuleInfos(Assembly assembly)
        {
            // For an assembly loaded from bytes, name is empty, CreationTime is DateTime.MinValue
            // and Size is "0".
            return ReadAssemblyInfos(assembly);
        }

        /// <summary>
        ///   Liefert Modulinformationen für das übergebene Modul (Dateiname auch mit Pfad) aus dem Datentyp FileVersionInfo bzw. Assembly.
        /// </summary>
        /// <param name="assemblyFileName">Name des Programms, Libraries oder der Bitmap-Datei mit Pfad.</param>
        /// <returns>The complete module information.</returns>
        public Models.ModuleInfo ReadClientModuleInfosFromFile(string assemblyFileName)
        {
            // Only .exe and .dll, in any letter case, are tried as managed assemblies. Other files
            // are read from their version resource.
            var managedIdentifies = new List<string> { ".exe", ".dll" };

            if (managedIdentifies.Contains(Path.GetExtension(assemblyFileName).ToLower()))
            {
                // A native .exe or .dll throws BadImageFormatException here and is then read from
                // its version resource.
                try
                {
                    // Ohne diese Anweisung wird die Datei im *Explorer* gesperrt und bleibt solange gesperrt, bis die Anwendung
                    // beendet wird (Freigabe-Instanz von File.ReadAllBytes() wird nicht gefreigt):
                    Assembly assembly = Assembly.Load(File.ReadAllBytes(assemblyFileName));
                    return ApplyFileInfos(ReadAssemblyInfos(assembly), assemblyFileName);
                }
                catch (BadImageFormatException)
                {
                    // Was tun, wenn die Datei nicht als gültige Assembly geladen werden kann? Als gültige Win32-Datei laden:
                    ReadFileInfos(assemblyFileName);
                }
            }

            // Exception früher catchen (wird sonst an unmanaged InfoProcedure rausgeschossen und blockiert Anwendung)
            return ReadFileInfos(assemblyFileName);
        }

        private Models.ModuleInfo ReadFileInfos(string fileName)
        {
            var fileInfo = new FileInfo(fileName: fileName); 
            // ModuleName keeps the path as passed, whereas ApplyFileInfos keeps only the file
            // name.
            var modueInfo = new Models.ModuleInfo
            {
                ModuleName= fileName,
                CreationTime = fileInfo.LastWriteTime,
                Size = fileInfo.Length.ToString()

            };

            var versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(fileName: fileName);
            modueInfo.Version = versionInfo.FileVersion;
            // Title and Product both come from ProductName, because the version resource has no
            // separate title.
            modueInfo.Title = versionInfo.ProductName;
            modueInfo.Company = versionInfo.CompanyName;
            modueInfo.Copyright = versionInfo.LegalCopyright;
            modueInfo.Description = versionInfo.FileDescription;
            modueInfo.Product = versionInfo.ProductName;
            modueInfo.Trademark = versionInfo.LegalTrademarks;

            return modueInfo;
        }


        private Models.ModuleInfo ApplyFileInfos(Models.ModuleInfo moduleInfo, string fileName)
        {
            var fileInfo = new FileInfo(fileName: fileName);
            moduleInfo.ModuleName = Path.GetFileName(path: fileName);
            moduleInfo.CreationTime = fileInfo.LastWriteTime;
            moduleInfo.Size = fileInfo.Length.ToString();
            return moduleInfo;
        }

        private const string NotAvailable = "n/a";

        private Models.ModuleInfo ReadAssemblyInfos(Assembly assembly)
        {
            // Location is empty for assemblies loaded from bytes, so no FileInfo is built then.
            var info = !string.IsNullOrEmpty(value: assembly.Location) ? new FileInfo(fileName: assembly.Location) : null;
            var moduleInfos = new Models.ModuleInfo
            {
                ModuleName = Path.GetFileName(path: assembly.Location),
                Version = assembly.GetName().Version.ToString(),
                HashCode = assembly.GetHashCode(),
                CreationTime = info?.LastWriteTime ?? DateTime.MinValue,
                Size = info?.Length.ToString() ?? "0"
            };

            // Aus AssemblyInfo auslesen:

            try
            {
                var titleAttributes = assembly.GetCustomAttributes(attributeType: typeof(AssemblyTitleAttribute), inherit: false);
                moduleInfos.Title = titleAttributes.Length > 0 ? ((AssemblyTitleAttribute) titleAttributes[0]).Title : string.Empty;
            }
            catch
            {
                moduleInfos.Title = NotAvailable;
            }

            try
            {
                var descriptionAttributes = assembly.GetCustomAttributes(attributeType: typeof(AssemblyDescriptionAttribute), inherit: false);
                moduleInfos.Description = descriptionAttributes.Length > 0 ? ((AssemblyDescriptionAttribute) descriptionAttributes[0]).Description : string.Empty;
            }
            catch
            {
                moduleInfos.Description = NotAvailable;
            }

            try
            {
                var productAttributes = assembly.GetCustomAttributes(attributeType: typeof(AssemblyProductAttribute), inherit: false);
                moduleInfos.Product = productAttributes.Length > 0 ? ((AssemblyProductAttribute) productAttributes[0]).Product : string.Empty;
            }
            catch
            {
                moduleInfos.Product = NotAvailable;
            }

            try
            {
                var copyrightAttributes = assembly.GetCustomAttributes(attributeType: typeof(AssemblyCopyrightAttribute), inherit: false);
                moduleInfos.Copyright = copyrightAttributes.Length > 0 ? ((AssemblyCopyrightAttribute) copyrightAttributes[0]).Copyright : string.Empty;
            }
            catch
            {
                moduleInfos.Copyright = NotAvailable;
            }

            try
            {
                var companyAttributes = assembly.GetCustomAttributes(attributeType: typeof(AssemblyCompanyAttribute), inherit: false);
                moduleInfos.Company = companyAttributes.Length > 0 ? ((AssemblyCompanyAttribute) companyAttributes[0]).Company : string.Empty;
            }
            catch
            {
                moduleInfos.Company = NotAvailable;
            }

            try
            {
                var trademarkAttributes = assembly.GetCustomAttributes(attributeType: typeof(AssemblyTrademarkAttribute), inherit: false);
                moduleInfos.Trademark = trademarkAttributes.Length > 0 ? ((AssemblyTrademarkAttribute) trademarkAttributes[0]).Trademark : string.Empty;
            }
            catch
            {
                moduleInfos.Trademark = NotAvailable;
            }

            // Read .NET framework version
            try
            {
                var frmwkAttributes = assembly
                    .GetCustomAttributes(attributeType: typeof(TargetFrameworkAttribute), false)
                    .FirstOrDefault();

                if (frmwkAttributes is TargetFrameworkAttribute frmwkAttr)
                {
                    // The display name is preferred; otherwise the raw name is used, e.g.
                    // ".NETCoreApp,Version=v8.0". Without the attribute, Framework is not
                    // assigned.
                    moduleInfos.Framework = string.IsNullOrEmpty(frmwkAttr.FrameworkDisplayName)
                        ? frmwkAttr.FrameworkName
                        : frmwkAttr.FrameworkDisplayName;
                }
            }
            catch
            {
                moduleInfos.Framework = NotAvailable;
            }

            return moduleInfos;
        }
    }
}
