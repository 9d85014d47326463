/*
 * Flags naming which object kinds a substitution request asks for. Each value is a single bit, so
 * kinds can be combined with OR.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SubstitutionService
{
    [Flags]
    [IsScriptRelevant]
    public enum RequestedObject
    {
        Element = 0x1,
        User = 0x2,
        Person = 0x4,
        Project = 0x8,
        Proposal = 0x10,
        Company = 0x20,
        ConfigurationItem = 0x40,
        LocalAttributes = 0x80,
        GlobalAttributes = 0x100,
        Template = 0x200,
        TemplateSet = 0x400,
        SerialPrint = 0x800,
        /// <summary>
        /// The item and singular aliases reuse existing bits and add no new flag.
        /// </summary>
        PersonItem = Person,
        CompanyItem = Company,
        LocalAttribute = LocalAttributes,
        GlobalAttribute = GlobalAttributes,
        /// <summary>
        /// All ORs the twelve distinct bits from 0x1 to 0x800, giving 0xFFF.
        /// </summary>
        All = Element | User | Person | Project | Proposal | Company | ConfigurationItem | LocalAttributes | GlobalAttributes | Template | TemplateSet | SerialPrint
    }
}
