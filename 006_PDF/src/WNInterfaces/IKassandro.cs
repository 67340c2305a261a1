/*
 * Exposes a KassandroStatus, a JSON string and an optional Barbetrag.
 */
namespace WNInterfaces
{

    public interface IKassandro
    {
        KassandroStatus Status { get; }

        string Json { get; }
        double? Barbetrag { get; }
    }
}
