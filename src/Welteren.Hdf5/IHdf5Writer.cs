/*
 * Contract for building an HDF5 file in steps: open a file, add groups, float matrices and string
 * attributes, then close it.
 */
namespace Welteren.Hdf5
{
    public interface IHdf5Writer
    {
        void OpenFile(string fileName);
        void CloseFile();
        string CreateGroup(string parentGroupName, string groupName);
        void CreateDataset(string groupName, string datasetName, float[,] data);
        void CreateAttribute(string groupName, string attributeName, string value);
        void Dispose();
        long GetFileId();
    }
}
