/*
 * Writes an HDF5 file through the HDF.PInvoke bindings. OpenFile creates the file and keeps its
 * id. The group, dataset and attribute calls each open a group by path, create one object, write
 * to it and close their handles. CloseFile or Dispose then releases the file, and OpenFile must
 * come first.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using HDF.PInvoke;

namespace Welteren.Hdf5
{
    public sealed class Hdf5Writer : IHdf5Writer, IDisposable
    {
        /// <summary>
        /// Null while no file is open; reading Value then throws InvalidOperationException.
        /// </summary>
        private long? _fileId;

        public void OpenFile(string fileName)
        {
            // ACC_TRUNC overwrites any existing file of that name.
            _fileId = ThrowOnFailure(H5F.create(fileName, H5F.ACC_TRUNC));
        }

        public void CloseFile()
        {
            if (_fileId.HasValue)
            {
                H5F.close(_fileId.Value);
                // Clearing the id makes a later CloseFile or Dispose do nothing.
                _fileId = null;
            }
        }

        public string CreateGroup(string parentGroupName, string groupName)
        {
            var parentGroupId = ThrowOnFailure(H5G.open(_fileId.Value, parentGroupName));
            var groupId = ThrowOnFailure(H5G.create(parentGroupId, groupName));
            ThrowOnFailure(H5G.close(groupId));
            ThrowOnFailure(H5G.close(parentGroupId));
            // The path is plain concatenation, so the parent must end in a slash: "/" and "run"
            // give "/run/", ready to pass back as a parent.
            return parentGroupName + groupName + "/";
        }

        public void CreateDataset(string groupName, string datasetName, float[,] data)
        {
            var groupId = ThrowOnFailure(H5G.open(_fileId.Value, groupName));

            // A float[3,4] gives dims {3, 4}; .NET stores rectangular arrays row by row, matching
            // HDF5's C order.
            var dims = new ulong[] { (ulong)data.GetLength(0), (ulong)data.GetLength(1) };
            var spaceId = ThrowOnFailure(H5S.create_simple(dims.Length, dims, null));
            var typeId = H5T.NATIVE_FLOAT;
            var dataSetId = ThrowOnFailure(H5D.create(groupId, datasetName, typeId, spaceId));

            // Pinning stops the garbage collector from moving the array while native code reads
            // its address.
            var handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                ThrowOnFailure(H5D.write(dataSetId, typeId, H5S.ALL, H5S.ALL, H5P.DEFAULT, handle.AddrOfPinnedObject()));
            }
            finally
            {
                handle.Free();
            }
            
            // NATIVE_FLOAT is a predefined library type, so only the dataset, space and group are
            // closed.
            ThrowOnFailure(H5D.close(dataSetId));
            ThrowOnFailure(H5S.close(spaceId));
            ThrowOnFailure(H5G.close(groupId));
        }

        public void CreateAttribute(string groupName, string attributeName, string value)
        {
            var groupId = ThrowOnFailure(H5G.open(_fileId.Value, groupName));
            var typeId = ThrowOnFailure(H5T.copy(H5T.C_S1));
            // The fixed-length string type is sized in UTF-8 bytes, not characters: "héllo" needs
            // 6.
            H5T.set_size(typeId, (IntPtr)Encoding.UTF8.GetByteCount(value));
            var spaceId = ThrowOnFailure(H5S.create(H5S.class_t.SCALAR));
            var attributeId = ThrowOnFailure(H5A.create(groupId, attributeName, typeId, spaceId));
            var bytes = Encoding.UTF8.GetBytes(value);
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                ThrowOnFailure(H5A.write(attributeId, typeId, handle.AddrOfPinnedObject()));
            }
            finally
            {
                handle.Free();
            }
            ThrowOnFailure(H5A.close(attributeId));
            ThrowOnFailure(H5S.close(spaceId));
            ThrowOnFailure(H5T.close(typeId));
            ThrowOnFailure(H5G.close(groupId));
        }

        private long ThrowOnFailure(long id)
        {
            // HDF5 calls signal failure with a negative value; any non-negative id or status
            // passes through.
            if (id < 0)
                throw new InvalidOperationException("There was an error.");
            
            return id;
        }

        public void Dispose()
        {
            CloseFile();
        }

        public long GetFileId()
        {
            return _fileId.Value;
        }
    }
}
