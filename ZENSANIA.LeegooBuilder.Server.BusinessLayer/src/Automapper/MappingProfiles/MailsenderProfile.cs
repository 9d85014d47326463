/*
 * Maps a mail sender configuration DTO onto the mail sender server model, renaming the SMTP host
 * and port members.
 */
using AutoMapper;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles;

public class MailsenderProfile : Profile
{
    public override string ProfileName => GetType().Name;

    public MailsenderProfile()
    {
        CreateMap<DataTransfer.DTO.MailSender.MailSenderConfiguration, MailSender.Model.MailSenderServer>()
            .ForMember(x => x.Server, y => y.MapFrom(z => z.SmtpHost))
            .ForMember(x => x.Credentials, y => y.MapFrom(z => new System.Net.NetworkCredential(z.Username, z.Password)))
            .ForMember(x => x.Port, y => y.MapFrom(z => z.SmtpPort))
            .ForMember(x => x.Ssl, y => y.MapFrom(z => z.Ssl))
            .ForMember(x => x.SenderAddress, y => y.MapFrom(z => z.SenderAddress));
    }
}
