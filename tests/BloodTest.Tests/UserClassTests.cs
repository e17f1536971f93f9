/*
 * Checks UserClass's five user slots. GetDocumentPath maps currentUser 0 to 4 onto folders user1
 * to user5, stores the path and creates the folder. GetList gives the named users in slot order,
 * or slot 0 alone when no user is named.
 */
using System.IO;
using BloodTest;
using Xunit;

namespace BloodTest.Tests
{
    public class UserClassTests
    {
        [Fact]
        public void GetDocumentPath_GivesUser1ToUser5InTheDataFolder()
        {
            UserClass user = new UserClass();
            for (int i = 0; i < 5; i++) {
                user.currentUser = i;
                string path = user.GetDocumentPath();

                // For example, currentUser 2 gives the folder "user3".
                Assert.Equal(Path.Combine(UserClass.GetSaveFolderPath(), "血液検査記録", "user" + (i + 1)), path);
                Assert.Equal(path, user.documentPath);
                Assert.True(Directory.Exists(path));
            }
        }

        [Fact]
        public void GetList_GivesTheNamedUsers_OrTheFirstWhenNoneIsNamed()
        {
            UserClass user = new UserClass();
            Assert.Equal(0, user.DataCount);
            // With no user named, DataCount is 0, yet the list still holds one entry for slot 0.
            UserClass.UserData only = Assert.Single(user.GetList());
            Assert.Equal(0, only.Id);

            user.userData[1].UserName = "花子";
            user.userData[3].UserName = "太郎";
            Assert.Equal(2, user.DataCount);
            // Slots 1 and 3 are named, so the list holds exactly those Ids in index order.
            Assert.Equal(new[] { 1, 3 }, user.GetList().ConvertAll(x => x.Id));
            Assert.Equal("花子", user.GetList()[0].Name);
        }
    }
}
