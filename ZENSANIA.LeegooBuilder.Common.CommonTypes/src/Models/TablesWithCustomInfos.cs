/*
 * An observable collection of TableWithCustomInfo items with no members of its own.
 */
using System.Collections.ObjectModel;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

public class TablesWithCustomInfos : ObservableCollection<TableWithCustomInfo>;
