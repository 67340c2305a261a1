/*
 * Attribute that takes one string in its constructor and keeps nothing of it.
 */
using System;

namespace Mivoza.Pdf.NetStandard
{
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
