namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;



	/// <summary>Data Filter for a person page</summary>
	public interface IDataFilterPersonBase : IDataFilter
	{
        #region Properties

        /// <summary>Source data for Gender</summary>
        object GenderSource { get; }


        /// <summary>Source data for person type</summary>
        object PersonTypeSource { get; }


        /// <summary>Source data for personal position</summary>
        object PersonalPositionSource { get; }

        #endregion
    }
}
