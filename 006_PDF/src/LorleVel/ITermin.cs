/*
 * Appointment contract with an optional date and optional from and to times.
 */
using System;

namespace LorleVel
{
    public interface ITermin
    {
        DateTime? Datum { get; set; }
        short? Vonzeit { get; set; }
        short? Biszeit { get; set; }
    }
}
