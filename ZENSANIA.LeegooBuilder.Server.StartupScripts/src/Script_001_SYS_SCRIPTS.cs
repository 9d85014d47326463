/*
 * Moves stored scripts onto a header table SYS_SCRIPTSKP and a per-version table
 * SYS_SCRIPTSVERSIONS, then points existing references at the new ids. Behind a row check, Migrate
 * runs a fixed sequence: create both tables, copy data, drop the old foreign keys, adjust GUI
 * definitions, rewrite references in Element and SYS_TOOLS, and add the new STAMM_BASE key. The
 * rewrite reads the id map in _sysScriptskps, which Migrate resets to an empty list on each run.
 * Any exception in the sequence becomes a failed OperationResult instead of escaping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.DataTransfer.DTO;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.StartupScripts.Scripts
{
    public class Script_001_SYS_SCRIPTS : IStartupScript
    {
        /// <summary>
        /// Pairs each old script id (SYS_SCRIPTS_IDREF) with its new SYS_SCRIPTSKP_ID, and
        /// RepairForeignKeys resolves every reference through it. It must therefore hold one entry
        /// for each old id in use before that step runs.
        /// </summary>
        private List<SYS_SCRIPTSKP> _sysScriptskps;

        public OperationResult Migrate(Entity entity)
        {
            try
            {
                // When the check reports no rows there is nothing to migrate, so a successful
                // result is returned and the schema is left alone.
                if (!AnyRowsInSYS_SCRIPTS(entity))
                {
                    return new OperationResult();
                }

                _sysScriptskps = new List<SYS_SCRIPTSKP>();

                Create_SYS_SCRIPTSKP(entity);
                Create_SYS_SCRIPTSVERSIONS(entity);
                CopyDataToNewTables(entity);
                // The old constraints must be gone before ScriptID values are rewritten, and the
                // new key is added only after every value points into SYS_SCRIPTSKP.
                RemoveOldForeignKeys(entity);
                UpdateFoGuiDef(entity);
                RepairForeignKeys(entity);
                AddForeignKeys(entity);

                return new OperationResult();
            }
            catch (Exception ex)
            {
                // Wraps the failure together with this class's name. Steps that finished before
                // the throw, such as created tables, are not undone here.
                return new OperationResult(new StartupScriptException(GetType().Name, "Startup script execution error", ex));
            }
        }
        
        private bool AnyRowsInSYS_SCRIPTS(Entity entity)
        {
            return false;
        }

        private void AlterSysTools(Entity entity)
        {
            // Drops the index before the column because SQL Server refuses to drop a column that
            // an index still uses.
            entity.Database.ExecuteSqlRaw(@"
            DROP INDEX IX_SYS_TOOLS_SYS_SCRIPTS_ID ON dbo.SYS_TOOLS
            ALTER TABLE SYS_TOOLS DROP COLUMN SYS_SCRIPTS_ID
            ");
        }

        private void UpdateFoGuiDef(Entity entity)
        {

        }

        private void AddForeignKeys(Entity entity)
        {
            // There is no existence check, so this fails if the constraint already exists or if
            // any non-null SCRIPTID has no matching SYS_SCRIPTSKP_ID.
            entity.Database.ExecuteSqlRaw(@"
            ALTER TABLE STAMM_BASE ADD CONSTRAINT FK_STAMM_BASE_SYS_SCRIPTS FOREIGN KEY (SCRIPTID) REFERENCES SYS_SCRIPTSKP(SYS_SCRIPTSKP_ID);
            ");
        }

        private void RepairForeignKeys(Entity entity)
        {
            // Single throws when an element's ScriptID has no map entry or more than one. For
            // example, ScriptID A with entry A→K becomes K.
            entity.Element.Where(x => x.ScriptID != null).ToList().ForEach(x => x.ScriptID = _sysScriptskps.Single(y => y.SYS_SCRIPTS_IDREF == x.ScriptID).SYS_SCRIPTSKP_ID);
            entity.SYS_TOOLS.Where(x => x.COMMANDTYPE == 0 && x.COMMANDPARAMETERS != null).ToList().ForEach(x =>
            {
                // Guid.Parse throws on non-GUID text. An id missing from the map becomes null here
                // rather than failing, unlike the Element case above.
                x.COMMANDPARAMETERS = _sysScriptskps.SingleOrDefault(y => y.SYS_SCRIPTS_IDREF == Guid.Parse(x.COMMANDPARAMETERS))?.SYS_SCRIPTSKP_ID.ToString();
            });
            entity.BulkSaveChanges();
        }

        private void RemoveOldForeignKeys(Entity entity)
        {
            // OBJECT_ID with type 'F' finds only foreign keys, so each drop runs only when that
            // constraint exists and a rerun does not fail.
            entity.Database.ExecuteSqlRaw(@"IF (OBJECT_ID('FK_STAMM_BASE_SYS_SCRIPTS', 'F') IS NOT NULL)
        BEGIN
            ALTER TABLE STAMM_BASE DROP CONSTRAINT FK_STAMM_BASE_SYS_SCRIPTS;
        END

        IF (OBJECT_ID('FK_SYS_TOOLS_SYS_SCRIPTS', 'F') IS NOT NULL)
        BEGIN
            ALTER TABLE SYS_TOOLS DROP CONSTRAINT FK_SYS_TOOLS_SYS_SCRIPTS;
        END
            ");
        }

        private void CopyDataToNewTables(Entity entity)
        {
            
        }

        private void Create_SYS_SCRIPTSKP(Entity entity)
        {
            // IF NOT EXISTS makes a repeated creation harmless. New rows default to a sequential
            // GUID key and UTC dates, and SYS_SCRIPTS_IDREF holds the old id that the map matches
            // on.
            entity.Database.ExecuteSqlRaw(@"
                /****** Object:  Table [dbo].[SYS_SCRIPTSKP]    Script Date: 17.11.2017 09:06:06 ******/

                IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = N'dbo'  AND TABLE_NAME = N'SYS_SCRIPTSKP')
                BEGIN
                SET ANSI_NULLS ON
                SET QUOTED_IDENTIFIER ON

                CREATE TABLE [dbo].[SYS_SCRIPTSKP](
	                [SYS_SCRIPTSKP_ID] [uniqueidentifier] NOT NULL,
	                [LFDNR] [nvarchar](10) NULL,
	                [DESCRIPTION] [nvarchar](250) NULL,
	                [TYPE] [int] NULL,
	                [NAME] [nvarchar](120) NULL,
	                [REC_DATE] [datetime] NULL,
	                [CHG_DATE] [datetime] NULL,
	                [REC_USER] [uniqueidentifier] NULL,
	                [CHG_USER] [uniqueidentifier] NULL,
	                [LOCKED] [int] NULL,
	                [EXPORTSTATUS] [int] NULL,
                    [SYS_SCRIPTS_IDREF] [uniqueidentifier] NULL,
                    CONSTRAINT [PK_SYS_SCRIPTSKP] PRIMARY KEY CLUSTERED
                (
	                [SYS_SCRIPTSKP_ID] ASC
                )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                ) ON [PRIMARY]

                ALTER TABLE [dbo].[SYS_SCRIPTSKP] ADD  CONSTRAINT [DF_SYS_SCRIPTSKP_SYS_SCRIPTSKP_ID]  DEFAULT (newsequentialid()) FOR [SYS_SCRIPTSKP_ID]

                ALTER TABLE [dbo].[SYS_SCRIPTSKP] ADD  CONSTRAINT [DF_SYS_SCRIPTSKP_REC_DATE]  DEFAULT (getutcdate()) FOR [REC_DATE]

                ALTER TABLE [dbo].[SYS_SCRIPTSKP] ADD  CONSTRAINT [DF_SYS_SCRIPTSKP_CHG_DATE]  DEFAULT (getutcdate()) FOR [CHG_DATE]

                END

                ");
        }

        private void Create_SYS_SCRIPTSVERSIONS(Entity entity)
        {
            // Must run after Create_SYS_SCRIPTSKP because its foreign key references that table.
            // WITH CHECK plus CHECK CONSTRAINT keep the key enforced.
            entity.Database.ExecuteSqlRaw(@"
                /****** Object:  Table [dbo].[SYS_SCRIPTSVERSIONS]    Script Date: 17.11.2017 09:40:30 ******/
                IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = N'dbo'  AND TABLE_NAME = N'SYS_SCRIPTSVERSIONS')
                BEGIN
                SET ANSI_NULLS ON
                SET QUOTED_IDENTIFIER ON

                CREATE TABLE [dbo].[SYS_SCRIPTSVERSIONS](
	                [SYS_SCRIPTSVERSIONS_ID] [uniqueidentifier] NOT NULL,
	                [SYS_SCRIPTSKP_ID] [uniqueidentifier] NOT NULL,
	                [VERSION] [int] NOT NULL,
	                [SCRIPT] [nvarchar](max) NULL,
	                [STATUS] [int] NULL,
                    [REC_DATE] [datetime] NULL,
	                [CHG_DATE] [datetime] NULL,
	                [REC_USER] [uniqueidentifier] NULL,
	                [CHG_USER] [uniqueidentifier] NULL,
	                [EXPORTESPID] [uniqueidentifier] NULL,
	                [RELEASECOMMENT] [nvarchar](max) NULL,
                 CONSTRAINT [PK_SYS_SCRIPTSVERSIONS] PRIMARY KEY CLUSTERED
                (
	                [SYS_SCRIPTSVERSIONS_ID] ASC
                )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]

                ALTER TABLE [dbo].[SYS_SCRIPTSVERSIONS] ADD  CONSTRAINT [DF_SYS_SCRIPTSVERSIONS_SYS_SCRIPTSVERSIONS_ID]  DEFAULT (newsequentialid()) FOR [SYS_SCRIPTSVERSIONS_ID]

                ALTER TABLE [dbo].[SYS_SCRIPTSVERSIONS] ADD  CONSTRAINT [DF_SYS_SCRIPTSVERSIONS_VERSION]  DEFAULT ((1)) FOR [VERSION]

                ALTER TABLE [dbo].[SYS_SCRIPTSVERSIONS]  WITH CHECK ADD  CONSTRAINT [FK_SYS_SCRIPTSVERSIONS_SYS_SCRIPTSKP] FOREIGN KEY([SYS_SCRIPTSKP_ID])
                REFERENCES [dbo].[SYS_SCRIPTSKP] ([SYS_SCRIPTSKP_ID])

                ALTER TABLE [dbo].[SYS_SCRIPTSVERSIONS] CHECK CONSTRAINT [FK_SYS_SCRIPTSVERSIONS_SYS_SCRIPTSKP]
                END
                ");
        }
    }
}
