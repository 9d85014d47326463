/*
 * Describes a configuration entry that a user can check out, and derives its checkout flags from
 * the nullable integer Status through default interface members.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;

public interface IConfigEntry : ICreatorModifier
{
	/// <summary>
	/// A null Status matches neither flag, so both report false.
	/// </summary>
	bool IsCheckedOut => Status == (int) EntryStatus.CHECKEDOUT;

	bool IsCheckedOutViewOnly => Status == (int) EntryStatus.CHECKEDOUTVIEWONLY;

	DateTime? CheckoutDate { get; set; }

	Guid? CheckoutUserID { get; set; }

	Guid? ComponentID { get; set; }

	string? Description { get; set; }

	Guid EntryID { get; set; }

	// 0 offline = CHECKEDIN, 1 = CHECKEDOUT, 2 = online CHECKEDOUTVIEWONLY
	int? Status { get; set; }
}
