namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.CodeDom.Compiler;

    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata;
    using Microsoft.EntityFrameworkCore.ChangeTracking;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

    using ZENSANIA.BasicHelpers;
    using ZENSANIA.DataTransfer;


    //[GeneratedCode("Devart Entity Developer", "")]
    public partial class Entity : DbContext
    {
        private void STAMM_DGTEXTWDHMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<STAMM_DGTEXTWDH>().ToTable("STAMM_DGTEXTWDH", "dbo");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.STAMM_DGTEXTWDH_ID).IsRequired().HasColumnName("STAMM_DGTEXTWDH_ID").HasDefaultValueSql("newsequentialid()").ValueGeneratedOnAdd().HasColumnType("uniqueidentifier");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.WDHART).HasPrecision(10, 0).HasColumnName("WDHART").ValueGeneratedNever().HasColumnType("int");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.BENENNUNG).HasMaxLength(60).HasColumnName("BENENNUNG").ValueGeneratedNever().HasColumnType("nvarchar(60)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.OPTION1).HasMaxLength(50).HasColumnName("OPTION1").ValueGeneratedNever().HasColumnType("nvarchar(50)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.OPTION2).HasMaxLength(50).HasColumnName("OPTION2").ValueGeneratedNever().HasColumnType("nvarchar(50)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.OPTION3).HasMaxLength(50).HasColumnName("OPTION3").ValueGeneratedNever().HasColumnType("nvarchar(50)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.OPTION4).HasMaxLength(50).HasColumnName("OPTION4").ValueGeneratedNever().HasColumnType("nvarchar(50)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.OPTION5).HasMaxLength(50).HasColumnName("OPTION5").ValueGeneratedNever().HasColumnType("nvarchar(50)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.OPTION6).HasMaxLength(50).HasColumnName("OPTION6").ValueGeneratedNever().HasColumnType("nvarchar(50)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.OPTION7).HasMaxLength(50).HasColumnName("OPTION7").ValueGeneratedNever().HasColumnType("nvarchar(50)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.OPTION8).HasMaxLength(50).HasColumnName("OPTION8").ValueGeneratedNever().HasColumnType("nvarchar(50)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.OPTION9).HasMaxLength(50).HasColumnName("OPTION9").ValueGeneratedNever().HasColumnType("nvarchar(50)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.OPTION10).HasMaxLength(50).HasColumnName("OPTION10").ValueGeneratedNever().HasColumnType("nvarchar(50)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.OPTION11).HasMaxLength(50).HasColumnName("OPTION11").ValueGeneratedNever().HasColumnType("nvarchar(50)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.LEVEL).HasMaxLength(2).HasColumnName("LEVEL").ValueGeneratedNever().HasColumnType("nvarchar(2)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.OLEVEL).HasMaxLength(2).HasColumnName("OLEVEL").ValueGeneratedNever().HasColumnType("nvarchar(2)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.AOSELECT).HasMaxLength(1).HasColumnName("AOSELECT").ValueGeneratedNever().HasColumnType("nvarchar(1)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.DEL_ATTRIB).HasMaxLength(3).HasColumnName("DEL_ATTRIB").ValueGeneratedNever().HasColumnType("nvarchar(3)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.BELEGART).HasPrecision(10, 0).HasColumnName("BELEGART").ValueGeneratedNever().HasColumnType("int");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.KALKFLAG).HasPrecision(10, 0).HasColumnName("KALKFLAG").ValueGeneratedNever().HasColumnType("int");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.VIEWONLY).HasPrecision(10, 0).HasColumnName("VIEWONLY").ValueGeneratedNever().HasColumnType("int");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.OPERAND).HasMaxLength(3).HasColumnName("OPERAND").ValueGeneratedNever().HasColumnType("nvarchar(3)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.IFLANGTEXT).HasPrecision(10, 0).HasColumnName("IFLANGTEXT").ValueGeneratedNever().HasColumnType("int");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.AUSGLEVATTRIB).HasMaxLength(2).HasColumnName("AUSGLEVATTRIB").ValueGeneratedNever().HasColumnType("nvarchar(2)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.SHOWINCOTERMS).HasPrecision(10, 0).HasColumnName("SHOWINCOTERMS").ValueGeneratedNever().HasColumnType("int");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.SHOWDISCOUNT).HasPrecision(10, 0).HasColumnName("SHOWDISCOUNT").ValueGeneratedNever().HasColumnType("int");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.SHOWTAX).HasPrecision(10, 0).HasColumnName("SHOWTAX").ValueGeneratedNever().HasColumnType("int");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.SHOWSUBBEN).HasPrecision(10, 0).HasColumnName("SHOWSUBBEN").ValueGeneratedNever().HasColumnType("int");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.GRUPPIERUNG).HasMaxLength(40).HasColumnName("GRUPPIERUNG").ValueGeneratedNever().HasColumnType("nvarchar(40)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.EFIELDVALUE).HasMaxLength(10).HasColumnName("EFIELDVALUE").ValueGeneratedNever().HasColumnType("nvarchar(10)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.EFIELD).HasMaxLength(30).HasColumnName("EFIELD").ValueGeneratedNever().HasColumnType("nvarchar(30)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.EOPERAND).HasMaxLength(3).HasColumnName("EOPERAND").ValueGeneratedNever().HasColumnType("nvarchar(3)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.HASPOSNO).HasPrecision(10, 0).HasColumnName("HASPOSNO").ValueGeneratedNever().HasColumnType("int");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.INKLUSIVLEVEL).HasMaxLength(2).HasColumnName("INKLUSIVLEVEL").ValueGeneratedNever().HasColumnType("nvarchar(2)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.VIEW_INPUT_STATUS).HasPrecision(10, 0).HasColumnName("VIEW_INPUT_STATUS").ValueGeneratedNever().HasColumnType("int");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.VIEW_REQUIREMENT_CLASS).HasPrecision(10, 0).HasColumnName("VIEW_REQUIREMENT_CLASS").ValueGeneratedNever().HasColumnType("int");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.FILEDATA).HasColumnName("FILEDATA").ValueGeneratedNever().HasColumnType("varbinary(max)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd().HasColumnType("datetime");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd().HasColumnType("datetime");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.REC_USER).HasColumnName(RecUserName).ValueGeneratedNever().HasColumnType("uniqueidentifier");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).ValueGeneratedNever().HasColumnType("uniqueidentifier");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.KOMMENTAR).HasColumnName("KOMMENTAR").ValueGeneratedNever().HasColumnType("varbinary(max)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.COMPRESSED).HasPrecision(10, 0).HasDefaultValueSql("0").HasColumnName("COMPRESSED").ValueGeneratedNever().HasColumnType("int");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.WHBSTART_CONDITIONS).HasMaxLength(400).HasColumnName("WHBSTART_CONDITIONS").ValueGeneratedNever().HasColumnType("nvarchar(400)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.BEMERKUNG).HasMaxLength(200).HasColumnName("BEMERKUNG").ValueGeneratedNever().HasColumnType("nvarchar(200)");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.VERKNUEPFUNG).HasPrecision(10, 0).HasDefaultValueSql("0").HasColumnName("VERKNUEPFUNG").ValueGeneratedNever().HasColumnType("int");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().Property(x => x.ENTRYCOMPONENTALWAYS).HasPrecision(10, 0).HasDefaultValueSql("0").HasColumnName("ENTRYCOMPONENTALWAYS").ValueGeneratedNever().HasColumnType("int");
            modelBuilder.Entity<STAMM_DGTEXTWDH>().HasKey(new[] { "STAMM_DGTEXTWDH_ID" });
        }
    }
}
