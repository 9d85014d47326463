using System.Collections.Generic;
using System.Windows.Input;
using PrismCompatibility;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    /// <summary>
    /// Interface for a view model for a  dialog window
    /// </summary>
    public interface IDialogViewModel 
    {
        /// <summary>
        /// Gets or sets the dialog commands.
        /// </summary>
        /// <value>The dialog commands.</value>
        IEnumerable<ICommand> DialogCommands { get; set; }

        /// <summary>
        /// Gets or sets the dialog title.
        /// </summary>
        /// <value>The title.</value>
        string Title { get; set; }

        /// <summary>
        /// Starts the progress bar.
        /// </summary>
        /// <param name="termId">The term id.</param>
        /// <param name="doNotTranslate">if set to <c>true</c> [do not translate].</param>
        void StartProgressBar(string termId, bool doNotTranslate = false);

        /// <summary>
        /// Ends the progress bar.
        /// </summary>
        void EndProgressBar();

        /// <summary>
        /// Called when [navigated from].
        /// </summary>
        /// <param name="navigationContext">The navigation context.</param>
        void OnNavigatedFrom(NavigationContext navigationContext);

        /// <summary>
        /// Called when [navigated to].
        /// </summary>
        /// <param name="navigationContext">The navigation context.</param>
        void OnNavigatedTo(NavigationContext navigationContext);
    }
}
