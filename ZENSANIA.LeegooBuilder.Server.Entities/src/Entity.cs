using System;
using System.CodeDom.Compiler;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using Microsoft.Data.SqlClient;
using System.Linq.Expressions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using System.Collections.Concurrent;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>
    /// Database Context.
    /// </summary>
    [GeneratedCode("Devart Entity Developer", "")]
    public partial class Entity : DbContext
    {
        private readonly bool _disableProxies;

        private readonly IIdentityService _identityService;

        private const string RecDateName = "REC_DATE";
        private const string RecDateNameProp = "CreateDate";
        private const string RecUserName = "REC_USER";
        private const string RecUserNameProp = "CreatorID";
        private const string ChgDateName = "CHG_DATE";
        private const string ChgDateNameProp = "ModifyDate";
        private const string ChgUserName = "CHG_USER";
        private const string ChgUserNameProp = "ModifierID";

        /// <summary>
        /// Use <see cref="DbContextFactory"/> to create new instances of <see cref="Entity"/>
        /// </summary>
        /// <param name="identityService"></param>
        public Entity(IIdentityService identityService)
            : this()
        {
            _identityService = identityService;
            _disableProxies = true;
        }



        /// <summary>
        /// Use <see cref="DbContextFactory"/> to create new instances of <see cref="Entity"/>
        /// </summary>
        /// <param name="identityService"></param>
        /// <param name="disableProxies"></param>
        public Entity(IIdentityService identityService, bool disableProxies)
            : this()
        {
            _identityService = identityService;
            _disableProxies = disableProxies;
        }

        readonly bool _setDatabase = true;

        [Obsolete("Use DbContextFactory.Create() instead")]
        public Entity(bool setDatabase)
        {
            this._setDatabase = setDatabase;
        }

        /// <summary>
        /// Use <see cref="DbContextFactory"/> to create new instances of <see cref="Entity"/>
        /// </summary>
        /// <param name="disableProxiesAndChangetracking"></param>
        [Obsolete("Use DbContextFactory.Create(bool) instead")]
        public Entity(bool setDatabase, bool disableProxiesAndChangetracking)
        {
            _disableProxies = disableProxiesAndChangetracking;
            _setDatabase = setDatabase;
        }


        /// <summary>
        /// Executes a raw SQL query.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="query">SQL query text</param>
        /// <param name="map">Mapping function</param>
        /// <returns>Query results</returns>
        public List<T> RawSqlQuery<T>(string query, Func<System.Data.Common.DbDataReader, T> map)
        {
            using (var command = Database.GetDbConnection().CreateCommand())
            {
                command.CommandText = query;
                command.CommandType = System.Data.CommandType.Text;

                Database.OpenConnection();

                using (var result = command.ExecuteReader())
                {
                    var entities = new List<T>();

                    while (result.Read())
                        entities.Add(map(result));

                    return entities;
                }
            }

        }

        /// <summary>
        /// Saves changes to Database
        /// </summary>
        /// <returns>Save changes result</returns>
        public override int SaveChanges()
        {
            SetBaseValues();
            return base.SaveChanges();
        }

        /// <summary>
        /// Saves changes to Database
        /// </summary>
        /// <param name="acceptAllChangesOnSuccess"></param>
        /// <returns>Save changes result</returns>
        public override int SaveChanges(bool acceptAllChangesOnSuccess)
        {
            SetBaseValues();
            return base.SaveChanges(acceptAllChangesOnSuccess);
        }

        /// <summary>
        /// Saves changes to Database using async/await
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns>Save changes result</returns>
        public override System.Threading.Tasks.Task<int> SaveChangesAsync(System.Threading.CancellationToken cancellationToken = default)
        {
            SetBaseValues();
            return base.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Saves changes to Database using async/await
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns>Save changes result</returns>
        public override System.Threading.Tasks.Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess,
            System.Threading.CancellationToken cancellationToken = default)
        {
            SetBaseValues();
            return base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
        }

        private void SetBaseValues()
        {
            DateTime now = DateTime.UtcNow;

            var currentUserId = _identityService?.LoginUserID;
            if (!currentUserId.HasValue) return;

            ChangeTracker.Entries().Where(e => e.State == EntityState.Added)
                .ForEach((EntityEntry entry) =>
                {
                    if (entry.Properties.Any(item => item.Metadata.Name.Equals(RecDateName, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        entry.Property(RecDateName).CurrentValue = now;
                    }

                    if (entry.Properties.Any(item => item.Metadata.Name.Equals(RecUserName, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        entry.Property(RecUserName).CurrentValue = currentUserId;
                    }

                    if (entry.Properties.Any(item => item.Metadata.Name.Equals(RecDateNameProp, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        entry.Property(RecDateNameProp).CurrentValue = now;
                    }

                    if (entry.Properties.Any(item => item.Metadata.Name.Equals(RecUserNameProp, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        entry.Property(RecUserNameProp).CurrentValue = currentUserId;
                    }
                });

            ChangeTracker.Entries().Where(e => e.State == EntityState.Modified)
                .ForEach((EntityEntry entry) =>
                {
                    if (entry.Properties.Any(item => item.Metadata.Name.Equals(ChgDateName, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        entry.Property(ChgDateName).CurrentValue = now;
                    }

                    if (entry.Properties.Any(item => item.Metadata.Name.Equals(ChgUserName, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        entry.Property(ChgUserName).CurrentValue = currentUserId;
                    }

                    if (entry.Properties.Any(item => item.Metadata.Name.Equals(ChgDateNameProp, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        entry.Property(ChgDateNameProp).CurrentValue = now;
                    }

                    if (entry.Properties.Any(item => item.Metadata.Name.Equals(ChgUserNameProp, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        entry.Property(ChgUserNameProp).CurrentValue = currentUserId;
                    }
                });
        }

        /// <summary>
        /// Constructs a new instance of <see cref="Entity"/>.
        /// </summary>
        public Entity()
        {
        }

        public Entity(DbContextOptions<Entity> options) : base(options)
        {

        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {

            if (!optionsBuilder.IsConfigured || !optionsBuilder.Options.Extensions.OfType<Microsoft.EntityFrameworkCore.Infrastructure.RelationalOptionsExtension>()
                .Any(ext => !string.IsNullOrEmpty(ext.ConnectionString) || ext.Connection != null)
            && !optionsBuilder.Options.Extensions.Any(ext => ext is not Microsoft.EntityFrameworkCore.Infrastructure.RelationalOptionsExtension && ext is not Microsoft.EntityFrameworkCore.Infrastructure.CoreOptionsExtension))
            {
                optionsBuilder.UseSqlServer("Data Source=dbserver.example\\SQL2019;Initial Catalog=MasterDB;Integrated Security=True;Persist Security Info=True");
            }


            CustomizeConfiguration(ref optionsBuilder);
            base.OnConfiguring(optionsBuilder);
        }

        private void CustomizeConfiguration(ref DbContextOptionsBuilder optionsBuilder)
        {
            if (!string.IsNullOrEmpty(StaticData.ConnectionString))
            {
                optionsBuilder.UseSqlServer(StaticData.ConnectionString, builder =>
                    {
                        builder.UseCompatibilityLevel(StaticData.AppSettings.SqlCompatibilityLevel.Value);
                        var connection = new SqlConnection(StaticData.ConnectionString);
                        builder.CommandTimeout(connection.ConnectionTimeout);
                    }
                );
            }

            if (_disableProxies)
            {
                optionsBuilder.UseLazyLoadingProxies(false);
            }
        }

        /// <summary>
        /// Gets or sets table <c>FO_AUSWAHLLOGAT</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.FO_AUSWAHLLOGAT> FO_AUSWAHLLOGAT { get; set; }
        /// <summary>
        /// Gets or sets table <c>FO_CONFIGURATOR</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.FO_CONFIGURATOR> FO_CONFIGURATOR { get; set; }
        /// <summary>
        /// Gets or sets table <c>FO_CONFIGURATOR_DATACARD</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.FO_CONFIGURATOR_DATACARD> FO_CONFIGURATOR_DATACARD { get; set; }
        /// <summary>
        /// Gets or sets table <c>FO_CONFIGURATOR_DATACARDDICTIONARY</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.FO_CONFIGURATOR_DATACARDDICTIONARY> FO_CONFIGURATOR_DATACARDDICTIONARY { get; set; }
        /// <summary>
        /// Gets or sets table <c>FO_CONFIGURATORKP</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.FO_CONFIGURATORKP> FO_CONFIGURATORKP { get; set; }
        /// <summary>
        /// Gets or sets table <c>FO_FORMEL</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.FO_FORMEL> FO_FORMEL { get; set; }
        /// <summary>
        /// Gets or sets table <c>FO_GUIDEFS</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.FO_GUIDEFS> FO_GUIDEFS { get; set; }
        /// <summary>
        /// Gets or sets table <c>FO_GUIDEFSDICTIONARY</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.FO_GUIDEFSDICTIONARY> FO_GUIDEFSDICTIONARY { get; set; }
        /// <summary>
        /// Gets or sets table <c>FO_LOOKUP</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.FO_LOOKUP> FO_LOOKUP { get; set; }
        /// <summary>
        /// Gets or sets table <c>FO_MERKMALDEF</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.FO_MERKMALDEF> FO_MERKMALDEF { get; set; }
        /// <summary>
        /// Gets or sets table <c>FO_MERKMALDEFDICTIONARY</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.FO_MERKMALDEFDICTIONARY> FO_MERKMALDEFDICTIONARY { get; set; }
        /// <summary>
        /// Gets or sets table <c>FO_MERKMALGRP</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.FO_MERKMALGRP> FO_MERKMALGRP { get; set; }
        /// <summary>
        /// Gets or sets table <c>FO_MERKMALGRPDICTIONARY</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.FO_MERKMALGRPDICTIONARY> FO_MERKMALGRPDICTIONARY { get; set; }
        /// <summary>
        /// Gets or sets table <c>FO_MERKMALLOGAT</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.FO_MERKMALLOGAT> FO_MERKMALLOGAT { get; set; }
        /// <summary>
        /// Gets or sets table <c>FO_MERKMALLOGBM</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.FO_MERKMALLOGBM> FO_MERKMALLOGBM { get; set; }
        /// <summary>
        /// Gets or sets table <c>FO_MERKMALLOGBT</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.FO_MERKMALLOGBT> FO_MERKMALLOGBT { get; set; }
        /// <summary>
        /// Gets or sets table <c>FO_MERKMALLOGKP</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.FO_MERKMALLOGKP> FO_MERKMALLOGKP { get; set; }
        /// <summary>
        /// Gets or sets table <c>FO_MERKMALVAL</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.FO_MERKMALVAL> FO_MERKMALVAL { get; set; }
        /// <summary>
        /// Gets or sets table <c>FO_MERKMALVALDICTIONARY</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.FO_MERKMALVALDICTIONARY> FO_MERKMALVALDICTIONARY { get; set; }
        /// <summary>
        /// Gets or sets table <c>ConfigurationItem</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ConfigurationItem> ConfigurationItem { get; set; }
        /// <summary>
        /// Gets or sets table <c>ComponentCustomDefinitionItem</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ComponentCustomDefinitionItem> ComponentCustomDefinitionItem { get; set; }
        /// <summary>
        /// Gets or sets table <c>ComponentCustomDefinitionValueItem</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ComponentCustomDefinitionValueItem> ComponentCustomDefinitionValueItem { get; set; }
        /// <summary>
        /// Gets or sets table <c>ComponentVarField</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ComponentVarField> ComponentVarField { get; set; }
        /// <summary>
        /// Gets or sets table <c>Proposal</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.Proposal> Proposal { get; set; }
        /// <summary>
        /// Gets or sets table <c>ProposalCustomDefinitions</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ProposalCustomDefinitions> ProposalCustomDefinitions { get; set; }
        /// <summary>
        /// Gets or sets table <c>ProposalCustomValues</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ProposalCustomValues> ProposalCustomValues { get; set; }
        /// <summary>
        /// Gets or sets table <c>GlobalAttribute</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.GlobalAttribute> GlobalAttribute { get; set; }
        /// <summary>
        /// Gets or sets table <c>LocalAttribute</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.LocalAttribute> LocalAttribute { get; set; }
        /// <summary>
        /// Gets or sets table <c>ComponentDictionaryEntry</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ComponentDictionaryEntry> ComponentDictionaryEntry { get; set; }
        /// <summary>
        /// Gets or sets table <c>ConfigEntry</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ConfigEntry> ConfigEntry { get; set; }
        /// <summary>
        /// Gets or sets table <c>FavoriteProposal</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.FavoriteProposal> FavoriteProposal { get; set; }
        /// <summary>
        /// Gets or sets table <c>FavoriteProject</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.FavoriteProject> FavoriteProject { get; set; }
        /// <summary>
        /// Gets or sets table <c>ConfigMaterialDataItem</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ConfigMaterialDataItem> ConfigMaterialDataItem { get; set; }
        /// <summary>
        /// Gets or sets table <c>Project</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.Project> Project { get; set; }
        /// <summary>
        /// Gets or sets table <c>ProjectCustomDefinitions</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ProjectCustomDefinitions> ProjectCustomDefinitions { get; set; }
        /// <summary>
        /// Gets or sets table <c>ProjectCustomValues</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ProjectCustomValues> ProjectCustomValues { get; set; }
        /// <summary>
        /// Gets or sets table <c>ConfigurationProtocol</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ConfigurationProtocol> ConfigurationProtocol { get; set; }
        /// <summary>
        /// Gets or sets table <c>ComponentDocument</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ComponentDocument> ComponentDocument { get; set; }
        /// <summary>
        /// Gets or sets table <c>ProposalText</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ProposalText> ProposalText { get; set; }
        /// <summary>
        /// Gets or sets table <c>ProjectText</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ProjectText> ProjectText { get; set; }
        /// <summary>
        /// Gets or sets table <c>STAMM_ATTRDEF</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.STAMM_ATTRDEF> STAMM_ATTRDEF { get; set; }
        /// <summary>
        /// Gets or sets table <c>STAMM_ATTRDEFDICTIONARY</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.STAMM_ATTRDEFDICTIONARY> STAMM_ATTRDEFDICTIONARY { get; set; }
        /// <summary>
        /// Gets or sets table <c>STAMM_ATTRRANGEVAL</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.STAMM_ATTRRANGEVAL> STAMM_ATTRRANGEVAL { get; set; }
        /// <summary>
        /// Gets or sets table <c>STAMM_ATTRRANGEVALDICTIONARY</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.STAMM_ATTRRANGEVALDICTIONARY> STAMM_ATTRRANGEVALDICTIONARY { get; set; }
        /// <summary>
        /// Gets or sets table <c>STAMM_ATTRVAL</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.STAMM_ATTRVAL> STAMM_ATTRVAL { get; set; }
        /// <summary>
        /// Gets or sets table <c>STAMM_ATTRVALDICTIONARY</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.STAMM_ATTRVALDICTIONARY> STAMM_ATTRVALDICTIONARY { get; set; }
        /// <summary>
        /// Gets or sets table <c>Element</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.Element> Element { get; set; }
        /// <summary>
        /// Gets or sets table <c>ElementCustomDefinitionItem</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ElementCustomDefinitionItem> ElementCustomDefinitionItem { get; set; }
        /// <summary>
        /// Gets or sets table <c>ElementCustomDefinitionValueItem</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ElementCustomDefinitionValueItem> ElementCustomDefinitionValueItem { get; set; }
        /// <summary>
        /// Gets or sets table <c>ElementExternalDocument</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ElementExternalDocument> ElementExternalDocument { get; set; }
        /// <summary>
        /// Gets or sets table <c>STAMM_BASEVARFIELD</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.STAMM_BASEVARFIELD> STAMM_BASEVARFIELD { get; set; }
        /// <summary>
        /// Gets or sets table <c>ConstructionKitItem</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ConstructionKitItem> ConstructionKitItem { get; set; }
        /// <summary>
        /// Gets or sets table <c>ConstructionKitCustomDefinitionItem</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ConstructionKitCustomDefinitionItem> ConstructionKitCustomDefinitionItem { get; set; }
        /// <summary>
        /// Gets or sets table <c>ConstructionKitCustomDefinitionValueItem</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ConstructionKitCustomDefinitionValueItem> ConstructionKitCustomDefinitionValueItem { get; set; }
        /// <summary>
        /// Gets or sets table <c>ConstructionKitHeader</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ConstructionKitHeader> ConstructionKitHeader { get; set; }
        /// <summary>
        /// Gets or sets table <c>Category</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.Category> Category { get; set; }
        /// <summary>
        /// Gets or sets table <c>CategoryTranslation</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.CategoryTranslation> CategoryTranslation { get; set; }
        /// <summary>
        /// Gets or sets table <c>STAMM_CLASSDICTIONARY</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.STAMM_CLASSDICTIONARY> STAMM_CLASSDICTIONARY { get; set; }
        /// <summary>
        /// Gets or sets table <c>STAMM_CLASSIFICATION</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.STAMM_CLASSIFICATION> STAMM_CLASSIFICATION { get; set; }
        /// <summary>
        /// Gets or sets table <c>STAMM_DGCOMMENT</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.STAMM_DGCOMMENT> STAMM_DGCOMMENT { get; set; }
        /// <summary>
        /// Gets or sets table <c>STAMM_DGTEMPLATE</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.STAMM_DGTEMPLATE> STAMM_DGTEMPLATE { get; set; }
        /// <summary>
        /// Gets or sets table <c>STAMM_DGTEMPLATEKP</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.STAMM_DGTEMPLATEKP> STAMM_DGTEMPLATEKP { get; set; }
        /// <summary>
        /// Gets or sets table <c>STAMM_DGTEMPLATEKPMATRIX</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.STAMM_DGTEMPLATEKPMATRIX> STAMM_DGTEMPLATEKPMATRIX { get; set; }
        /// <summary>
        /// Gets or sets table <c>STAMM_DGTEXTMODULE</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.STAMM_DGTEXTMODULE> STAMM_DGTEXTMODULE { get; set; }
        /// <summary>
        /// Gets or sets table <c>STAMM_DGTEXTWDH</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.STAMM_DGTEXTWDH> STAMM_DGTEXTWDH { get; set; }
        /// <summary>
        /// Gets or sets table <c>STAMM_DICTIONARY</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.STAMM_DICTIONARY> STAMM_DICTIONARY { get; set; }
        /// <summary>
        /// Gets or sets table <c>CompanyItem</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.CompanyItem> CompanyItem { get; set; }
        /// <summary>
        /// Gets or sets table <c>CompanyCustomDefinitions</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.CompanyCustomDefinitions> CompanyCustomDefinitions { get; set; }
        /// <summary>
        /// Gets or sets table <c>CompanyCustomValues</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.CompanyCustomValues> CompanyCustomValues { get; set; }
        /// <summary>
        /// Gets or sets table <c>Image</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.Image> Image { get; set; }
        /// <summary>
        /// Gets or sets table <c>PersonItem</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.PersonItem> PersonItem { get; set; }
        /// <summary>
        /// Gets or sets table <c>ElementCalculationData</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.ElementCalculationData> ElementCalculationData { get; set; }
        /// <summary>
        /// Gets or sets table <c>STAMM_PRODGRP</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.STAMM_PRODGRP> STAMM_PRODGRP { get; set; }
        /// <summary>
        /// Gets or sets table <c>STAMM_TEMPLATES</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.STAMM_TEMPLATES> STAMM_TEMPLATES { get; set; }
        /// <summary>
        /// Gets or sets table <c>STAMM_TEXT</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.STAMM_TEXT> STAMM_TEXT { get; set; }
        /// <summary>
        /// Gets or sets table <c>SYS_APPLICATIONS</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.SYS_APPLICATIONS> SYS_APPLICATIONS { get; set; }
        /// <summary>
        /// Gets or sets table <c>LBUser</c>.
        /// </summary>
        public virtual DbSet<Common.DataTransferObjects.Entity.LBUser> LBUser { get; set; }
    }
}
