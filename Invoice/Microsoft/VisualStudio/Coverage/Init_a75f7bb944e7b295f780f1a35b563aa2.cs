/*
 * Registers the assembly's location table with the native VSCover90 library through the extern
 * VSCoverRegisterAssembly, and keeps the outcome in a static flag.
 */
#pragma warning disable

namespace Microsoft.VisualStudio.Coverage
{
    internal class Init_a75f7bb944e7b295f780f1a35b563aa2
    {
        public static bool m_Registered;
        internal static readonly uint[] m_vscov;

        [System.Runtime.InteropServices.DllImport("VSCover90", EntryPoint = "VSCoverRegisterAssembly", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        [System.Security.SuppressUnmanagedCodeSecurity()]
        public static extern uint VSCoverRegisterAssembly(
            uint _AssemblyId,
            uint[] _LocationTable,
            string _ModulePath);
        public Init_a75f7bb944e7b295f780f1a35b563aa2()
        {
        }

        public static void Register()
        {
            if (!m_Registered)
            {
                uint ret = VSCoverRegisterAssembly(0, m_vscov, null);
                // ~ret is zero only when ret is 0xFFFFFFFF, and that return leaves m_Registered
                // false, so a later Register call tries again.
                m_Registered = (~ret != 0u);
            }
        }
    }
}
