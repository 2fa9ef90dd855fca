/*
 * Registers the assembly with a native library, passing id zero and the static uint table, and
 * records success in a static flag so repeat calls skip the native call.
 */
namespace Microsoft.VisualStudio.Coverage
{
    using System.Runtime.InteropServices;
    using System.Security;

    class Init_cbfb176845e3217d2ae2f696d1e1dc8d
    {
        
        public static bool m_Registered;
        
        internal static readonly uint[] m_vscov;
        
        [DllImport("VSCover90", EntryPoint="VSCoverRegisterAssembly", CharSet=CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity()]
        public static extern uint VSCoverRegisterAssembly(uint _AssemblyId, uint[] _LocationTable, string _ModulePath);
        
        public static void Register()
        {
            if ((m_Registered == false))
            {
                uint ret = VSCoverRegisterAssembly(0, m_vscov, null);
                // A uint.MaxValue result leaves the flag false, so the next Register call retries.
                m_Registered = (uint.MaxValue != ret);
            }
        }
    }
}
