/*
 * Plain parameter objects for loading, initializing, saving and deleting companies and persons.
 * Load types carry lookup keys or search criteria, and the list loads add optional QuerySettings;
 * save and delete types wrap the item itself. Each save and delete type has two constructors: one
 * that takes the item, and a parameterless one for building the object by assigning properties.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Models;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using CompanyTypes = ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums.CompanyType;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class LoadCompanyParameter
    {
        /// <summary>
        /// Nullable, so a lookup can leave the internal key unset and fill only the string
        /// CompanyID or ExternalID.
        /// </summary>
        public Guid? InternalCompanyID { get; set; }
        
        public string CompanyID { get; set; }
        
        public string ExternalID { get; set; }
        
        public bool IncludePersons { get; set; }
    }

    public class LoadCompaniesParameter
    {
        /// <summary>
        /// A list of internal Guid keys, unlike the single string CompanyID below.
        /// </summary>
        public List<Guid> CompanyIds { get; set; }

        /// <summary>
        /// Null leaves the company type unrestricted, because the enum itself has no "unset" member
        /// here.
        /// </summary>
        public CompanyTypes? CompanyType{ get; set; }

        public string CompanyID { get; set; }    

        public string MatchCode { get; set; }
        
        public string Name { get; set; }

        public int? Country { get; set; }

        public string Location { get; set; }

        public string ZipCode { get; set; }

        public QuerySettings QuerySettings { get; set; }

        public bool IncludePersonInfos { get; set; } 
    }

    public class SaveCompanyParameter
    {
        public CompanyItem Company { get; set; }

        /// <summary>
        /// Neither constructor sets this, so it stays null unless it is assigned afterwards.
        /// </summary>
        public CompanyTypes? CompanyTypes { get; set; }

        public SaveDataMode SaveDataMode { get; set; }

        /// <summary>
        /// SaveDataMode falls back to SaveDataMode.Default only when this constructor is used.
        /// </summary>
        public SaveCompanyParameter(CompanyItem company, SaveDataMode saveDataMode = SaveDataMode.Default)
        {
            Company = company;
            SaveDataMode = saveDataMode;
        }

        /// <summary>
        /// Leaves Company null and SaveDataMode at default(SaveDataMode), its zero value. That
        /// equals SaveDataMode.Default only if that member is zero.
        /// </summary>
        public SaveCompanyParameter()
        {
        }
    }

    public class DeleteCompanyParameter
    {
        public CompanyItem Company { get; set; }

        public DeleteCompanyParameter(CompanyItem company)
        {
            Company = company;
        }

        public DeleteCompanyParameter()
        {
        }
    }

    public class LoadPersonParameter
    {
        public Guid? InternalPersonID { get; set; }

        public string PersonID { get; set; }

        public string ExternalID { get; set; }
    }

    public class LoadPersonsParameter
    {
        /// <summary>
        /// Unlike the string CompanyID of the company loads, this is the company's internal Guid,
        /// and null means no company restriction.
        /// </summary>
        public Guid? CompanyID { get; set; }

        public string FirstName { get; set; }

        public string Name { get; set; }

        public List<Guid> PersonIds { get; set; }

        public QuerySettings QuerySettings { get; set; }

        public bool OnlyActive { get; set; }
    }

    public class InitPersonParameter
    {
        public Guid? InternalCompanyID { get; set; }

        public PersonItem Person { get; set; }
    }

    public class InitCompanyParameter
    {
        public CompanyItem Company { get; set; }

        public bool IsInterestedParty { get; set; }
    }

    public class SavePersonParameter
    {
        public PersonItem Person { get; set; }

        public SaveDataMode SaveDataMode { get; set; }

        public SavePersonParameter(PersonItem person, SaveDataMode saveDataMode = SaveDataMode.Default)
        {
            Person = person;
            SaveDataMode = saveDataMode;
        }

        /// <summary>
        /// As with SaveCompanyParameter, SaveDataMode keeps the enum's zero value here rather than
        /// the constructor's default argument.
        /// </summary>
        public SavePersonParameter()
        {
        }
    }

    public class DeletePersonParameter
    {
        public PersonItem Person { get; set; }

        public DeletePersonParameter(PersonItem person)
        {
            Person = person;
        }

        public DeletePersonParameter()
        {
        }
    }
}
