/*
 * Writes the file named by the first argument: group measurements, a 2x3 float dataset, a text
 * attribute.
 */
#:project ../src/Welteren.Hdf5/Welteren.Hdf5.csproj
using Welteren.Hdf5;

var writer = new Hdf5Writer();
writer.OpenFile(args[0]);
var group = writer.CreateGroup("/", "measurements");
writer.CreateDataset(group, "voltages", new float[,] { { 1.5f, 2.5f, 3.5f }, { 4.5f, 5.5f, 6.5f } });
writer.CreateAttribute(group, "unit", "volt");
writer.CloseFile();
