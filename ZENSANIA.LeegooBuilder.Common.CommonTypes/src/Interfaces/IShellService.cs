/*
 * Declares the shell services that views and modules use: login name, culture and language, status
 * bar text, modal and non-modal dialogs, Prism region lookup and visibility, message boxes, and
 * navigation bar registration. It also holds shell-wide state: the current view model, open
 * dialogs, navigation order, profile names and light mode.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using Prism.Regions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    public interface IShellService
    {
        String LoginName { get; set; }
        System.Globalization.CultureInfo LoginCulture { get; set; }
        string Language { get; set; }
        
        void SetStatusBarInfos(string userInfo, string databaseInfo, string hostInfo, string versionInfo);


        /// <summary>
        /// Generic over the view to show, which must be a FrameworkElement; the result is a
        /// nullable bool.
        /// </summary>
        Nullable<bool> ShowDialog<TDialogView>(IDialogViewModel dialogViewModel) where TDialogView : FrameworkElement;
        void Show<TDialogView>(IDialogViewModel dialogViewModel) where TDialogView : FrameworkElement;

        /// <summary>
        /// Callers that omit allowClose get true.
        /// </summary>
        IRegion GetRegion(string regionName, bool allowClose = true);

        MessageBoxResult ShowMessageBox(string title, string message);
        MessageBoxResult ShowMessageBox(string title, string message, MessageBoxButton buttons, MessageBoxImage image);


        void RegisterNavBarItem(object navBarItem);
        /// <summary>
        /// Overload that takes an explicit position for the item.
        /// </summary>
        void RegisterNavBarItem(object navBarItem, int position);

        void SetRegionViewVisibility(IRegion region, bool isVisible);
        bool IsRegionVisible(IRegion region);

        object CurrentViewModel { get; set; }
        System.Collections.Generic.List<IDialogViewModel> OpenDialogs { get; set; }

        String OrderOfNavigationItems
        {
            get;
            set;
        }

        List<String> AvailableProfileNames { get; set; }
        bool IsLightMode { get; set; }

    }
}
