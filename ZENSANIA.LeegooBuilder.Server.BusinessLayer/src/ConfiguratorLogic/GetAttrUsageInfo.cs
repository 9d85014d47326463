/*
 * Holds one GetAttr usage: the attribute it reads, the element or catalogue it reads from, the
 * rule header it appears in, and its level-up count. ConfiguratorVersionIDs is loaded on first
 * read. It finds the rule header by TargetRuleHeaderID and returns the IDs of that header's
 * configurator versions whose VERSION lies between the header's GUEVON and GUEBIS, compared as
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
    public class GetAttrUsageInfo
    {
        private List<Guid> _configuratorVersionIDs;

        public string SourceAttributeName { get; set; }
        public string SourceElementID { get; set; }
        public string SourceCatalogueID { get; set; }
        public Guid? TargetRuleHeaderID { get; set; }

        public List<Guid> ConfiguratorVersionIDs 
        {
            get
            {
                // With no TargetRuleHeaderID, or when the header does not exist, the value stays
                // null, and the query runs again on the next read.
                if(_configuratorVersionIDs == null)
                {
                    if(TargetRuleHeaderID.HasValue)
                        _configuratorVersionIDs = GetRelevantConfiguratorVersionIDs((Guid)TargetRuleHeaderID);
                }

                return _configuratorVersionIDs;
            }
        }
        public int? SearchLevelUp { get; set; }

        private List<Guid> GetRelevantConfiguratorVersionIDs(Guid ruleHeaderID)
        {
            using (Entity tmpEntity = new Entity())
            {
                var ruleHeader = tmpEntity.FO_MERKMALLOGKP.AsNoTracking().FirstOrDefault(x => x.FO_MERKMALLOGKP_ID == ruleHeaderID);
                if (ruleHeader == null)
                    return null;
                
                var configVersions = tmpEntity.FO_CONFIGURATOR.AsNoTracking().Where(x => String.Compare(ruleHeader.GUEVON, x.VERSION) <= 0 && String.Compare(ruleHeader.GUEBIS, x.VERSION) >= 0 && x.FO_CONFIGURATORKP_ID == ruleHeader.FO_CONFIGURATORKP_ID).ToList();
                
                return configVersions.Select(item => item.FO_CONFIGURATOR_ID).ToList();
            }
        }
    }
}
