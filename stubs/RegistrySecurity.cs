// Stand-in for System.Security.AccessControl.RegistrySecurity on machines without Windows' account
// database, where mscorlib's AddAccessRule cannot map a DOMAIN\user name. It keeps the rules it is given.
namespace System.Security.AccessControl
{
    using System.Collections.Generic;

    public class RegistrySecurity
    {
        private List<RegistryAccessRule> rules = new List<RegistryAccessRule>();

        public void AddAccessRule(RegistryAccessRule rule)
        {
            rules.Add(rule);
        }
    }
}
