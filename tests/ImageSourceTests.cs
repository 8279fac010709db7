/*
 * Checks how ImageSource rescans when Path is assigned: it counts .jpg files in the folder and its
 * subfolders, reports zero for a missing folder and rejects an empty path.
 */
using System;
using System.IO;
using Xunit;

namespace Painter.Tests
{
    /// <summary>
    /// The scan of the picture folder that ImageSource hands to the carousel
    /// </summary>
    public class ImageSourceTests
    {
        [Fact]
        public void PathScansJpgFilesOfAllSubfolders()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            try
            {
                Directory.CreateDirectory(Path.Combine(folder, "sub"));
                File.WriteAllText(Path.Combine(folder, "a.jpg"), "");
                File.WriteAllText(Path.Combine(folder, "sub", "b.jpg"), "");
                // The .png file is not counted, so the expected count of 2 covers only the two
                // .jpg files.
                File.WriteAllText(Path.Combine(folder, "c.png"), "");

                ImageSource source = new ImageSource();
                source.Path = folder;
                Assert.Equal(2, source.Count);

                // Reassigning Path on the same instance must replace the earlier scan, since the
                // count drops from 2 to 0.
                source.Path = Path.Combine(folder, "missing");
                Assert.Equal(0, source.Count);

                Assert.Throws<ArgumentException>(() => source.Path = "");
            }
            finally
            {
                // The recursive delete removes the subfolder and files even when an assertion
                // fails.
                Directory.Delete(folder, true);
            }
        }
    }
}
