/*
 * Maps each KnownFolder value to the Windows known-folder GUID (KNOWNFOLDERID) that identifies it;
 * shell APIs such as SHGetKnownFolderPath take this GUID in place of a path. Callers pick a folder
 * from the enum and pass it to VistaKnownFolderGuid. That method keeps no state, builds a fresh
 * Guid from a string literal on every call, and throws for any value that has no case.
 * Known-folder IDs are a Vista-and-later shell feature; earlier Windows versions offer only
 * CSIDL-based folders, such as those behind Environment.SpecialFolder.
 */
using System;

namespace Torrora.Application.Utilities.FileSystem
{
    /// <summary>
    // Provides list of Known Folders in Windows Vista.
    // Each member of KnownFolder contains the GUID for a known folder. For more information about each folder, see the MSDN documentation.
    /// </summary>
    public static class VistaFolders
    {        
        /// <summary>
        /// Members take implicit ordinals from 0 in declaration order (AddNewPrograms is 0,
        /// AdminTools is 1, and so on). Inserting a member in the middle renumbers everything after
        /// it, so any stored or cast integer would then map to a different folder. The order is
        /// only loosely alphabetical (SEARCH_CSC and SEARCH_MAPI sit before SearchHome) and has no
        /// effect on lookup, which matches by member in the switch.
        /// </summary>
        public enum KnownFolder
        {
            AddNewPrograms,
            AdminTools,
            AppUpdates,
            CDBurning,
            ChangeRemovePrograms,
            CommonAdminTools,
            CommonOEMLinks,
            CommonPrograms,
            CommonStartMenu,
            CommonStartup,
            CommonTemplates,
            ComputerFolder,
            ConflictFolder,
            ConnectionsFolder,
            Contacts,
            ControlPanelFolder,
            Cookies,
            Desktop,
            Documents,
            Downloads,
            Favorites,
            Fonts,
            Games,
            GameTasks,
            History,
            InternetCache,
            InternetFolder,
            Links,
            LocalAppData,
            LocalAppDataLow,
            LocalizedResourcesDir,
            Music,
            NetHood,
            NetworkFolder,
            OriginalImages,
            PhotoAlbums,
            Pictures,
            Playlists,
            PrintersFolder,
            PrintHood,
            Profile,
            ProgramData,
            ProgramFiles,
            ProgramFilesX64,
            ProgramFilesX86,
            ProgramFilesCommon,
            ProgramFilesCommonX64,
            ProgramFilesCommonX86,
            Programs,
            Public,
            PublicDesktop,
            PublicDocuments,
            PublicDownloads,
            PublicGameTasks,
            PublicMusic,
            PublicPictures,
            PublicVideos,
            QuickLaunch,
            Recent,
            RecycleBinFolder,
            ResourceDir,
            RoamingAppData,
            SampleMusic,
            SamplePictures,
            SamplePlaylists,
            SampleVideos,
            SavedGames,
            SavedSearches,
            SEARCH_CSC,
            SEARCH_MAPI,
            SearchHome,
            SendTo,
            SidebarDefaultParts,
            SidebarParts,
            StartMenu,
            Startup,
            SyncManagerFolder,
            SyncResultsFolder,
            SyncSetupFolder,
            System,
            SystemX86,
            Templates,
            TreeProperties,
            UserProfiles,
            UsersFiles,
            Videos,
            Windows
        }

