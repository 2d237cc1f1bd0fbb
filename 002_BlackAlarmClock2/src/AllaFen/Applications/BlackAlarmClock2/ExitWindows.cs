/*
 * Ends or locks the Windows session on request. Exit maps an ExitMode to one of the static
 * wrappers. Every mode except Lock goes through DoExitWindows into ShutdownClass.DoExitWin, which
 * enables the shutdown privilege on the current process token and then calls ExitWindowsEx. Lock
 * calls LockWorkStation directly.
 */
using System ; 
using System . Runtime . InteropServices ;

namespace AllaFen . Applications . BlackAlarmClock2 {
    public class ExitWindows {

        [DllImport("user32.DLL")] 
        private static extern int LockWorkStation();

        public ExitWindows () {
        }

        /// <summary>
        /// A mode not matched by any case does nothing, because the switch has no default branch.
        /// </summary>
        public static void Exit ( ExitMode mode ) {
            switch ( mode ) { 
                case ExitMode.PowerOff : PowerOff ();
                    break;
                case ExitMode.LogOff : Logoff();
                    break;
                case ExitMode.ShutDown : Shutdown();
                    break;
                case ExitMode.Reboot : Restart();
                    break;
                case ExitMode.Lock : Lockout();
                    break;
            }
        }

        /// <summary>
        /// Locks the desktop without ending the session, so the token is not adjusted first.
        /// </summary>
        public static void Lockout () {
            LockWorkStation();
        }

        public static void Restart () {
            DoExitWindows ( ExitMode.Reboot );
        }

        public static void Shutdown () {
            DoExitWindows ( ExitMode.ShutDown );
        }

        public static void Logoff () {
            DoExitWindows ( ExitMode.LogOff );
        }

        public static void PowerOff()
        {
            DoExitWindows(ExitMode.PowerOff);
        }

        /// <summary>
        /// Groups the Win32 interop needed to enable SeShutdownPrivilege before asking Windows to
        /// exit.
        /// </summary>
        internal class ShutdownClass {
            /// <summary>
            /// Pack = 1 with Count, then an 8-byte Luid, then Attr lays out a TOKEN_PRIVILEGES
            /// structure holding exactly one privilege entry.
            /// </summary>
            [StructLayout ( LayoutKind.Sequential , Pack = 1 )]
            internal struct TokPriv1Luid {
                public int Count ;
                public long Luid ;
                public int Attr ;
            }
            [DllImport ( "kernel32.dll" , ExactSpelling = true )]
            internal static extern IntPtr GetCurrentProcess () ;
            [DllImport ( "advapi32.dll" , ExactSpelling = true , SetLastError = true )]
            internal static extern bool OpenProcessToken ( IntPtr h , int acc , ref IntPtr phtok ) ;
            [DllImport ( "advapi32.dll" , SetLastError = true )]
            internal static extern bool LookupPrivilegeValue ( string host , string name , ref long pluid ) ;
            [DllImport ( "advapi32.dll" , ExactSpelling = true , SetLastError = true )]
            internal static extern bool AdjustTokenPrivileges ( IntPtr htok , bool disall , ref TokPriv1Luid newst , int len , IntPtr prev , IntPtr relen ) ;
            [DllImport ( "user32.dll" , ExactSpelling = true , SetLastError = true )]
            internal static extern bool ExitWindowsEx ( int flg , int rea ) ;
            [DllImport ( "kernel32.dll" , ExactSpelling = true )]
            internal static extern bool CloseHandle ( IntPtr h ) ;
            internal const int SE_PRIVILEGE_ENABLED = 0x00000002 ;
            internal const int TOKEN_QUERY = 0x00000008 ;
            internal const int TOKEN_ADJUST_PRIVILEGES = 0x00000020 ;
            internal const string SE_SHUTDOWN_NAME = "SeShutdownPrivilege" ;
            /// <summary>
            /// The steps must run in order: open the token with adjust and query rights, look up
            /// the shutdown LUID into tp.Luid, enable that single privilege, and only then call
            /// ExitWindowsEx. The handle can be closed before the exit request because the enabled
            /// privilege stays on the process token.
            /// </summary>
            internal static void DoExitWin ( int flg ) {
                    bool ok ;
                    TokPriv1Luid tp ;
                    IntPtr hproc = GetCurrentProcess () ;
                    IntPtr htok = IntPtr.Zero ;
                    ok = OpenProcessToken ( hproc , TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY , ref htok ) ;
                    // Count = 1 tells AdjustTokenPrivileges to read one entry, and
                    // SE_PRIVILEGE_ENABLED switches that entry on.
                    tp.Count = 1 ;
                    tp.Luid = 0 ;
                    tp.Attr = SE_PRIVILEGE_ENABLED ;
                    ok = LookupPrivilegeValue ( null , SE_SHUTDOWN_NAME , ref tp.Luid ) ;
                    ok = AdjustTokenPrivileges ( htok , false , ref tp , 0 , IntPtr.Zero , IntPtr.Zero ) ;
                    CloseHandle ( htok ) ;
                    // flg is the integer value of the ExitMode, and the reason code passed is 0.
                    ok = ExitWindowsEx ( flg , 0 ) ;
            }
        }

        /// <summary>
        /// The ExitMode is cast and passed as the ExitWindowsEx flag, so each mode's numeric value
        /// is exactly what Windows receives.
        /// </summary>
        private static void DoExitWindows ( ExitMode em ) {
            ShutdownClass . DoExitWin ( (int) em ) ;
        }

    }
}
