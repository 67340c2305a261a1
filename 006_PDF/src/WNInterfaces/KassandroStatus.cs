namespace WNInterfaces
{
    /// <summary>
    /// State of a payment through the cash register (Kassandro).
    /// </summary>
    public enum KassandroStatus
    {
    }
}
