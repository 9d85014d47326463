using System.Linq.Expressions;
using Autofac;
using ZENSANIA.BasicHelpers;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Usersettings;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using UserSettingItem = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UserSettingItem;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.UserSettings
{
	/// <summary>
	/// Provides methods to load and save user settings.
	/// </summary>
	[IsScriptRelevant]
	public class UserSettingsService : Automapper.ServiceWithIdentityCheck.ServiceBase, IUserSettingsService
	{
		#region Fields

		private readonly LeegooContextFactory _dbFactory;

		private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

		#endregion

		/// <summary>
		/// Gets the user settings context specific key-value settings.
		/// </summary>
		/// <param name="userID">The user identifier.</param>
		/// <param name="context">The context.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="propertyName">The key to filter the key-value pairs by.</param>
		/// <returns>a collection  user setting items in respect to the given parameters.</returns>
		public async Task<Result<List<KeyValuePair<string, string>>>> GetUserSettingsAsKeyValueAsync(Guid userID, string context = null,
			string parameter = null, string propertyName = null)
		{
			try
			{
				await using var entity = _dbFactory.Create();

				var userSettings = entity.UserSettingItem.AsQueryable() // clean linq select, not auto mapped or similar
					.AsNoTracking()
					.Where(x => x.UserID == userID);

				// Blank or whitespace context and parameter values mean "no filter", not "match
				// empty".
				if (!string.IsNullOrWhiteSpace(context))
				{
					userSettings = userSettings.Where(x => x.Context == context);
				}

				if (!string.IsNullOrWhiteSpace(parameter))
				{
					userSettings = userSettings.Where(x => x.UserSettingParameter == parameter);
				}

				var userSettingsList = await userSettings.ToListAsync();

				var result = new List<KeyValuePair<string, string>>();

				// go through the user settings stored in the db and filter out the valuePairs stored
				// within single user settings entry
				foreach (var userSetting in userSettingsList)
				{
					var userSettingValue = userSetting.UserSettingValue; // getting the stored value

					if (!string.IsNullOrWhiteSpace(userSettingValue))
					{
						// if the string starts with '<' it's for sure an xml - this can only be happen for user settings not saved via
						// this service - This service only saves key-Value-setting user settings. 
						if (userSettingValue.StartsWith('<'))
						{
							// A single XML-shaped row fails the whole call, even when the other
							// matching rows are valid pairs.
							return new Error<List<KeyValuePair<string, string>>>($"The value of the setting with the parameter '{userSetting.UserSettingParameter}' is not a key-value pair.");
						}

						// Each stored value has the form "key=value,key=value". Splitting at most
						// once keeps any '=' inside the value, so "a=x=y" gives key "a" and value
						// "x=y". A part without '=' makes keyValue[1] throw, and the catch turns
						// that into a failed result.
						var keyValuePairsSaved = userSettingValue // here every single value pair is saved in a KeyValue object 
							.Split(",")
							.Select(s => s.Split("=", 2))
							.Select(keyValue => new KeyValuePair<string, string>(keyValue[0], keyValue[1]));

						// Only null disables the key filter. An empty propertyName returns just
						// the pairs whose key is empty.
						result.AddRange(keyValuePairsSaved.Where(valuePair => propertyName == null || propertyName == valuePair.Key));
					}
				}
				return new Result<List<KeyValuePair<string, string>>>(result);
			}
			catch (Exception e)
			{
				return new Result<List<KeyValuePair<string, string>>>(e, false);
			}
		}

		/// <summary>
		/// Saves the key-value user settings with the entity framework contexts.
		/// </summary>
		/// <param name="userID">The user identifier.</param>
		/// <param name="settings">The settings.</param>
		/// <param name="parameter">The setting parameter.</param>
		/// <param name="context">The context.</param>
		/// <returns>async result task.</returns>
		public async Task<Result> SaveKeyValueSettingsAsync(Guid userID, KeyValuePair<string, string> settings, string parameter, string context = null)
		{
			try
			{
				await using var entity = _dbFactory.Create();

				// keys must not contain ',' or '=' and values must not contain ',' as these separate the stored pairs
				if (settings.Key?.Contains(',') == true || settings.Key?.Contains('=') == true || settings.Value?.Contains(',') == true)
				{
					return new Error($"The key-value setting with the key '{settings.Key}' contains a character which is not allowed.");
				}

				// As this setting mgmt save key-Value pairs, they are only valid for one single context. Different contecxts with the same name would store
				// these values in different db entries. This should never happen for key-Value pair user settings. 
				var dbUserSettings = entity.UserSettingItem.AsQueryable() // clean linq select, not auto mapped or similar
					.AsNoTracking()
					.Where(x => x.UserID == userID)
					.Where(x => x.UserSettingParameter == parameter);

				// Without a context, the query covers rows of every context for this parameter.
				// All of them are merged, deleted and replaced by one row whose Context is the
				// given blank value. Example: "b=2" under context A and "a=1" under context B,
				// then saving ("c","3") with no context, leaves a single row "a=1,b=2,c=3".
				if (!string.IsNullOrWhiteSpace(context))
				{
					dbUserSettings = dbUserSettings.Where(x => x.Context == context);
				}

				var userSettingsList = (await dbUserSettings.ToListAsync());

				var keyValuePairs = new List<KeyValuePair<string, string>>();

				// reading all the saved settings for the current user and context
				// note that currently only one user setting for one user and context is supported, therefore the user setting entries are summerized together
				foreach (var userSetting in userSettingsList)
				{
					var userSettingValue = userSetting.UserSettingValue; // getting the stored value

					if (!string.IsNullOrWhiteSpace(userSettingValue))
					{
						if (userSettingValue.StartsWith('<'))
						{
							return new Error($"The value of the setting with the parameter '{userSetting.UserSettingParameter}' is not a key-value pair.");
						}

						var keyValuePairsSaved = userSettingValue
							.Split(",")
							.Select(s => s.Split("=", 2))
							.Select(keyValue => new KeyValuePair<string, string>(keyValue[0], keyValue[1]));

						keyValuePairs.AddRange(keyValuePairsSaved);
					}
				}

				// if the dict contains the same key, remove it, because the next value will be added later on
				if (keyValuePairs.Any(x => x.Key == settings.Key))
				{
					// Removes every pair with this key, including duplicates gathered from several
					// rows, so the key ends up at most once.
					keyValuePairs.RemoveWhere(x => x.Key == settings.Key);
				}

				// a null value removes the key -> it is not added again
				if (settings.Value != null)
				{
					// An empty string is not null, so it is kept and stored as "key=".
					keyValuePairs.Add(new KeyValuePair<string, string>(settings.Key, settings.Value));
				}

				// Sorting makes the stored string independent of row and insertion order. For
				// example, "b=2,a=1" is written as "a=1,b=2".
				keyValuePairs = keyValuePairs.OrderBy(x => x.Key).ToList();// order by the key -> otherwise multiple entries are saved when source changes.

				// build the string again to save it with the database context
				var keyValueSettingsString = string.Join(",", keyValuePairs.Select(x => x.Key + "=" + x.Value));

				// remove the still existing saved settings -> different entries could exist because of different contexts
				entity.UserSettingItem.RemoveRange(dbUserSettings);

				// if the key value settings are empty, do not save them.
				if (!string.IsNullOrWhiteSpace(keyValueSettingsString))
				{
					// When the last key was removed, no row is added, so the parameter disappears
					// for this user.
					entity.UserSettingItem.Add(new UserSettingItem
					{
						UserID = userID,
						Context = context,
						UserSettingParameter = parameter,
						UserSettingValue = keyValueSettingsString
					});
				}

				// The deletions and the insert go out in one SaveChanges, so the old rows and the
				// new row are replaced together.
				await entity.SaveChangesAsync();

				return new Ok();
			}
			catch (Exception e)
			{
				return new Result(e, false);
			}
		}

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="UserSettingsService" /> class. 
		/// </summary>
		/// <param name="dbFactory">The database context factory.</param>
		/// <param name="identityService">The identity request context.</param>
		public UserSettingsService(LeegooContextFactory dbFactory, IIdentityService identityService) : base(identityService)
		{
			_dbFactory = dbFactory;
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Adds the or update User settings.
		/// If an entry exist (same userid, context, setting parameter) the entry gets updated
		/// otherwise a new entry is inserted and the modified/creator info is updated
		/// </summary>
		/// <param name="settingsToSave">The settings to save.</param>
		/// <returns>Operation Result</returns>
		public OperationResult AddOrUpdateUserSettings(params UserSettingDto[] settingsToSave)
		{
			try
			{
				using var entity = _dbFactory.Create();

				var settings = Map.LbMapper.Map<List<UserSettingItem>>(settingsToSave.ToList());

				settings.ForEach(x =>
				{
					// The lookup hits the database, so a setting added earlier in this loop is not
					// found. Two inputs with the same parameter, user and context that are not
					// stored yet are both inserted.
					var settingDb = entity.UserSettingItem.FirstOrDefault(y =>
						y.UserSettingParameter == x.UserSettingParameter
						&& y.UserID == x.UserID
						&& y.Context == x.Context);

					if (settingDb != null)
					{
						settingDb.UserSettingValue = x.UserSettingValue;

						// The owning user of the setting is recorded as modifier and creator, not
						// the calling identity.
						settingDb.ModifierID = x.UserID;
						settingDb.ModifyDate = DateTime.Now;
					}
					else
					{
						x.CreateDate = DateTime.Now;
						x.CreatorID = x.UserID;
						x.ModifierID = x.UserID;
						x.ModifyDate = DateTime.Now;

						entity.UserSettingItem.Add(x);
					}
				});

				// With more than 10 items the bulk save path is used. Smaller batches use the
				// regular change tracker save.
				if (settings?.Count > 10)
				{
					entity.BulkSaveChanges();
				}
				else
				{
					entity.SaveChanges();
				}

				return new OperationResult();
			}
			catch (Exception e)
			{
				return new OperationResult(e, false);
			}
		}

		/// <summary>
		/// Deletes the user settings with given Ids.
		/// </summary>
		/// <param name="settingsIds">The settings ids.</param>
		/// <returns>Operation Result</returns>
		public OperationResult DeleteUserSettings(List<Guid> settingsIds)
		{
			try
			{
				using var entity = _dbFactory.Create();

				// An empty id list matches no rows. No SaveChanges call follows the bulk delete.
				var settingsDb = entity.UserSettingItem.Where(x => settingsIds.Contains(x.UserSettingID));

				entity.BulkDelete(settingsDb);

				return new OperationResult();
			}
			catch (Exception e)
			{
				return new OperationResult(e, false);
			}
		}

		/// <summary>
		/// Gets the user settings.
		/// </summary>
		/// <param name="userID">The user id.</param>
		/// <param name="userSettings">Settings by reference.</param>
		/// <param name="context">The context.</param>
		/// <param name="parameter">The parameter.</param>
		/// <returns>Operation result</returns>
		public OperationResult GetUserSettings(Guid userID, out List<UserSettingDto> userSettings, string context = null, string parameter = null)
		{
			// Stays null when the query or the mapping fails, so callers must check the result
			// before using it.
			userSettings = null;
			try
			{
				using var entity = _dbFactory.Create();
				var settingsDb = entity.UserSettingItem.AsQueryable()
					.AsNoTracking()
					.Where(x => x.UserID == userID);

				if (!string.IsNullOrWhiteSpace(context))
				{
					settingsDb = settingsDb.Where(x => x.Context == context);
				}

				if (!string.IsNullOrWhiteSpace(parameter))
				{
					settingsDb = settingsDb.Where(x => x.UserSettingParameter == parameter);
				}

				var settings = settingsDb.ToList();

				var result = Map.LbMapper.Map<List<UserSettingDto>>(settings);

				userSettings = result;

				return new OperationResult();
			}
			catch (Exception e)
			{
				return new OperationResult(e, false);
			}
		}
		#endregion

		#region old methods to be deleted
		/// <summary>
		/// Gets the user settings by the user context
		/// </summary>
		/// <param name="userID">The user id.</param>
		/// <param name="context">The context.</param>
		/// <returns>collection of user settings</returns>
		public ObservableCollection<DataAccess.Core.System.UserSettingItem> GetUserSettings(Guid userID, string context = null)
		{
			return IdentityService.Repository<IUserSettingsRepository>().LoadByUserContext(userID, context);
		}

		/// <summary>
		/// Saves the specified user settings.
		/// </summary>
		/// <param name="userSettings">The user settings.</param>
		public void SetUserSettings(IList<DataAccess.Core.System.UserSettingItem> userSettings)
		{
			IdentityService.Repository<IUserSettingsRepository>().Save(userSettings);
		}
		#endregion

		#region IUserSettingsService Members

		/// <summary>
		/// Loads the settings for the given parameters
		/// </summary>
		/// <param name="args">The arguments.</param>
		/// <returns>A result with a list of user settings.</returns>
		public Result<List<UserSettingItem>> Load(LoadUserSettingsArgs args)
		{
			// Blocks the calling thread until LoadAsync finishes. Errors come back inside the
			// result, not as exceptions.
			return SynchronousAsyncRunner.Run(() => LoadAsync(args));
		}

		/// <summary>
		/// Loads the settings for the given parameters
		/// </summary>
		/// <param name="args">The arguments.</param>
		/// <returns>A result with a list of user settings.</returns>
		public async Task<Result<List<UserSettingItem>>> LoadAsync(LoadUserSettingsArgs args)
		{
			try
			{
				await using var context = _dbFactory.Create();

				var userSettings = context.UserSettingItem.AsQueryable()
					.AsNoTracking()
					.Where(x => x.UserID == args.UserID);

				if (!string.IsNullOrWhiteSpace(args.Context))
				{
					userSettings = userSettings.Where(x => x.Context == args.Context);
				}

				if (!string.IsNullOrWhiteSpace(args.Parameter))
				{
					userSettings = userSettings.Where(x => x.UserSettingParameter == args.Parameter);
				}

				var userSettingsList = await userSettings
					.ToListAsync();

				// The list and the exception below are turned into a success or failure result
				// implicitly. Unlike the key-value methods, failures here are logged first.
				return userSettingsList;
			}
			catch (Exception e)
			{
				_logger.Error(e);
				return e;
			}
		}

		/// <summary>
		/// Saves the given settings.
		/// </summary>
		/// <param name="settings">The settings.</param>
		/// <returns>A result.</returns>
		public Result Save(List<UserSettingItem> settings)
		{
			return SynchronousAsyncRunner.Run(() => SaveAsync(settings));
		}

		/// <summary>
		/// Saves the given setting.
		/// </summary>
		/// <param name="settings">The settings.</param>
		/// <returns>
		/// A result.
		/// </returns>
		public async Task<Result> SaveAsync(List<UserSettingItem> settings)
		{
			try
			{
				await using var context = _dbFactory.Create();

				// Every item is attached as modified, so all columns of each row are written, not
				// only the changed ones.
				context.UserSettingItem.UpdateRange(settings);

				await context.SaveChangesAsync();

				return new Result();
			}
			catch (Exception e)
			{
				_logger.Error(e);
				// Cast explicitly because the return type is the non-generic Result.
				return (Result)e;
			}
		}
		#endregion
	}
}
