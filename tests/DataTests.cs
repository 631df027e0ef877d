// J27: the data utilities as the game calls them: DataSaver under the persistent data path,
// TransformData, MyMathf's Roman numerals.
using Albevo;
using Dalrero.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class DataTests : EngineTest
    {
        [Fact]
        public void DataSaverKeepsFilesDataAndTexturesUnderThePersistentDataPath()
        {
            // Each test starts with an empty data folder of its own, so CreateFile has to make
            // Data/Notes itself, and AppendFile must add to the file rather than replace it for
            // ReadLines to see both lines in order.
            DataSaver.CreateFile("Data/Notes/a.txt", "one\n");
            DataSaver.AppendFile("Data/Notes/a.txt", "two\n");
            Assert.Equal(new[] { "one", "two" }, DataSaver.ReadLines("Data/Notes/a.txt"));
            Assert.True(DataSaver.CopyFile("Data/Notes/a.txt", "Data/Notes/b.txt"));
            // The directory listing is sorted before comparing because its order is not assumed;
            // the path is given with a trailing slash.
            Assert.Equal(new[] { "a.txt", "b.txt" }, DataSaver.GetFileNamesInDirectory("Data/Notes/").OrderBy(n => n));
            // A file in a subfolder makes the delete prove that DeleteDirectory removes nested
            // content, not just an empty folder.
            DataSaver.CreateFile("Data/Notes/Old/c.txt");
            DataSaver.DeleteDirectory("Data/Notes");
            Assert.False(DataSaver.ExistsDirectory("Data/Notes"));

            // A 90° turn about y is chosen so the encrypted round trip further down can be checked
            // by reading back eulerAngle.y.
            var data = new TransformData(new Vector3(1, 2, 3), Quaternion.Euler(0, 90, 0));
            DataSaver.SaveData(data, "Data/Bin/t.dat");
            Assert.Equal(new Vector3(1, 2, 3), DataSaver.LoadData<TransformData>("Data/Bin/t.dat").positon);
            // SaveData must write exactly what ToBytes produces, byte for byte.
            Assert.Equal(DataSaver.ReadBytes("Data/Bin/t.dat"), DataSaver.ToBytes(data));
            // A save file holding anything but the game's data is not read.
            DataSaver.SaveData(new Version(1, 2), "Data/Bin/v.dat");
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => DataSaver.LoadData("Data/Bin/v.dat"));
            DataSaver.EncryptSave(data, "Data/Secret/t.sav");
            // The encrypted file must not show the field name as readable text.
            Assert.DoesNotContain("positon", DataSaver.ReadFile("Data/Secret/t.sav"));
            Assert.Equal(90f, DataSaver.DecryptLoad<TransformData>("Data/Secret/t.sav").eulerAngle.y, 3);
            // A nested JSON object comes back as a Dictionary<string, object>; if it does not, the
            // pattern fails, yields 0 and the assert fails. Convert.ToInt32 accepts whatever boxed
            // number type holds the 2.
            Assert.Equal(2, DataSaver.JsonToDictionaries("{\"a\":{\"b\":2}}")["a"] is Dictionary<string, object> d ? Convert.ToInt32(d["b"]) : 0);

            DataSaver.SaveTexture2D(new Texture2D(4, 2), "Data/Img/t.png");
            Texture2D loaded = DataSaver.LoadTexture2D("Data/Img/t.png");
            // Width and height are compared as one tuple, so a swapped 4×2 also fails.
            Assert.Equal((4, 2), (loaded.width, loaded.height));
            // SaveRenderTexture returns a texture as wide as the render texture and writes the
            // png, which is looked for next under DataPath.
            Assert.Equal(8, DataSaver.SaveRenderTexture(new RenderTexture(8, 8, 24), "Data/Img/r.png").width);
            Assert.True(File.Exists(Path.Combine(DataPath, "Data/Img/r.png")));
        }

        [Fact]
        public void TransformDataRoundTripsThroughJsonAndBytes()
        {
            var source = new GameObject("Source").transform;
            source.position = new Vector3(1, 0, -2);
            source.rotation = Quaternion.Euler(0, 0, 90);
            source.localScale = new Vector3(2, 2, 2);
            var target = new GameObject("Target").transform;
            // The transform goes to JSON, back, to bytes and back again before it is applied, so a
            // loss in any step shows in the three asserts.
            TransformData.FromBytes(TransformData.FromJson(new TransformData(source).ToJson()).ToBytes()).SetTransform(target);
            Assert.Equal(source.position, target.position);
            // The Euler z angle is compared to three digits rather than the quaternion, since
            // float rotation math does not give exact values.
            Assert.Equal(90f, target.rotation.eulerAngles.z, 3);
            Assert.Equal(source.localScale, target.localScale);
        }

        [Fact]
        public void RomanNumeralsConvertBothWays()
        {
            Assert.Equal("MCMXCIV", MyMathf.ToRomanNumerals(1994));
            Assert.Equal(1994, MyMathf.GetRomanValue("MCMXCIV"));
            // The test round-trips every value from 1 to 3999, MMMCMXCIX being the last.
            for (int i = 1; i <= 3999; i++)
            {
                Assert.Equal(i, MyMathf.GetRomanValue(MyMathf.ToRomanNumerals(i)));
            }
            // Values outside 1–3999, such as 0 and 4000, give the string "-1" rather than
            // throwing.
            Assert.Equal("-1", MyMathf.ToRomanNumerals(0));
            Assert.Equal("-1", MyMathf.ToRomanNumerals(4000));
        }

        [Fact]
        public void DataSaverPathsAreSplitAndFoldersMade()
        {
            Assert.Equal(Application.persistentDataPath + "/Data/x.bytes", DataSaver.GetCrossPlatformPath("Data/x.bytes"));
            Assert.Equal("Data/Map/", DataSaver.GetDirectoryPath("Data/Map/level.bytes"));
            Assert.Equal("level.bytes", DataSaver.GetFileName(@"Data\Map\level.bytes"));
            // The last segment is a file name, so only A/B/C is made. The call answers false for a
            // folder that did not yet exist.
            Assert.False(DataSaver.CheckAndCreateDirectory("A/B/C/file.txt"));
            Assert.True(Directory.Exists(Path.Combine(DataPath, "A/B/C")));
            // A missing source makes CopyFile answer false rather than throw.
            Assert.False(DataSaver.CopyFile("A/missing.txt", "A/copy.txt"));
        }
    }
}
