/*
 * Collects, for every configuration item of one proposal, the IDs of the long texts stored for
 * each requested language and text type, drawn from three sources: the component's text, the
 * element's own text and the text of the element it references. All needed rows are loaded up
 * front in a few queries on one no-tracking session, then matched in memory in a nested loop over
 * items, languages and text types. A failure anywhere is returned as the result rather than
 * thrown.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

public partial class DocumentCreatorRepository
{


    /// <summary>
    /// 获取不同语言(ISOcode)的相应语言类型（ElementTextTypeCode）文本。
    /// 组件Id、元素Id及参照文本等值来自ConfigurationItem，
    /// elemnetText 的语言类型来自传入参数。
    /// 实现逻辑：
    /// 先通过proposalId获取该ConfigurationItem的ComponentId,ElementId,referenceTextID作为子集
    /// 通过子集获取组件文本，
    /// 通过子集获取元素文本（依据ElementId），
    /// 再进一步通过referenceTextId查出refrenceElementId，也作为条件，查出参照元素文本
    ///将languages，elementTextTypes二维合并，进行遍历，根据相应的keys,referenceTextIds,refrenceElmentids从三个子集获得元素value.
    /// </summary>
    /// <param name="proposalId"></param>
    /// <param name="languages"></param>
    /// <param name="textElementTypes"></param>
    /// <returns></returns>
    public virtual async Task<Result<LongtextKeyInfo>> Handle(Guid proposalId, List<SysCodeItem> languages, List<SysCodeItem> textElementTypes)
    {
        try
        {
            await using var session = _dbFactory.Create();
            // One row per configuration item of the proposal, carrying its component, its internal
            // element ID and the reference value of its element; these rows drive the matching
            // loop.
            var uiidSubQ = await session.ConfigurationItem.AsNoTracking().Include(x => x.Element)
                                            .Where(x => x.InternalProposalID == proposalId).Select(x => new
                                            {
                                                x.ComponentID,
                                                ElementID = x.InternalElementID,
                                                ReferenceText = x.Element.ReferenceTextInternalElementID
                                            }).ToListAsync();




            var componentIds = uiidSubQ.Select(x => x.ComponentID).ToList();
            var elementIds = uiidSubQ.Select(x => x.ElementID).ToList();
            // Duplicates and null or empty reference values are dropped, so items without a
            // reference add nothing to the element query below.
            var referenceTextIds = uiidSubQ.Select(x => x.ReferenceText).Distinct().Where(x => !x.IsNullOrEmpty()).ToList();

            // Turns reference values, which are matched against Element.ElementID, into internal
            // element IDs; each row keeps the reference value so the loop can map back from a
            // configuration item.
            var elementSub = await session.Element.AsNoTracking().Where(x => referenceTextIds.Contains(x.ElementID))
                                                             .Select(x => new { ElementID = x.InternalElementID, ReferenceText = x.ElementID }).ToListAsync();



            var referenceIds = elementSub.Select(x => x.ElementID).ToList();



            // Each text source is fetched once for all items, so the loop below runs no further
            // queries.
            var elementTextSub = await session.ComponentText.AsNoTracking().Where(x => componentIds.Contains(x.ComponentID))
                                                .ToListAsync(); //子集1：组件元素文本
            var textSub = await session.ElementText.AsNoTracking().Where(x => elementIds.Contains(x.ElementID))
                                              .ToListAsync(); //子集2：条款元素文本
            var referenceTextSub = await session.ElementText.AsNoTracking().Where(x => referenceIds.Contains(x.ElementID))
                                                      .ToListAsync(); //子集3：参照条款元素文本

            var res = new LongtextKeyInfo();
            // Every item is crossed with every language and text type; for example 2 items, 2
            // languages and 3 types (one without a code) give up to 2 × 2 × 2 = 8 keys.
            foreach (var keys in uiidSubQ)
            {
                foreach (var language in languages)
                {
                    foreach (var textType in textElementTypes)
                    {
                        // Text types without a code are skipped, since the code is part of both
                        // the key and every lookup.
                        if (textType.Code.HasValue)
                        {

                            // The key uses the component ID rather than the element ID, so items
                            // that share a component produce the same key.
                            var keyLanguageTextTypeTuple = (keys.ComponentID, language.ShortText, textType.Code.Value);


                            // The component text match uses the component, language and text type.
                            var elementText = elementTextSub.FirstOrDefault(x => x.ComponentID == keys.ComponentID && x.Language == language.ShortText
                                                                                 && x.TextType == textType.Code.Value);


                            var textvalue = textSub.FirstOrDefault(x => x.ElementID == keys.ElementID && x.Language == language.ShortText
                                                                                                                && x.TextType == textType.Code.Value);

                            // Resolves the item's reference value to the internal ID of the
                            // referenced element, found from elementSub.
                            Guid? referenceElementId = elementSub.FirstOrDefault(x => x.ReferenceText == keys.ReferenceText)?.ElementID;
                            var referenceElementText = referenceTextSub.FirstOrDefault(x => x.ElementID == referenceElementId
                                                                                            && x.Language == language.ShortText && x.TextType == textType.Code.Value);

                            // A key is added only when at least one of the three sources has text;
                            // any missing source is stored as a null ID.
                            if (elementText != null || textvalue != null || referenceElementText != null )
                                res.Add(keyLanguageTextTypeTuple, (elementText?.ComponentTextID, textvalue?.ElementTextID
                                                                                              , referenceElementText?.ElementTextID));


                        }

                    }
                }
            }

            return res;
        }
        catch (Exception ex)
        {
            // The exception is handed back as the result instead of being rethrown.
            return ex;
        }

    }
}
