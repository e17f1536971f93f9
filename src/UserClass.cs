namespace BloodTest {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// ユーザー（5人まで）: names and the current user, kept in the shared settings file.
    /// </summary>
    public class UserClass
    {
        public static string folderName = "血液検査記録";
        public MainWindow mainWindow;
        public int currentUser;
        public string documentPath;
        public UserData[] userData = new UserData[5];

        public class UserData
        {
            public int Id { get; set; }
            public string UserName { get; set; } = "";
            /// <summary>
            /// The shown text; an unnamed user shows as ユーザー1 to ユーザー5.
            /// </summary>
            public string Name
            {
                get { return UserName != "" ? UserName : "ユーザー" + (Id + 1); }
            }
        }

        public UserClass()
        {
            for (int i = 0; i < userData.Length; i++) {
                userData[i] = new UserData { Id = i };
            }
        }

        /// <summary>
        /// The Documents folder, where the data folder 血液検査記録 lives.
        /// </summary>
        public static string GetSaveFolderPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }

        /// <summary>
        /// The number of users that have a name.
        /// </summary>
        public int DataCount
        {
            get { return userData.Count(x => x.UserName != ""); }
        }

        /// <summary>
        /// The users that have a name, or the first user when none has.
        /// </summary>
        public List<UserData> GetList()
        {
            List<UserData> lst = userData.Where(x => x.UserName != "").ToList();
            if (lst.Count == 0) lst.Add(userData[0]);
            return lst;
        }

        /// <summary>
        /// Documents\血液検査記録\user1 to user5 for currentUser 0 to 4; the folder is created.
        /// </summary>
        public string GetDocumentPath()
        {
            documentPath = Path.Combine(GetSaveFolderPath(), folderName, "user" + (currentUser + 1));
            Directory.CreateDirectory(documentPath);
            return documentPath;
        }

        public void Load()
        {
            ProfileClass pf = mainWindow.SettingFile;
            currentUser = pf.ReadInt("ユーザー設定", "currentUser", "0");
            for (int i = 0; i < userData.Length; i++) {
                userData[i].UserName = pf.ReadString("ユーザー設定", "ユーザー名" + (i + 1), "");
            }
        }

        public void Save()
        {
            ProfileClass pf = mainWindow.SettingFile;
            pf.WriteInt("ユーザー設定", "currentUser", currentUser);
            for (int i = 0; i < userData.Length; i++) {
                pf.WriteString("ユーザー設定", "ユーザー名" + (i + 1), userData[i].UserName);
            }
            pf.Save("");
        }
    }
}
