/*
 * Describes one proposal field as a UI control item. It links the field to its Proposal, its
 * custom definition value and its item sources, and holds layout settings such as visible index,
 * column break, decimal places and alignment. Shared settings go to ControlItemBase through the
 * constructor, and GetItemSourcesBase hands the proposal-specific sources back to the base. All
 * the title style properties derive from FontFormat via TitleFontInfo, which parses that string
 * again on every read, so they follow the current FontFormat without any caching.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper
{
    public class ProposalControlItem : ControlItemBase
    {
        public string PricingRequirement { get; set; }
        public bool IsProposalProperty { get; set; }

        public Proposal Proposal { get; set; }
        public ProposalControlItemSources ItemSources { get; set; }
        public ProposalCustomDefinitionValueItem CustomDefinitionItem { get; set; }
        /// <summary>
        /// Yields null when there are no sys codes, when the custom definition has no DataGroup, or
        /// when DataGroup is "SELF"; otherwise it returns the entry for that group, e.g. DataGroup
        /// "X" returns SysCodesDictionary["X"].
        /// </summary>
        public List<SysCodeItem> CustomDefinitionsSysCodesDictionary => ItemSources.SysCodesDictionary == null || ItemSources.SysCodesDictionary.Count == 0 || CustomDefinitionInfo.DataGroup == null || CustomDefinitionInfo.DataGroup == "SELF" ? null : ItemSources.SysCodesDictionary[CustomDefinitionInfo.DataGroup];
        public string FullNameDisplayMember { get; set; } = "FullName";
        /// <summary>
        /// Read from the calling thread at each access, so items used on different threads can
        /// report different cultures.
        /// </summary>
        public CultureInfo CurrentCulture => Thread.CurrentThread.CurrentCulture;
        public int VisibleIndex { get; set; }
        public int? DecimalPlaces { get; set; }
        public int Alignment { get; set; }
        public bool NewColumn { get; set; }
        public bool IsTitle { get; set; }
        public string TitleStringAlignment
        {
            get
            {
                string alignment = string.Empty;
                // TitleAlignment is compared as an int against three StringAlignment values; null
                // or any other value leaves the result empty.
                if (TitleAlignment == (int)StringAlignment.Left)
                {
                    alignment = "Left";
                }

                if (TitleAlignment == (int)StringAlignment.Right)
                {
                    alignment = "Right";
                }

                if (TitleAlignment == (int)StringAlignment.Center)
                {
                    alignment = "Center";
                }

                return alignment;
            }
        }
        /// <summary>
        /// Each title style property reads through TitleFontInfo with null checks, so a missing
        /// font info yields null, false or "Normal" instead of throwing.
        /// </summary>
        public string TitleBackGroundColor => TitleFontInfo?.BackGroundColorHtml;
        public string TitleForeColor => TitleFontInfo?.ColorHtml;
        public double? TitleFontSize => TitleFontInfo?.Size;
        public bool IsColorFromTheme => TitleFontInfo?.ThemeColor ?? false;
        public string TitleFontName => TitleFontInfo?.Name;
        public string TitleFontStyle => (TitleFontInfo?.Italic ?? false) ? "Italic" : "Normal";

        public string TitleFontWeight => (TitleFontInfo?.Bold ?? false) ? "Bold" : "Normal";
        public string TitleTextDecorations
        {
            get
            {
                var collection = new List<string>();
                // Decorations are collected in a fixed order, strikethrough before underline.
                if (TitleFontInfo?.StrikeThrough ?? false)
                {
                    collection.Add("Strikethrough");
                }
                else
                {
                    collection.Remove("Strikethrough");
                }

                // Only a single underline counts; other underline types add nothing.
                if ((TitleFontInfo?.Underline.HasValue ?? false) && TitleFontInfo?.Underline ==  UnderlineType.Single)
                {
                    collection.Add("Underline");
                }
                else
                {
                    collection.Remove("Underline");
                }

                var textDecoration = string.Empty;
                foreach (var item in collection)
                {
                    textDecoration += $"{item},";
                }
                // Drops the trailing comma, so both flags give "Strikethrough,Underline" and
                // neither gives an empty string.
                if (!string.IsNullOrEmpty(textDecoration))
                {
                    textDecoration = textDecoration.Substring(0, textDecoration.Length - 1);
                }

                return textDecoration;
            }
        }
        /// <summary>
        /// Parsed from FontFormat on every access rather than stored, so each title property above
        /// does its own deserialization.
        /// </summary>
        public FontInfo TitleFontInfo => FontInfo.DeserializeFromString(FontFormat);

        protected override string PrefixClassName => "Proposal";

        /// <summary>
        /// Passes the shared control settings to the base and stores the rest; decimalPlaces
        /// arrives as a plain int, so DecimalPlaces is never null right after construction.
        /// </summary>
        public ProposalControlItem(string controlName,
            Proposal proposal,
            SysCodes sysCodes,
            string translatedDescription,
            ProposalCustomDefinitionValueItem customDefinitionItem,
            BaseCustomDefinitionInfo customDefinitionInfo,
            ProposalControlItemSources itemSources,
            bool isEnabled,
            bool isCustomDefinition,
            bool isProposalProperty,
            int visibleIndex,
            bool newColumn,
            int decimalPlaces,
            int alignment,
            int? titleAlignment,
            string fontFormat,
            bool required,
            bool isTitle,
            bool isReadOnly = false)
            : base(controlName, sysCodes, translatedDescription, customDefinitionInfo, fontFormat, required, isEnabled, isCustomDefinition)
        {
            Proposal = proposal;
            ItemSources = itemSources;
            CustomDefinitionItem = customDefinitionItem;
            IsProposalProperty = isProposalProperty;
            VisibleIndex = visibleIndex;
            NewColumn = newColumn;
            DecimalPlaces = decimalPlaces;
            Alignment = alignment;
            IsReadOnly = isReadOnly;
            TitleAlignment = titleAlignment;
            IsTitle = isTitle;
        }

        /// <summary>
        /// Gives the base class the same ItemSources object this item holds.
        /// </summary>
        protected override ControlItemSourcesBase GetItemSourcesBase()
        {
            return ItemSources;
        }
    }
}
