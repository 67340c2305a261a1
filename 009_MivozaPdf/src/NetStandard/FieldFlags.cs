/*
 * Field flag bits combined with |, each a single bit. RadiosInUnison and RichText both equal
 * 33554432, so testing either bit also tests the other, and ToString may show either name.
 */
using System;

namespace Mivoza.Pdf.NetStandard
{
    [Flags]
    internal enum FieldFlags
    {
        ReadOnly = 1,
        Required = 2,
        NoExport = 4,
        NoToggleToOff = 16384,
        Radio = 32768,
        PushButton = 65536,
        RadiosInUnison = 33554432,
        Multiline = 4096,
        Password = 8192,
        FileSelect = 1048576,
        DoNotSpellCheck = 4194304,
        DoNotScroll = 8388608,
        Comb = 16777216,
        RichText = 33554432,
        Combo = 131072,
        Edit = 262144,
        Sort = 524288,
        MultiSelect = 2097152,
        CommitOnSelectionChange = 67108864
    }
}
