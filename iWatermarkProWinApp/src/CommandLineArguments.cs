using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;

namespace iWatermarkProWinApp
{
    /// <summary>
    /// How MainWindow.HandleCommandLineArguments reads a command line, kept apart from the window
    /// so the start can decide before any window exists. args[0] is the program's own path, as in
    /// the arguments a second instance hands over, and is never a payload.
    /// </summary>
    public static class CommandLineArguments
    {
        /// <summary>
        /// The query (name, email, register) of a registration link in args[1], or null when
        /// args[1] is no such link.
        /// </summary>
        public static NameValueCollection GetRegistrationLink(string[] args)
        {
            if (args.Length < 2 || !args[1].StartsWith(globalDefines.RegistrationProtocolScheme, StringComparison.OrdinalIgnoreCase))
                return null;

            var commandLineArgs = string.Empty;

            // A link split across several arguments is rejoined with spaces before
            // parsing.
            for (int i = 1; i < args.Length; i++)
                commandLineArgs += args[i] + " ";

            return System.Web.HttpUtility.ParseQueryString(commandLineArgs.Substring(globalDefines.RegistrationProtocolScheme.Length).Trim(new char[] { ' ', '\t', '\n', '\\', '/' }));
        }

        /// <summary>
        /// The arguments whose extension (compared in lower case) is one of extensions, in order.
        /// </summary>
        public static List<string> GetFiles(string[] args, ICollection<string> extensions)
        {
            var filesList = new List<string>();
            for (int i = 1; i < args.Length; i++)
            {
                if (extensions.Contains(Path.GetExtension(args[i]).ToLower()))
                    filesList.Add(args[i]);
            }
            return filesList;
        }

        public static List<string> GetWatermarkFiles(string[] args)
        {
            return GetFiles(args, new[] { globalDefines.IWKFileExtension });
        }

        public static List<string> GetImageFiles(string[] args)
        {
            return GetFiles(args, globalDefines.SupportedSourceImagesExtensions);
        }

        /// <summary>
        /// A watermark file given with images: they are watermarked without the main window.
        /// </summary>
        public static bool IsQuietMode(string[] args)
        {
            return GetRegistrationLink(args) == null && GetWatermarkFiles(args).Count > 0 && GetImageFiles(args).Count > 0;
        }
    }
}
