/*
 * These xUnit tests cover five areas: the face bank adding, matching and forgetting faces, people
 * saved and read back, lookup of the groups that ship with the program, the visit log, and the
 * person popup deleting a sample. Every test gets a fresh, empty folder in Program.saveDir from
 * the constructor, and Dispose removes it, so no files written by one test can be seen by another.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;

namespace SmartEye.Tests
{
    // One class, so that the tests, which share Program's settings, run one after the other.
    public class SmartEyeTests : IDisposable
    {
        public SmartEyeTests()
        {
            // Guid "N" format is 32 hex digits with no hyphens, and the trailing separator makes
            // the path end like a folder.
            Program.saveDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        }

        public void Dispose()
        {
            // The existence check covers tests that leave the folder unwritten, since
            // Directory.Delete throws on a missing folder; true removes everything inside it.
            if (Directory.Exists(Program.saveDir)) Directory.Delete(Program.saveDir, true);
        }

        /// <summary>A gray ramp, left to right or top to bottom: the two are unrelated.</summary>
        private static Bitmap Picture(bool horizontal)
        {
            var bmp = new Bitmap(64, 64);
            for (int y = 0; y < 64; y++)
                for (int x = 0; x < 64; x++)
                {
                    // Four steps per pixel keep values within FromArgb's 0–255 range, e.g.
                    // coordinate 63 gives 252.
                    int v = (horizontal ? x : y) * 4;
                    bmp.SetPixel(x, y, Color.FromArgb(v, v, v));
                }
            return bmp;
        }

        [Fact]
        public void FaceBankAddsNewFacesMatchesThemAndForgetsDeletedSamples()
        {
            var bank = new FaceBank();
            // With the last argument false and nothing stored, the result has an empty id and a
            // non-empty error.
            Facial empty = bank.Recognize(Picture(true), true, false);
            Assert.Equal("", empty.personID);
            Assert.NotEqual("", empty.error);

            // With the last argument true, the unmatched face becomes a new person holding exactly
            // one sample file.
            Facial added = bank.Recognize(Picture(true), true, true);
            string[] samples = Directory.GetFiles(Path.Combine(Program.saveDir, added.personID, "sample"));
            Assert.Single(samples);

            Facial same = bank.Recognize(Picture(true), true, false);
            Assert.Equal(added.personID, same.personID);
            Assert.True(same.percent >= Program.percent);
            Assert.Equal(samples[0], same.similarPath);

            // The perpendicular ramp scores below the threshold and is stored under a different
            // id.
            Facial other = bank.Recognize(Picture(false), true, true);
            Assert.True(other.percent < Program.percent);
            Assert.NotEqual(added.personID, other.personID);

            File.Delete(samples[0]);
            // The bank is expected to notice the deleted file on the next call and no longer
            // return the old person.
            Assert.NotEqual(added.personID, bank.Recognize(Picture(true), true, false).personID);
        }

        [Fact]
        public void SavedPersonComesBackAndUnknownIsNull()
        {
            var person = new Person { personID = "p1", fullName = "An", personGroup_id = "watch", avatar = "a.jpg", count = 3, lastAppear = new DateTime(2026, 1, 2, 3, 4, 5) };
            person.Save();
            // Comparing the serialized forms checks every serialized field at once, lastAppear
            // included.
            Assert.Equal(JsonConvert.SerializeObject(person), JsonConvert.SerializeObject(PersonMgr.GetPerson("p1")));
            Assert.Null(PersonMgr.GetPerson("p2"));
        }

        [Fact]
        public void ShippedGroupsAreFoundAndUnknownIsNull()
        {
            // These groups are expected to exist even though this test's folder starts empty.
            PersonGroup watch = PersonGroupMgr.GetPersonGroup("watch");
            Assert.False(watch.ignore);
            Assert.True(watch.warning);
            Assert.Equal("#FFC0C0", watch.color);
            Assert.True(PersonGroupMgr.GetPersonGroup("staff").ignore);
            Assert.Null(PersonGroupMgr.GetPersonGroup("nobody"));
        }

        [Fact]
        public void SavedVisitsAreLoggedInOrder()
        {
            // Each Save is expected to add one JSON line to appear.log, in call order.
            new Appear { personID = "a" }.Save();
            new Appear { personID = "b" }.Save();
            string[] lines = File.ReadAllLines(Path.Combine(Program.saveDir, "appear.log"));
            Assert.Equal(new[] { "a", "b" }, lines.Select(line => JsonConvert.DeserializeObject<Appear>(line).personID));
        }

        [Fact]
        public void PopupDeleteSampleRemovesFileTileAndMatch()
        {
            var bank = new FaceBank();
            var person = new Person { personID = bank.Recognize(Picture(true), false, true).personID };
            string sample = Directory.GetFiles(Path.Combine(Program.saveDir, person.personID, "sample"))[0];
            PopupPerson popup = PopupPerson.GetInstance();
            // Starting at -1 makes the asserts fail if the Shown handler never runs.
            int before = -1, after = -1;
            // ShowDialog blocks until the form closes, so the checks run inside Shown, and Close
            // lets ShowDialog return.
            popup.Shown += (s, e) =>
            {
                before = popup.Controls.Find("UCsample", true).Length;
                popup.DeleteSample(sample);
                after = popup.Controls.Find("UCsample", true).Length;
                popup.Close();
            };
            popup.ShowDialog(person);

            Assert.Equal(1, before);
            Assert.Equal(0, after);
            Assert.False(File.Exists(sample));
            // Deleting the sample through the popup also leaves the bank with no match for the
            // picture.
            Assert.Equal("", bank.Recognize(Picture(true), false, false).personID);
        }
    }
}
