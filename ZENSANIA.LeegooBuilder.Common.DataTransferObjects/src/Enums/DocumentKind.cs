/*
 * Document kinds in steps of ten; Unknown, declared late, is 0, and the later kinds continue from
 * 110 to 160.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	public enum DocumentKind
	{
		Template = 10,
		SerialPrint = 20,
		ElementText = 30,
		ComponentText = 40,
		ProposalDocument = 50,
		ProjectDocument = 60,
		ProjectLongtitle = 70,
		ProposalLongtitle = 80,
		AttributeDefinition = 90,
		AttributeValue = 100,
		Unknown = 0, IntGutachten = 110, DevPlan = 120, KalkZuValuCalcs = 130, Geheimhaltung = 140, Kalkulation = 150, Konstruktionsbeschreibung = 160,
	}
}
