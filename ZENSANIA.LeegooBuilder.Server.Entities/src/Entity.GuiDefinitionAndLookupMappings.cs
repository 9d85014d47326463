namespace ZENSANIA.LeegooBuilder.Server.Entities {
	using Microsoft.EntityFrameworkCore;
	using System.Data.Common;
	using System.Linq.Expressions;
	using System.Runtime.CompilerServices;
	using Microsoft.EntityFrameworkCore.ChangeTracking;
	public partial class Entity : DbContext {
		#region Initialize FO_GUIDEFS Mapping
		private void FO_GUIDEFSMapping(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder) {
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFS>().ToTable("FO_GUIDEFS", "dbo");
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFS>().Property(x => x.FO_GUIDEFS_ID).HasColumnName("FO_GUIDEFS_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFS>().Property(x => x.GUIDEFID).HasColumnName("GUIDEFID").HasColumnType("nvarchar(10)").ValueGeneratedNever().HasMaxLength(10);
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFS>().Property(x => x.FO_CONFIGURATOR_ID).HasColumnName("FO_CONFIGURATOR_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFS>().Property(x => x.OBJ_NAME).HasColumnName("OBJ_NAME").HasColumnType("nvarchar(70)").ValueGeneratedNever().HasMaxLength(70);
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFS>().Property(x => x.OBJ_TYP).HasColumnName("OBJ_TYP").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFS>().Property(x => x.PARENT).HasColumnName("PARENT").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFS>().Property(x => x.POSX).HasColumnName("POSX").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFS>().Property(x => x.POSY).HasColumnName("POSY").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFS>().Property(x => x.SIZEX).HasColumnName("SIZEX").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFS>().Property(x => x.SIZEY).HasColumnName("SIZEY").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFS>().Property(x => x.PROPERTIES).HasColumnName("PROPERTIES").HasColumnType("nvarchar(max)").ValueGeneratedNever();
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFS>().Property(x => x.STAMM_IMAGES_ID).HasColumnName("STAMM_IMAGES_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFS>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFS>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFS>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFS>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFS>().Property(x => x.POSI).HasColumnName("POSI").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFS>().HasKey(@"FO_GUIDEFS_ID");
		}
		#endregion Initialize FO_GUIDEFS Mapping
		#region Initialize FO_GUIDEFSDICTIONARY Mapping
		private void FO_GUIDEFSDICTIONARYMapping(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder) {
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFSDICTIONARY>().ToTable("FO_GUIDEFSDICTIONARY", "dbo");
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFSDICTIONARY>().Property(x => x.FO_GUIDEFSDICTIONARY_ID).HasColumnName("FO_GUIDEFSDICTIONARY_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFSDICTIONARY>().Property(x => x.FO_GUIDEFS_ID).HasColumnName("FO_GUIDEFS_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFSDICTIONARY>().Property(x => x.SPRACHE).HasColumnName("SPRACHE").HasColumnType("nvarchar(15)").ValueGeneratedNever().HasMaxLength(15);
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFSDICTIONARY>().Property(x => x.OBJTEXT).HasColumnName("OBJTEXT").HasColumnType("nvarchar(255)").ValueGeneratedNever().HasMaxLength(255);
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFSDICTIONARY>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFSDICTIONARY>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFSDICTIONARY>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFSDICTIONARY>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFSDICTIONARY>().HasKey(@"FO_GUIDEFSDICTIONARY_ID");
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_GUIDEFSDICTIONARY>().HasIndex(new[] { @"FO_GUIDEFS_ID", @"SPRACHE" }).IsUnique(true).HasDatabaseName(@"IX_FO_GUIDEFSDICTIONARY_FO_GUIDEFS_ID_SPRACHE");
		}
		#endregion Initialize FO_GUIDEFSDICTIONARY Mapping
		#region Initialize FO_LOOKUP Mapping
		private void FO_LOOKUPMapping(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder) {
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_LOOKUP>().ToTable("FO_LOOKUP", "dbo");
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_LOOKUP>().Property(x => x.FO_LOOKUP_ID).HasColumnName("FO_LOOKUP_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_LOOKUP>().Property(x => x.LFDNR).HasColumnName("LFDNR").HasColumnType("nvarchar(10)").ValueGeneratedNever().HasMaxLength(10);
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_LOOKUP>().Property(x => x.FO_CONFIGURATORKP_ID).HasColumnName("FO_CONFIGURATORKP_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_LOOKUP>().Property(x => x.NAME).HasColumnName("NAME").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_LOOKUP>().Property(x => x.STATEMENT).HasColumnName("STATEMENT").HasColumnType("nvarchar(max)").ValueGeneratedNever();
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_LOOKUP>().Property(x => x.COMMENT).HasColumnName("COMMENT").HasColumnType("nvarchar(500)").ValueGeneratedNever().HasMaxLength(500);
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_LOOKUP>().Property(x => x.ELSEVAL).HasColumnName("ELSEVAL").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_LOOKUP>().Property(x => x.SINGLEVALUE).HasColumnName("SINGLEVALUE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_LOOKUP>().Property(x => x.NOCACHE).HasColumnName("NOCACHE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_LOOKUP>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_LOOKUP>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_LOOKUP>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_LOOKUP>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<Common.DataTransferObjects.Entity.FO_LOOKUP>().HasKey(@"FO_LOOKUP_ID");
		}
		#endregion Initialize FO_LOOKUP Mapping
	}
}
