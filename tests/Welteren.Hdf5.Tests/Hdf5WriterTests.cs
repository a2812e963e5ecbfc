/*
 * Tests Hdf5Writer by writing through it into a temp file, then reading that file back with
 * PureHDF. Each test hands a lambda to Write, which opens the file, runs the lambda, disposes the
 * writer, copies the bytes into memory and deletes the file.
 */
using System;
using System.IO;
using PureHDF;
using PureHDF.VOL.Native;
using Xunit;

namespace Welteren.Hdf5.Tests
{
    public class Hdf5WriterTests
    {
        // Opens what the disposed writer left on disk.
        private static NativeFile Write(Action<Hdf5Writer> write)
        {
            var fileName = Path.GetTempFileName();
            // The file is only read after this block ends, so the checks see what the writer left
            // after disposal.
            using (var writer = new Hdf5Writer())
            {
                writer.OpenFile(fileName);
                write(writer);
            }
            // The bytes are read before deleting, so the returned file does not depend on the path
            // on disk.
            var bytes = File.ReadAllBytes(fileName);
            File.Delete(fileName);
            return H5File.Open(new MemoryStream(bytes));
        }

        [Fact]
        public void CreateGroup_NestsGroupsAndReturnsTheirPaths()
        {
            using var file = Write(writer =>
            {
                Assert.Equal("/a/", writer.CreateGroup("/", "a"));
                // The path returned for a, with its trailing slash, is passed back as the parent
                // to nest b under a.
                Assert.Equal("/a/b/", writer.CreateGroup("/a/", "b"));
            });
            // PureHDF is given a path relative to the root, without a leading slash.
            Assert.Equal("b", file.Group("a/b").Name);
        }

        [Fact]
        public void CreateDataset_WritesShapeAndValues()
        {
            var data = new float[,] { { 1.5f, 2f, 3f }, { 4f, 5f, -6.25f } };
            using var file = Write(writer => writer.CreateDataset("/", "d", data));
            var dataset = file.Dataset("d");
            Assert.Equal(new ulong[] { 2, 3 }, dataset.Space.Dimensions);
            Assert.Equal(data, dataset.Read<float[,]>());
        }

        [Fact]
        public void CreateAttribute_WritesTheText()
        {
            using var file = Write(writer => writer.CreateAttribute("/", "unit", "volt"));
            Assert.Equal("volt", file.Attribute("unit").Read<string>());
        }

        [Fact]
        public void RefusedCalls_ThrowAndLeaveTheWriterUsable()
        {
            // The returned file is disposed unread, since only the assertions inside the lambda
            // matter.
            Write(writer =>
            {
                // OpenFile is called again while a file is open, on a path under a random
                // directory name.
                Assert.Throws<InvalidOperationException>(() => writer.OpenFile(Path.Combine(Path.GetRandomFileName(), "f.h5")));
                // The parent /missing/ was never created.
                Assert.Throws<InvalidOperationException>(() => writer.CreateGroup("/missing/", "a"));
                Assert.Equal("/a/", writer.CreateGroup("/", "a"));
            }).Dispose();
        }
    }
}
