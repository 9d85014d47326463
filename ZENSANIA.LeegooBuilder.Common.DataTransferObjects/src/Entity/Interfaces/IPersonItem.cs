/*
 * Describes a contact person: names and title, position, department, several telephone numbers,
 * fax and email, gender, type and note, plus ten user-defined text fields. Most text fields have a
 * counterpart with the U suffix. The person may be linked to a company through InternalCompanyID.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{

    public interface IPersonItem : ICreatorModifier
    {
        string Assistant { get; set; }

        int? BusinessField { get; set; }

        string Department { get; set; }

        string DepartmentU { get; set; }

        string Email { get; set; }

        string EmailU { get; set; }

        string Fax { get; set; }

        string FaxU { get; set; }

        string FirstName { get; set; }

        string FirstNameU { get; set; }

        int? Gender { get; set; }

        string HomeTelephone { get; set; }

        string HomeTelephoneU { get; set; }

        /// <summary>
        /// InternalCompanyID is nullable, so a person need not belong to a company. It matches the
        /// Guid type of ICompanyItem.InternalCompanyID, which is non-nullable there.
        /// </summary>
        System.Guid? InternalCompanyID { get; set; }

        /// <summary>
        /// InternalPersonID is the required Guid key, while PersonID is a separate string
        /// identifier.
        /// </summary>
        System.Guid InternalPersonID { get; set; }

        int? IsActive { get; set; }

        string MobileNumber { get; set; }

        string MobileNumberU { get; set; }

        string Name { get; set; }

        string NameU { get; set; }

        string Note { get; set; }

        string PersonID { get; set; }

        int? Position { get; set; }

        string PositionString { get; set; }

        string PositionStringU { get; set; }

        /// <summary>
        /// PositionU is a nullable int like Position, unlike every other U-suffixed member here,
        /// all of which are strings.
        /// </summary>
        int? PositionU { get; set; }

        string ShortName { get; set; }

        string Telephone { get; set; }

        string TelephoneU { get; set; }

        string Title { get; set; }

        string TitleU { get; set; }

        int? Type { get; set; }

        /// <summary>
        /// Unlike in ICompanyItem, the ten user fields here have no U counterparts. Declaration
        /// order is alphabetical, so UserField10 follows UserField1.
        /// </summary>
        string UserField1 { get; set; }

        string UserField10 { get; set; }

        string UserField2 { get; set; }

        string UserField3 { get; set; }

        string UserField4 { get; set; }

        string UserField5 { get; set; }

        string UserField6 { get; set; }

        string UserField7 { get; set; }

        string UserField8 { get; set; }

        string UserField9 { get; set; }
    }
}
