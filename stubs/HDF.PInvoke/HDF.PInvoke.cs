// Stand-in for the HDF.PInvoke package, which is not served here: the members that Hdf5Writer calls,
// bound to Debian's HDF5 1.10 C library (package libhdf5-dev).
using System;
using System.Runtime.InteropServices;

namespace HDF.PInvoke
{
    internal static class H5
    {
        internal const string Lib = "libhdf5_serial";
    }

    public static class H5A
    {
        [DllImport(H5.Lib, EntryPoint = "H5Acreate2")] public static extern long create(long loc_id, string attr_name, long type_id, long space_id, long acpl_id = H5P.DEFAULT, long aapl_id = H5P.DEFAULT);
        [DllImport(H5.Lib, EntryPoint = "H5Awrite")] public static extern int write(long attr_id, long type_id, IntPtr buf);
        [DllImport(H5.Lib, EntryPoint = "H5Aclose")] public static extern int close(long attr_id);
    }

    public static class H5D
    {
        [DllImport(H5.Lib, EntryPoint = "H5Dcreate2")] public static extern long create(long loc_id, string name, long type_id, long space_id, long lcpl_id = H5P.DEFAULT, long dcpl_id = H5P.DEFAULT, long dapl_id = H5P.DEFAULT);
        [DllImport(H5.Lib, EntryPoint = "H5Dwrite")] public static extern int write(long dset_id, long mem_type_id, long mem_space_id, long file_space_id, long dxpl_id, IntPtr buf);
        [DllImport(H5.Lib, EntryPoint = "H5Dclose")] public static extern int close(long dset_id);
    }

    public static class H5F
    {
        public const uint ACC_TRUNC = 2;
        [DllImport(H5.Lib, EntryPoint = "H5Fcreate")] public static extern long create(string filename, uint flags, long fcpl_id = H5P.DEFAULT, long fapl_id = H5P.DEFAULT);
        [DllImport(H5.Lib, EntryPoint = "H5Fclose")] public static extern int close(long file_id);
    }

    public static class H5G
    {
        [DllImport(H5.Lib, EntryPoint = "H5Gcreate2")] public static extern long create(long loc_id, string name, long lcpl_id = H5P.DEFAULT, long gcpl_id = H5P.DEFAULT, long gapl_id = H5P.DEFAULT);
        [DllImport(H5.Lib, EntryPoint = "H5Gopen2")] public static extern long open(long loc_id, string name, long gapl_id = H5P.DEFAULT);
        [DllImport(H5.Lib, EntryPoint = "H5Gclose")] public static extern int close(long group_id);
    }

    public static class H5P
    {
        public const long DEFAULT = 0;
    }

    public static class H5S
    {
        public const long ALL = 0;
        /// <summary>
        /// Only SCALAR is defined in this stub, while the library's enum also has other space
        /// classes such as SIMPLE and NULL.
        /// </summary>
        public enum class_t { SCALAR = 0 }
        [DllImport(H5.Lib, EntryPoint = "H5Screate")] public static extern long create(class_t type);
        [DllImport(H5.Lib, EntryPoint = "H5Screate_simple")] public static extern long create_simple(int rank, ulong[] dims, ulong[] maxdims);
        [DllImport(H5.Lib, EntryPoint = "H5Sclose")] public static extern int close(long space_id);
    }

    public static class H5T
    {
        public static readonly long NATIVE_FLOAT = Global("H5T_NATIVE_FLOAT_g");
        public static readonly long C_S1 = Global("H5T_C_S1_g");
        [DllImport(H5.Lib, EntryPoint = "H5Tcopy")] public static extern long copy(long type_id);
        [DllImport(H5.Lib, EntryPoint = "H5Tset_size")] public static extern int set_size(long type_id, IntPtr size);
        [DllImport(H5.Lib, EntryPoint = "H5Tclose")] public static extern int close(long type_id);
        [DllImport(H5.Lib)] private static extern int H5open();

        // Set only once H5open() has run.
        private static long Global(string name)
        {
            H5open();
            return Marshal.ReadInt64(NativeLibrary.GetExport(NativeLibrary.Load(H5.Lib, typeof(H5T).Assembly, null), name));
        }
    }
}
