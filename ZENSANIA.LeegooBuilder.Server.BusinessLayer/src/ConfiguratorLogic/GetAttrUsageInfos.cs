/*
 * Fills the list with one GetAttrUsageInfo for each FO_MERKMALLOGAT row whose AVALUE starts with
 * "GetAttr(". Each expression goes through ParseGetAttrExpression, and rows that fail to parse are
 * skipped. Depending on the catalogue flag, the parsed ID is stored as SourceCatalogueID or as
 * SourceElementID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
    public class GetAttrUsageInfos : List<GetAttrUsageInfo>
    {
        /// <summary>
        /// Appends entries without clearing the list first, so a second call adds each usage again.
        /// </summary>
        public void BuildUsageInfos()
        {
            using(Entity tmpEntity = new Entity())
            {
                foreach(var item in tmpEntity.FO_MERKMALLOGAT.AsNoTracking().Where(x => x.AVALUE.StartsWith("GetAttr(")).ToList())
                {
                    if (SpecialExpressionEvaluatorAttributeLogic.ParseGetAttrExpression(item.AVALUE, out string attrName, out string elementOrCatalogue, out _, out bool catalogue, out int? levelUp))
                    {
                        var tmpGetAttrInfo = new GetAttrUsageInfo() {
                            SourceAttributeName = attrName,
                            TargetRuleHeaderID = item.FO_MERKMALLOGKP_ID,
                            SearchLevelUp = levelUp
                        };

                        if (catalogue)
                        {
                            tmpGetAttrInfo.SourceCatalogueID = elementOrCatalogue;
                        }
                        else
                        {
                            tmpGetAttrInfo.SourceElementID = elementOrCatalogue;
                        }

                        Add(tmpGetAttrInfo);
                    }
                }
            }
        }

    }
}
