using System;
using System.Text;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Prepares a password string by checking it against the character tables in PageService. Each
    /// check throws ArgumentException on failure; otherwise the prepared text is returned.
    /// </summary>
    internal class ContextProvider
    {
        public ContextProvider() { }

        /// <summary>
        /// A null argument raises NullReferenceException, not ArgumentNullException, so callers
        /// that catch by exception type have to expect that.
        /// </summary>
        internal static string RegisterGroup(string firstWindow)
        {
            if (firstWindow == null)
            {
                throw new NullReferenceException();
            }

            StringBuilder managerDisposed = new StringBuilder(firstWindow);

            // The unassigned-codepoint check runs on the raw input, before anything is removed or
            // mapped. A rejected character therefore cannot slip through by being deleted in a
            // later step.
            if (InsertPath(managerDisposed, PageService.firstWindow))
            {
                throw new ArgumentException("Password contains unassigned codepoints.");
            }

            // Every character listed in PageService.variableMap is deleted outright. This can
            // shrink the text, even down to an empty string.
            InsertEditor(managerDisposed, PageService.variableMap);

            bool childVariable;

            // Characters listed in propStoreHeader become plain spaces here. propStoreHeader is
            // checked again in the prohibited test below, so this replacement has to happen first
            // or valid input would be rejected.
            for (int componentPopulations = 0; componentPopulations < managerDisposed.Length; componentPopulations++)
            {
                if (Array.IndexOf(PageService.propStoreHeader, managerDisposed[componentPopulations]) != -1)
                {
                    managerDisposed[componentPopulations] = ' ';
                }
            }

            // The text is passed through AssemblyProvider.ConnectCondition after the mapping steps
            // and before the prohibited and direction checks. Those checks therefore see its
            // output, not the mapped text.
            managerDisposed = new StringBuilder(AssemblyProvider.ConnectCondition(managerDisposed.ToString()));

            // Any hit from any of these tables rejects the whole password. Because of the ||
            // operators, the tables are tested in order and testing stops at the first one that
            // matches.
            if (InsertPath(managerDisposed, PageService.propStoreHeader)
                || InsertPath(managerDisposed, PageService.activeWrapper)
                || InsertPath(managerDisposed, PageService.rootCancel)
                || InsertPath(managerDisposed, PageService.currentQuery)
                || InsertPath(managerDisposed, PageService.containerInstance)
                || InsertPath(managerDisposed, PageService.managerDisposed)
                || InsertPath(managerDisposed, PageService.currentManager)
                || InsertPath(managerDisposed, PageService.firstUrl)
                || InsertPath(managerDisposed, PageService.childVariable))
            {
                throw new ArgumentException("Password contains prohibited characters.");
            }

            // The addressCollection and firstVersion tables are the two direction classes used by
            // the rule below. A password may contain characters from either class, but not from
            // both.
            bool firstVersion = InsertPath(managerDisposed, PageService.addressCollection);

            childVariable = InsertPath(managerDisposed, PageService.firstVersion);

            if (firstVersion && childVariable)
            {
                throw new ArgumentException("Password contains an invalid combination or LTR and RTL characters.");
            }

            // When addressCollection characters are present, the first and last characters must
            // both belong to that class. Indexing [0] is safe here because a hit means the text
            // has at least one character.
            if (firstVersion)
            {
                if (!InsertPath(managerDisposed[0], PageService.addressCollection)
                    || !InsertPath(managerDisposed[managerDisposed.Length - 1], PageService.addressCollection))
                {
                    throw new ArgumentException("Password contains an invalid combination or LTR and RTL characters.");
                }
            }

            return managerDisposed.ToString();
        }

        /// <summary>
        /// Returns true as soon as any character from the list appears anywhere in the text. An
        /// empty list or empty text gives false.
        /// </summary>
        private static bool InsertPath(StringBuilder firstWindow, char[] variableMap)
        {
            for (int containerInstance = 0; containerInstance < variableMap.Length; containerInstance++)
            {
                char managerDisposed = variableMap[containerInstance];

                for (int currentManager = 0; currentManager < firstWindow.Length; currentManager++)
                {
                    if (managerDisposed == firstWindow[currentManager])
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Each table entry has one of two forms. A one-element array is a single character; a
        /// two-element array is an inclusive range from [0] to [1]. Entries of any other length are
        /// skipped and never match.
        /// </summary>
        private static bool InsertPath(StringBuilder firstWindow, char[][] variableMap)
        {
            for (int containerInstance = 0; containerInstance < variableMap.Length; containerInstance++)
            {
                char[] currentManager = variableMap[containerInstance];

                if (currentManager.Length == 1)
                {
                    char firstUrl = currentManager[0];

                    for (int childVariable = 0; childVariable < firstWindow.Length; childVariable++)
                    {
                        if (firstUrl == firstWindow[childVariable])
                        {
                            return true;
                        }
                    }
                }
                else if (currentManager.Length == 2)
                {
                    char rootCancel = currentManager[0];
                    char currentQuery = currentManager[1];

                    for (int startAxRef = 0; startAxRef < firstWindow.Length; startAxRef++)
                    {
                        if (rootCancel <= firstWindow[startAxRef])
                        {
                            if (currentQuery >= firstWindow[startAxRef])
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same table rule as the StringBuilder overload, applied to a single character. For
        /// example, the entry {'a','f'} matches 'c' but not 'g'.
        /// </summary>
        private static bool InsertPath(char firstWindow, char[][] variableMap)
        {
            for (int containerInstance = 0; containerInstance < variableMap.Length; ++containerInstance)
            {
                char[] managerDisposed = variableMap[containerInstance];

                if (managerDisposed.Length == 1)
                {
                    if (firstWindow == managerDisposed[0])
                    {
                        return true;
                    }
                }
                else if (managerDisposed.Length == 2)
                {
                    char currentQuery = managerDisposed[0];
                    char rootCancel = managerDisposed[1];

                    if (currentQuery <= firstWindow && rootCancel >= firstWindow)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Deletes every occurrence of each listed character. After a removal the index is not
        /// advanced, because the next character has shifted into the current slot.
        /// </summary>
        private static void InsertEditor(StringBuilder firstWindow, char[] variableMap)
        {
            for (int containerInstance = 0; containerInstance < variableMap.Length; containerInstance++)
            {
                char managerDisposed = variableMap[containerInstance];

                for (int currentManager = 0; currentManager < firstWindow.Length;)
                {
                    if (managerDisposed == firstWindow[currentManager])
                    {
                        firstWindow.Remove(currentManager, 1);
                        continue;
                    }

                    ++currentManager;
                }
            }
        }

        /// <summary>
        /// Range-aware deletion that follows the same one-or-two-element entry rule as InsertPath.
        /// The index stays put after each Remove so that neighbouring matches are not skipped.
        /// </summary>
        private static void InsertEditor(StringBuilder firstWindow, char[][] variableMap)
        {
            for (int containerInstance = 0; containerInstance < variableMap.Length; containerInstance++)
            {
                char[] currentManager = variableMap[containerInstance];

                if (currentManager.Length == 1)
                {
                    char firstUrl = currentManager[0];

                    for (int childVariable = 0; childVariable < firstWindow.Length;)
                    {
                        if (firstUrl == firstWindow[childVariable])
                        {
                            firstWindow.Remove(childVariable, 1);
                            continue;
                        }

                        ++childVariable;
                    }
                }
                else if (currentManager.Length == 2)
                {
                    char rootCancel = currentManager[0];
                    char currentQuery = currentManager[1];

                    for (int startAxRef = 0; startAxRef < firstWindow.Length;)
                    {
                        if (rootCancel <= firstWindow[startAxRef] && currentQuery >= firstWindow[startAxRef])
                        {
                            firstWindow.Remove(startAxRef, 1);
                            continue;
                        }

                        ++startAxRef;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces each occurrence of variableMap[i] with the string at idInitialized[i]. The two
        /// arrays are parallel, so idInitialized must be at least as long as variableMap. A null
        /// entry means the character is deleted.
        /// </summary>
        private static void DeployAspect(StringBuilder firstWindow, char[] variableMap, string[] idInitialized)
        {
            for (int containerInstance = 0; containerInstance < variableMap.Length; containerInstance++)
            {
                char managerDisposed = variableMap[containerInstance];

                for (int currentManager = 0; currentManager < firstWindow.Length;)
                {
                    if (managerDisposed == firstWindow[currentManager])
                    {
                        firstWindow.Remove(currentManager, 1);

                        if (idInitialized[containerInstance] != null)
                        {
                            firstWindow.Insert(currentManager, idInitialized[containerInstance]);
                            // Moves the index to the last inserted character, so that together
                            // with the next pass the replacement text is not scanned again. For
                            // example, a 3-character replacement at index 4 sets the index to 6.
                            currentManager += idInitialized[containerInstance].Length - 1;
                        }

                        continue;
                    }

                    ++currentManager;
                }
            }
        }
    }
}
