/*
 * Extends the shared control item sources with proposal lookups: a user hashtable, plus
 * representative person and region profile collections.
 */
using System.Collections;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper
{
    public class ProposalControlItemSources : ControlItemSourcesBase
    {
        public Hashtable HashtableUsers { get; set; }

        private Persons _representativePersons;
        public Persons RepresentativePersons
        {
            get => _representativePersons;
            // SetProperty from the base class handles changes to the two collections;
            // HashtableUsers is a plain auto property that goes through no such path.
            set => SetProperty(ref _representativePersons, value);
        }

        private RegionProfiles _regionProfiles;

        public RegionProfiles RegionProfiles
        {
            get => _regionProfiles;
            set => SetProperty(ref _regionProfiles, value);
        }
    }
}
