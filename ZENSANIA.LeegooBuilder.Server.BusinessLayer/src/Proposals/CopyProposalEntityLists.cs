/*
 * Plain container holding one list per entity type, each property named exactly like its element
 * type. No list is created here, so every property is null until a caller assigns it and readers
 * must check before iterating.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Server.Entities;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals
{
    public class CopyProposalEntityLists
    {
        public List<KONFIG_BELEG_CUSTOMVALUE> KONFIG_BELEG_CUSTOMVALUE { get; set; }

        public List<KONFIG_BASE> KONFIG_BASE { get; set; }

        public List<KONFIG_BASEVARFIELD> KONFIG_BASEVARFIELD { get; set; }

        public List<KONFIG_BASE_CUSTOMVALUE> KONFIG_BASE_CUSTOMVALUE { get; set; }

        public List<KONFIG_DATAGLOBAL> KONFIG_DATAGLOBAL { get; set; }

        public List<KONFIG_DATALOCAL> KONFIG_DATALOCAL { get; set; }

        public List<KONFIG_DICTIONARY> KONFIG_DICTIONARY { get; set; }

        public List<KONFIG_TEXT> KONFIG_TEXT { get; set; }

        public List<KONFIG_TEXTBELEG> KONFIG_TEXTBELEG { get; set; }
    }
}
