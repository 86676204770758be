using System;
using System.Windows.Forms;

namespace C2Xpress
{
    // Description: This class is used to parse application startup parameters
    public class StartupParams
    {
        // Variables
        private static string m_ConfigFile;


        // Properties
        public static string ConfigFile
        {
            get { return m_ConfigFile; }
            set { m_ConfigFile = value; }
        }

        public static bool ParseStartUpParams(String[] args)
        {
            // The reset means a run without -f leaves ConfigFile as an empty string.
            m_ConfigFile = "";
            if ((args == null) || args.Length == 0)
                return true;
            try
            {
                // Parse arguments
                int i = 0;
                while (i < args.Length)
                {
                    // Show usage
                    if (args[i] == "h" || args[i] == "-h" || args[i] == "?" || args[i] == "-?")
                    {
                        ShowUsage(false, "");
                        return false;
                    }
                    else if (args[i] == "-f")
                    {
                        // Check that filename parameter is available
                        i++;
                        // A trailing "-f" with nothing after it ends in the error box "Filename is
                        // missing.".
                        if (i >= args.Length)
                            throw new ApplicationException("Filename is missing.");

                        // A repeated -f keeps the last value: {"-f","a.cfg","-f","b.cfg"} gives
                        // b.cfg.
                        m_ConfigFile = args[i];
                        i++;
                    }
                    else
                    {
                        // invalid command line argument
                        throw new ApplicationException("Unsupported commandline argument.");
                    }
                }
            }
            catch (Exception e)
            {
                // Both thrown errors end here, and ConfigFile keeps any earlier -f value. For
                // example, {"-f","a","x"} leaves "a" and returns false.
                ShowUsage(true, e.Message);
                return false;
            }
            return true;
        }



        // Description: Start-up utility is invoked as
        //   C2Xpress [-f config_file]
        //
        private static void ShowUsage(bool error, String message)
        {
            // For help the message is empty, so the box text starts with a blank line.
            String strUsage = message + "\n" + "Usage:\n";
            strUsage += "  C2Xpress [-f config_file]";
            if (error)
                MessageBox.Show(strUsage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
                MessageBox.Show(strUsage, "Usage", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

    }
}
