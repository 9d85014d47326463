/*
 * Loads all versions of one script group, ordered by version number, as CustomScriptInfo objects.
 * One query reads the group's version rows together with the login names of the users who created
 * and last changed each row. Each row is mapped to a CustomScriptDto, given the names and both
 * ids, and passed through ToCustomScriptInfo.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Xml.Xsl;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using MessagePack;
// using DocumentState = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.DocumentState;
// using ScriptRunMode = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts.ScriptRunMode;
// using ScriptsLodaingException = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts.ScriptsLodaingException;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
	public partial class ScriptingService : ServiceBase, IScriptingService
	{
		public List<CustomScriptInfo> LoadScriptVersions(Guid scriptGroupId)
		{
			var scriptVersions = new List<CustomScriptInfo>();

			// The context is disposed when the method returns, so the query must be run by ToList
			// before then.
			using var ctx = _dbFactory.Create();
			// The two joins are left joins through DefaultIfEmpty, so a version whose REC_USER or
			// CHG_USER matches no user is still returned, with a null name.
			var query = from sysScripts in ctx.SYS_SCRIPTSVERSIONS.Include(x => x.SYS_SCRIPTSKP)
				where sysScripts.SYS_SCRIPTSKP_ID == scriptGroupId
				join recUser in ctx.LBUser on sysScripts.REC_USER equals recUser.UserID into recUserTemp
				from recUser in recUserTemp.DefaultIfEmpty()
				join chgUser in ctx.LBUser on sysScripts.CHG_USER equals chgUser.UserID into chgUserTemp
				from chgUser in chgUserTemp.DefaultIfEmpty()
				select new
				{
					sysScripts,
					recUserName = recUser.LoginName,
					chgUserName = chgUser.LoginName
				};
			// Ascending order by VERSION means the oldest version comes first in the result.
			query.OrderBy(item => item.sysScripts.VERSION).ToList().ForEach(item =>
				{
					var resultItem = Map.LbMapper.Map<CustomScriptDto>(item.sysScripts);
					resultItem.CreatorName = item.recUserName;
					resultItem.ModifierName = item.chgUserName;
					resultItem.ScriptVersionId = item.sysScripts.SYS_SCRIPTSVERSIONS_ID;
					resultItem.ScriptsKpId = item.sysScripts.SYS_SCRIPTSKP_ID;
					scriptVersions.Add(ToCustomScriptInfo(resultItem));
				});

			// An unknown or empty group yields an empty list, not null.
			return scriptVersions;
		}
	}
}
