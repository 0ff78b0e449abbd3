using System;
using System.Runtime.InteropServices;

namespace Teldalia.Mobile {
    public class Sound {
        [DllImport("coredll")]
        public static extern bool PlaySound(string szSound, IntPtr hMod, PlaySoundFlags flags);

        [Flags]
        public enum PlaySoundFlags : int {
            /// <summary>
            /// The SND_* values are passed to coredll PlaySound unchanged and must keep these
            /// numbers.
            /// </summary>
            SND_SYNC = 0x0000,  /* play synchronously (default) */
            SND_ASYNC = 0x0001,  /* play asynchronously */
            SND_NODEFAULT = 0x0002,  /* silence (!default) if sound not found */
            SND_MEMORY = 0x0004,  /* pszSound points to a memory file */
            SND_LOOP = 0x0008,  /* loop the sound until next sndPlaySound */
            SND_NOSTOP = 0x0010,  /* don't stop any currently playing sound */
            SND_NOWAIT = 0x00002000, /* don't wait if the driver is busy */
            SND_ALIAS = 0x00010000, /* name is a registry alias */
            SND_ALIAS_ID = 0x00110000, /* alias is a predefined sndID */
            SND_FILENAME = 0x00020000, /* name is file name */
            /// <summary>
            /// SND_RESOURCE includes the SND_MEMORY bit (0x4), so testing for either flag matches
            /// both.
            /// </summary>
            SND_RESOURCE = 0x00040004, /* name is resource name or atom */
        }

        public static bool Play(String FileName) {
            return Play(FileName, false);
        }
        public static bool Play(String FileName, bool Synchronously) {
            //   WindowsCE
            // The function plays the sound identified by the given alias,
            // resource, system event, or filename. The specified sound
            // is played either synchronously or asynchronously, depending on
            // the sound flag.
            //BOOL PlaySound(
            //LPCTSTR pszSound, // path to file
            //HMODULE hmod, // reserved for internal use
            //DWORD fdwSound );// sound-control flags

            //TRUE if the function succeeds; otherwise, FALSE.


            //   SND_SYNC Plays the sound synchronously. 
            //PlaySound will not return until the sound completes.
            //While the sound plays, the PlaySound function 
            //does not return control to the application; 
            //this prevents other sounds from playing simultaneously.

            if (Synchronously)
                return PlaySound(FileName, IntPtr.Zero, PlaySoundFlags.SND_FILENAME);
            else
                return PlaySound(FileName, IntPtr.Zero, PlaySoundFlags.SND_ASYNC | PlaySoundFlags.SND_FILENAME);
        }
        public static bool Stop() {
            // A null sound name stops any sound that is currently playing.
            return PlaySound(null, IntPtr.Zero, PlaySoundFlags.SND_SYNC);
        }
    }
}
