/*
 * Windows platform adapter contract that checks for running processes by name and starting option,
 * optionally with a path.
 */
using static LorleVel.UnitTypeDefs;

namespace LorleVel
{
    public interface IWinPlattformAdapter : IPlattformAdapter
    {
        bool CheckRunningProcess(string processName, StartingOption option, string path);
        bool CheckRunningProcess(string processName, StartingOption option);
    }



}
