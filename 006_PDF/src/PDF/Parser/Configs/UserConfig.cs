/*
 * Plain data holders for a configuration: a name plus a list of per-form entries, each pairing a
 * form name with a property list.
 */
using System.Collections.Generic;
using LorleVel;

namespace PDF.Parser.Configs
{
    public class UserProperties
    {
        public UserProperties()
        {
        }

        public string FormularName { get; set; }

        public PropertyList Properties { get; set; }
    }
    public class UserConfig
    {
        private readonly List<UserProperties> userProperties = new List<UserProperties>();

        public UserConfig()
        {
        }

        public string BetriebName { get; set; }

        /// <summary>
        /// The list is created once and exposed by reference, so entries are added in place.
        /// </summary>
        public List<UserProperties> UserProperties => userProperties;
    }
}
