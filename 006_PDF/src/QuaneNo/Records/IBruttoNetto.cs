/*
 * Gives a nullable Ustproz and converts an amount with ToBrutto.
 */
namespace QuaneNo.Records
{
    public interface IBruttoNetto
    {      
        float? Ustproz { get; }
        double ToBrutto(double betrag);
    }
}
