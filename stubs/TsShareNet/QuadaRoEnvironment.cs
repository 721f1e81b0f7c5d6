// Stand-in for the product maker's TsShareNet library, which can't be had here. It holds only
// what QuadaRo.Shared calls: SpecialFolder.LIB and QuadaRoEnvironment.GetFolderPath.
using System;
using System.IO;

namespace TsShareNet
{
    public enum SpecialFolder
    {
        LIB
    }

    public static class QuadaRoEnvironment
    {
        /// <summary>
        /// LIB is the folder of the running program, returned ending with a directory separator
        /// because callers append a file name to it.
        /// </summary>
        public static string GetFolderPath(SpecialFolder folder)
        {
            var path = AppDomain.CurrentDomain.BaseDirectory;

            return path.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? path
                : path + Path.DirectorySeparatorChar;
        }
    }
}
