namespace MhEntityFramework
{
	public class SimpleSCObjekt
	{
	}
}
