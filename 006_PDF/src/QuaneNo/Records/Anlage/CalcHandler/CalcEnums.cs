/*
 * Enumerates Berechnungsformel variants and Brennstofftyp categories Fest, Öl, Gas and Sonst.
 */
namespace QuaneNo.Records.Anlage.CalcHandler
{
    public enum Berechnungsformel
    {
        Siegert, M7510A, M7510B
    }

    public enum Brennstofftyp
    {
        Fest, Öl, Gas, Sonst
    }
}
