using System;
using System.Runtime.InteropServices;


namespace BkgndImage
{
    /// <summary>
    /// Plays WAVE files through coredll. The file name constructor plays the sound right away, and
    /// it plays synchronously.
    /// </summary>
    public class Sound {
        private byte[] m_soundBytes;
        private string m_fileName;
        private System.Reflection.Assembly _assembly;

        /// <summary>
        /// Plays a WAVE sound with different flags. It will wait until the sound
        /// has completed before returning unless the SND_NOWAIT flag is set.
        /// </summary>
        /// <param name="szSound">Name of the sound as a Resource or file.</param>
        /// <param name="hModule">Handle to the module that the resource is stored in.
        /// If this is IntPtr.Zero, the executable that is running the application already will be used.</param>
        /// <param name="flags">Flags defining the sound.</param>
        /// <returns>A value stating whether the sound was played successfully or not.</returns>
        [DllImport("coredll.dll")]
        public static extern int PlaySound(string szSound, IntPtr hModule, int flags);

        [DllImport("coredll.dll")]
        public static extern int PlaySound(byte[] szSound, IntPtr hModule, int flags);

        [DllImport("coredll.dll")]
        static private extern int PlaySoundW(String lpszName, int hModule, int dwFlags);

        /**********************************************************************/
        /**********************************************************************/

        public Sound(string ResourceName, int Flag)
        {
            
        }

        public Sound(string FileName)
        {
            string startUpLocation = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string path = System.IO.Path.Combine(startUpLocation, FileName);

            // When the file is missing, this falls back to a relative name, which depends on the
            // device's current directory.
            if (System.IO.File.Exists(path))
                m_fileName = path;
            else
                m_fileName = "online.wav";

            PlayS();
         
        }

        public void PlayF(){
            PlaySoundW(m_fileName, 0, (int)PlaySoundFlags.SND_SYNC);
        }

        static public void Play(string FileName)
        {
            try
            {
                PlaySoundW(FileName, 0, (int)PlaySoundFlags.SND_SYNC);
            }
            catch (System.Exception)
            {
                
            }
        }


        public void PlayS()
        {
            try{
                // SND_FILENAME with no SND_ASYNC flag blocks the calling thread until playback
                // ends.
                PlaySound(m_fileName, IntPtr.Zero, (int)PlaySoundFlags.SND_FILENAME);
            }
            catch (Exception ex) { 
                 System.Windows.Forms.MessageBox.Show("Não é possível tocar o som. " + ex.ToString()); 
            }

        }

    }
}
