namespace QuaneNo.Records
{
    using QuaneNo.Records;

    public class RecAuftrag: QuaneNo.Base.EAuftrag
	{
	}
}
