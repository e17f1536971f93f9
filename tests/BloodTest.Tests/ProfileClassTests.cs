/*
 * Checks that ProfileClass values written by section and key survive Save and a fresh Load of the
 * same folder, with the last write to a key winning. Missing keys give the caller's default,
 * passed as a string for int and double reads.
 */
using BloodTest;
using Xunit;

namespace BloodTest.Tests
{
    public class ProfileClassTests : TempFolder
    {
        [Fact]
        public void WrittenSavedAndLoadedAgain_GivesTheSameValues()
        {
            ProfileClass profile = new ProfileClass();
            profile.Load(folder);
            profile.WriteString("設定", "誕生日", "1980/05/20 0:00:00");
            profile.WriteInt("設定", "性別", 0);
            profile.WriteBool("検査記録", "日付昇順", true);
            profile.WriteDouble1("印刷", "Zoom", 87.5);
            // The birthday key is written a second time, and the read below expects only this
            // later value.
            profile.WriteString("設定", "誕生日", "1981/06/21 0:00:00");
            profile.Save("");

            // A new instance loading the same folder must see the saved values.
            ProfileClass loaded = new ProfileClass();
            loaded.Load(folder);
            Assert.Equal("1981/06/21 0:00:00", loaded.ReadString("設定", "誕生日", ""));
            Assert.Equal(0, loaded.ReadInt("設定", "性別", "1"));
            Assert.True(loaded.ReadBool("検査記録", "日付昇順", false));
            Assert.Equal(87.5, loaded.ReadDouble1("印刷", "Zoom", "100.0"));
        }

        [Fact]
        public void AMissingKey_GivesTheDefault()
        {
            ProfileClass profile = new ProfileClass();
            profile.Load(folder);
            // Writing one key must not make the other keys appear, so every read below falls back
            // to its default.
            profile.WriteString("設定", "誕生日", "x");

            Assert.Equal("", profile.ReadString("設定", "プリンター名", ""));
            Assert.Equal(10, profile.ReadInt("印刷", "検査件数", "10"));
            Assert.False(profile.ReadBool("検査記録", "日付昇順", false));
            Assert.Equal(100.0, profile.ReadDouble1("印刷", "Zoom", "100.0"));
        }
    }
}
