/*
 * Registers this assembly once with the native VSCover90 library and keeps the outcome in a static
 * flag, so later Register calls skip the native call.
 */
namespace Microsoft.VisualStudio.Coverage
{
    using System.Runtime.InteropServices;
    using System.Security;
    
    
    internal class Init_vsinit_cpp
    {
        [DllImport("VSCover90", EntryPoint="VSCoverRegisterAssembly", CharSet=CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity()]
        public static extern uint VSCoverRegisterAssembly(uint dwDbgID, uint[] pNativeDbgID, string cpath);

        public static void Register()
        {
            if ((!Init_vsinit_cpp.m_Registered))
            {
                uint ret = Init_vsinit_cpp.VSCoverRegisterAssembly(0, Init_vsinit_cpp.m_vscov, null);
                // Any result except 0xFFFFFFFF counts as success; for 0xFFFFFFFF, ~ret is 0, the
                // flag stays false and the next call tries again.
                Init_vsinit_cpp.m_Registered = (~ret != 0);
            }
        }
        
        public static bool m_Registered;
        
        internal static readonly uint[] m_vscov;
    }
}
