/*
 * Writes timestamped lines to one log file through a single static MelleZoLog created on the first
 * log call. That first call's path picks the folder, and later paths are ignored.
 */
using System;
using System.IO;

namespace MelleZo
{
    class MelleZoLog
    {
        StreamWriter sw;
        public static MelleZoLog logger;

        public MelleZoLog()
        {
            sw = new StreamWriter(@".\MelleZo.log");
        }

        public MelleZoLog(string path)
        {
            sw = new StreamWriter(path);
        }
        
        public static void log(string text,string path)
        {
            if (logger == null)
            {
                path += @"\MelleZo.log";
                logger = new MelleZoLog(path);

            }
            logger.doLog(text);
        }
        public void doLog(string text)
        {
            // Flushes after each line so the entry reaches the file even if the program stops
            // right after.
            sw.WriteLine(DateTime.Now.ToShortTimeString() + ":" + text);
            sw.Flush();
        }
    }
}