        /// <summary>
        /// Finds the GUID by matching the member in a switch; each case parses its literal with the
        /// Guid(string) constructor. That constructor accepts hex digits in either case, so the
        /// mixed upper- and lower-case literals below all parse the same way. Guid is a value type,
        /// so each caller gets its own copy.
        /// </summary>
        public static Guid VistaKnownFolderGuid(KnownFolder knownFolder)
        {
            switch (knownFolder)
            {
                // Cases follow the enum's declaration order one for one. An enum member added
                // without a case still compiles without warning and reaches the throw at run time.
                case KnownFolder.AddNewPrograms:
                    return new Guid("de61d971-5ebc-4f02-a3a9-6c82895e5c04");
                case KnownFolder.AdminTools:
                    return new Guid("724EF170-A42D-4FEF-9F26-B60E846FBA4F");
                case KnownFolder.AppUpdates:
                    return new Guid("a305ce99-f527-492b-8b1a-7e76fa98d6e4");
                case KnownFolder.CDBurning:
                    return new Guid("9E52AB10-F80D-49DF-ACB8-4330F5687855");
                case KnownFolder.ChangeRemovePrograms:
                    return new Guid("df7266ac-9274-4867-8d55-3bd661de872d");
                case KnownFolder.CommonAdminTools:
                    return new Guid("D0384E7D-BAC3-4797-8F14-CBA229B392B5");
                case KnownFolder.CommonOEMLinks:
                    return new Guid("C1BAE2D0-10DF-4334-BEDD-7AA20B227A9D");
                case KnownFolder.CommonPrograms:
                    return new Guid("0139D44E-6AFE-49F2-8690-3DAFCAE6FFB8");
                case KnownFolder.CommonStartMenu:
                    return new Guid("A4115719-D62E-491D-AA7C-E74B8BE3B067");
                case KnownFolder.CommonStartup:
                    return new Guid("82A5EA35-D9CD-47C5-9629-E15D2F714E6E");
                case KnownFolder.CommonTemplates:
                    return new Guid("B94237E7-57AC-4347-9151-B08C6C32D1F7");
                // ComputerFolder, ConflictFolder, ConnectionsFolder, ControlPanelFolder and the
                // other …Folder entries name virtual shell folders. Their GUIDs identify them to
                // the shell, but they have no file-system path, so asking the shell for a path
                // fails instead of returning a directory.
                case KnownFolder.ComputerFolder:
                    return new Guid("0AC0837C-BBF8-452A-850D-79D08E667CA7");
                case KnownFolder.ConflictFolder:
                    return new Guid("4bfefb45-347d-4006-a5be-ac0cb0567192");
                case KnownFolder.ConnectionsFolder:
                    return new Guid("6F0CD92B-2E97-45D1-88FF-B0D186B8DEDD");
                case KnownFolder.Contacts:
                    return new Guid("56784854-C6CB-462b-8169-88E350ACB882");
                case KnownFolder.ControlPanelFolder:
                    return new Guid("82A74AEB-AEB4-465C-A014-D097EE346D63");
                case KnownFolder.Cookies:
                    return new Guid("2B0F765D-C0E9-4171-908E-08A611B84FF6");
                // Desktop, Documents, Downloads, Music, Pictures, Videos and similar entries are
                // the current user's folders. A user can relocate them, and the GUID stays valid
                // where a hard-coded path would not.
                case KnownFolder.Desktop:
                    return new Guid("B4BFCC3A-DB2C-424C-B029-7FE99A87C641");
                case KnownFolder.Documents:
                    return new Guid("FDD39AD0-238F-46AF-ADB4-6C85480369C7");
                case KnownFolder.Downloads:
                    return new Guid("374DE290-123F-4565-9164-39C4925E467B");
                case KnownFolder.Favorites:
                    return new Guid("1777F761-68AD-4D8A-87BD-30B759FA33DD");
                case KnownFolder.Fonts:
                    return new Guid("FD228CB7-AE11-4AE3-864C-16F3910AB8FE");
                case KnownFolder.Games:
                    return new Guid("CAC52C1A-B53D-4edc-92D7-6B2E8AC19434");
                case KnownFolder.GameTasks:
                    return new Guid("054FAE61-4DD8-4787-80B6-090220C4B700");
                case KnownFolder.History:
                    return new Guid("D9DC8A3B-B784-432E-A781-5A1130A75963");
                case KnownFolder.InternetCache:
                    return new Guid("352481E8-33BE-4251-BA85-6007CAEDCF9D");
                case KnownFolder.InternetFolder:
                    return new Guid("4D9F7874-4E0C-4904-967B-40B0D20C3E4B");
                case KnownFolder.Links:
                    return new Guid("bfb9d5e0-c6a9-404c-b2b2-ae6db6af4968");
                // LocalAppData, LocalAppDataLow and RoamingAppData are per-user folders. The Low
                // variant is the location that processes running at low integrity level can write
                // to.
                case KnownFolder.LocalAppData:
                    return new Guid("F1B32785-6FBA-4FCF-9D55-7B8E7F157091");
                case KnownFolder.LocalAppDataLow:
                    return new Guid("A520A1A4-1780-4FF6-BD18-167343C5AF16");
                case KnownFolder.LocalizedResourcesDir:
                    return new Guid("2A00375E-224C-49DE-B8D1-440DF7EF3DDC");
                case KnownFolder.Music:
                    return new Guid("4BD8D571-6D19-48D3-BE97-422220080E43");
                case KnownFolder.NetHood:
                    return new Guid("C5ABBF53-E17F-4121-8900-86626FC2C973");
                case KnownFolder.NetworkFolder:
                    return new Guid("D20BEEC4-5CA8-4905-AE3B-BF251EA09B53");
                case KnownFolder.OriginalImages:
                    return new Guid("2C36C0AA-5812-4b87-BFD0-4CD0DFB19B39");
                case KnownFolder.PhotoAlbums:
                    return new Guid("69D2CF90-FC33-4FB7-9A0C-EBB0F0FCB43C");
                case KnownFolder.Pictures:
                    return new Guid("33E28130-4E1E-4676-835A-98395C3BC3BB");
                case KnownFolder.Playlists:
                    return new Guid("DE92C1C7-837F-4F69-A3BB-86E631204A23");
                case KnownFolder.PrintersFolder:
                    return new Guid("76FC4E2D-D6AD-4519-A663-37BD56068185");
                case KnownFolder.PrintHood:
                    return new Guid("9274BD8D-CFD1-41C3-B35E-B13F55A758F4");
                case KnownFolder.Profile:
                    return new Guid("5E6C858F-0E22-4760-9AFE-EA3317B67173");
                // ProgramData is the machine-wide data folder, the same one
                // Environment.SpecialFolder.CommonApplicationData resolves to on Vista and later.
                // ConstantFolders builds its shared paths from that enum value, not from this
                // GUID.
                case KnownFolder.ProgramData:
                    return new Guid("62AB5D82-FDC1-4DC3-A9DD-070D1D495D97");
                // ProgramFiles and ProgramFilesCommon resolve according to the bitness of the
                // calling process, while the X64 and X86 variants each name one fixed location.
                // The X64 IDs are not supported for 32-bit processes, where the shell reports no
                // path for them.
                case KnownFolder.ProgramFiles:
                    return new Guid("905e63b6-c1bf-494e-b29c-65b732d3d21a");
                case KnownFolder.ProgramFilesX64:
                    return new Guid("6D809377-6AF0-444b-8957-A3773F02200E");
                case KnownFolder.ProgramFilesX86:
                    return new Guid("7C5A40EF-A0FB-4BFC-874A-C0F2E0B9FA8E");
                case KnownFolder.ProgramFilesCommon:
                    return new Guid("F7F1ED05-9F6D-47A2-AAAE-29D317C6F066");
                case KnownFolder.ProgramFilesCommonX64:
                    return new Guid("6365D5A7-0F0D-45E5-87F6-0DA56B6A4F7D");
                case KnownFolder.ProgramFilesCommonX86:
                    return new Guid("DE974D24-D9C6-4D3E-BF91-F4455120B917");
                case KnownFolder.Programs:
                    return new Guid("A77F5D77-2E2B-44C3-A6A2-ABA601054A51");
                // Public and the Public* entries name folders shared by all users, as opposed to
                // the per-user Desktop, Documents, Music and similar entries above.
                case KnownFolder.Public:
                    return new Guid("DFDF76A2-C82A-4D63-906A-5644AC457385");
                case KnownFolder.PublicDesktop:
                    return new Guid("C4AA340D-F20F-4863-AFEF-F87EF2E6BA25");
                case KnownFolder.PublicDocuments:
                    return new Guid("ED4824AF-DCE4-45A8-81E2-FC7965083634");
                case KnownFolder.PublicDownloads:
                    return new Guid("3D644C9B-1FB8-4f30-9B45-F670235F79C0");
                case KnownFolder.PublicGameTasks:
                    return new Guid("DEBF2536-E1A8-4c59-B6A2-414586476AEA");
                case KnownFolder.PublicMusic:
                    return new Guid("3214FAB5-9757-4298-BB61-92A9DEAA44FF");
                case KnownFolder.PublicPictures:
                    return new Guid("B6EBFB86-6907-413C-9AF7-4FC2ABF07CC5");
                case KnownFolder.PublicVideos:
                    return new Guid("2400183A-6185-49FB-A2D8-4A392A602BA3");
                case KnownFolder.QuickLaunch:
                    return new Guid("52a4f021-7b75-48a9-9f6b-4b87a210bc8f");
                case KnownFolder.Recent:
                    return new Guid("AE50C081-EBD2-438A-8655-8A092E34987A");
                case KnownFolder.RecycleBinFolder:
                    return new Guid("B7534046-3ECB-4C18-BE4E-64CD4CB7D6AC");
                case KnownFolder.ResourceDir:
                    return new Guid("8AD10C31-2ADB-4296-A8F7-E4701232C972");
                case KnownFolder.RoamingAppData:
                    return new Guid("3EB685DB-65F9-4CF6-A03A-E3EF65729F3D");
                // The Sample* IDs name folders of bundled sample media. As with any known folder,
                // the folder behind an ID may not exist on a given installation.
                case KnownFolder.SampleMusic:
                    return new Guid("B250C668-F57D-4EE1-A63C-290EE7D1AA1F");
                case KnownFolder.SamplePictures:
                    return new Guid("C4900540-2379-4C75-844B-64E6FAF8716B");
                case KnownFolder.SamplePlaylists:
                    return new Guid("15CA69B3-30EE-49C1-ACE1-6B5EC372AFB5");
                case KnownFolder.SampleVideos:
                    return new Guid("859EAD94-2E85-48AD-A71A-0969CB56A6CD");
                case KnownFolder.SavedGames:
                    return new Guid("4C5C32FF-BB9D-43b0-B5B4-2D72E54EAAA4");
                case KnownFolder.SavedSearches:
                    return new Guid("7d1d3a04-debb-4115-95cf-2f29da2920da");
                // SEARCH_CSC, SEARCH_MAPI and SearchHome are virtual search locations with no
                // file-system path.
                case KnownFolder.SEARCH_CSC:
                    return new Guid("ee32e446-31ca-4aba-814f-a5ebd2fd6d5e");
                case KnownFolder.SEARCH_MAPI:
                    return new Guid("98ec0e18-2098-4d44-8644-66979315a281");
                case KnownFolder.SearchHome:
                    return new Guid("190337d1-b8ca-4121-a639-6d472d16972a");
                case KnownFolder.SendTo:
                    return new Guid("8983036C-27C0-404B-8F08-102D10DCFD74");
                case KnownFolder.SidebarDefaultParts:
                    return new Guid("7B396E54-9EC5-4300-BE0A-2482EBAE1A26");
                case KnownFolder.SidebarParts:
                    return new Guid("A75D362E-50FC-4fb7-AC2C-A8BEAA314493");
                case KnownFolder.StartMenu:
                    return new Guid("625B53C3-AB48-4EC1-BA1F-A1EF4146FC19");
                case KnownFolder.Startup:
                    return new Guid("B97D20BB-F46A-4C97-BA10-5E3608430854");
                case KnownFolder.SyncManagerFolder:
                    return new Guid("43668BF8-C14E-49B2-97C9-747784D784B7");
                case KnownFolder.SyncResultsFolder:
                    return new Guid("289a9a43-be44-4057-a41b-587a76d7e7f9");
                case KnownFolder.SyncSetupFolder:
                    return new Guid("0F214138-B1D3-4a90-BBA9-27CBC0C5389A");
                // System and SystemX86 differ in the same way as the Program Files pair: on 64-bit
                // Windows, SystemX86 names the folder that holds the 32-bit system binaries.
                case KnownFolder.System:
                    return new Guid("1AC14E77-02E7-4E5D-B744-2EB1AE5198B7");
                case KnownFolder.SystemX86:
                    return new Guid("D65231B0-B2F1-4857-A4CE-A8E7C6EA7D27");
                case KnownFolder.Templates:
                    return new Guid("A63293E8-664E-48DB-A079-DF759E0509F7");
                case KnownFolder.TreeProperties:
                    return new Guid("5b3749ad-b49f-49c1-83eb-15370fbd4882");
                // UserProfiles is the parent folder that holds every user's profile, while Profile
                // names the current user's own profile folder.
                case KnownFolder.UserProfiles:
                    return new Guid("0762D272-C50A-4BB0-A382-697DCD729B80");
                case KnownFolder.UsersFiles:
                    return new Guid("f3ce0f7c-4901-4acc-8648-d5d44b04ef8f");
                case KnownFolder.Videos:
                    return new Guid("18989B1D-99B5-455B-841C-AB7C74E4DDFC");
                case KnownFolder.Windows:
                    return new Guid("F38BF404-1D43-42F2-9305-67DE0B28FC23");
            }
            // Reached only for values outside the declared members, e.g. (KnownFolder)1000. The
            // string names the method's parameter and becomes the exception's ParamName.
            throw new ArgumentOutOfRangeException("knownFolder");
        }
    }
}
