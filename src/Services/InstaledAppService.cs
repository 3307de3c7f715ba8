/*
 * Builds a list of installed desktop and Store applications with launchable .exe paths. It
 * combines the registry's uninstall entries with Start Menu shortcuts and with scans of install
 * folders. getInstallApp sets the order: registry entries are loaded into registryList and copied
 * into fullinstallApp. They are then matched against shortcut-derived entries and moved into
 * installApp once they carry at least one exe path. The lists share the same InstalledAppDto
 * objects, so renaming an entry or adding exe paths through one list shows through the others.
 * Duplicates by key and entries inside System32 are dropped last.
 */
using LockyWinBlocker.Models.dto;
using LockyWinBlocker.util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LockyWinBlocker.Services
{
    class InstaledAppService
    {

        /// <summary>
        /// Shared Start Menu Programs folder on the system drive; getPrograms scans only its top
        /// level, and the subfolder passes match names found under it.
        /// </summary>
        private string startDirectory;
        /// <summary>
        /// Result list: shortcut-derived entries, registry entries that gained an exe path, and
        /// Store apps.
        /// </summary>
        private List<InstalledAppDto> installApp;
        /// <summary>
        /// Registry entries not yet moved into installApp; null until addRegList runs, so every
        /// method that walks it depends on getInstallApp's loading step having run first.
        /// </summary>
        private List<InstalledAppDto> registryList;
        /// <summary>
        /// Every registry entry as first loaded plus added Store apps, filled before registryList
        /// starts shrinking.
        /// </summary>
        private List<InstalledAppDto> fullinstallApp;

        public InstaledAppService()
        {
            // Uses the root of the system drive, so "C:" gives "C:\" and the shared Start Menu
            // folder under ProgramData on that drive.
            string path = Environment.GetEnvironmentVariable("SystemDrive") + @"\";
            startDirectory = path + @"ProgramData\Microsoft\Windows\Start Menu\Programs";
            installApp = new List<InstalledAppDto>();
            registryList = null;
            fullinstallApp = new List<InstalledAppDto>();



        }

        public List<InstalledAppDto> getAppList()
        {
            return installApp;
        }

        public List<InstalledAppDto> getFullAppList()
        {
            return fullinstallApp;
        }

        /// <summary>
        /// Appends each Store app whose key is not already in installApp to both lists; an added
        /// app joins installApp at once, so a key repeated inside winStoreList is added only once.
        /// </summary>
        public void addwinStoreList(List<InstalledAppDto> winStoreList)
        {
            bool didnotAdd = true;


            foreach (InstalledAppDto app in winStoreList)
            {
                didnotAdd = true;
                foreach (InstalledAppDto source in installApp)
                {

                    if (source.key == app.key)
                    {
                        didnotAdd = false;
                        break;
                    }


                }
                if (didnotAdd == false) continue;

                installApp.Add(app);
                fullinstallApp.Add(app);

            }


        }

        public void addRegList(List<InstalledAppDto> reglist)
        {
            registryList = reglist;
        }

        /// <summary>
        /// Pairs each shortcut-derived app with the first registry entry whose display name
        /// contains its name or is contained in it, ignoring case, e.g. "Notepad++" and "Notepad++
        /// (64-bit x64)". The app takes the registry name and the entry leaves registryList, so
        /// addtoList will not add that program a second time.
        /// </summary>
        public void removeDuplicate()
        {
            bool didnotAdd = true;



            foreach (InstalledAppDto app in installApp)
            {
                didnotAdd = true;
                foreach (InstalledAppDto source in registryList)
                {

                    if (source.DisplayName.ToLower().Contains(app.DisplayName.ToLower())
                        || app.DisplayName.ToLower().Contains(source.DisplayName.ToLower())
                        )
                    {
                        app.DisplayName = source.DisplayName;
                        // The removal from the list being enumerated is followed at once by the
                        // break below, so the enumerator is not advanced after the change.
                        registryList.Remove(source);
                        didnotAdd = false;
                    }
                    if (didnotAdd == false) break;


                }

            }




        }
        /// <summary>
        /// Both lists are cleared together, and only when installApp holds something.
        /// </summary>
        public void clearList()
        {
            if (installApp.Count > 0)
            {
                installApp.Clear();
                fullinstallApp.Clear();
            }
        }

        /// <summary>
        /// Moves every remaining registry entry that already has at least one exe path into
        /// installApp; the loop walks a ToList copy because entries are removed from registryList
        /// as it goes.
        /// </summary>
        public void addtoList()
        {


            foreach (InstalledAppDto app in registryList.ToList())
            {
                if (app.exePath.Count > 0 )
                {
                    installApp.Add(app);
                    registryList.Remove(app);

                }
            }
        }
        /// <summary>
        /// Copies the current registry entries into fullinstallApp; getInstallApp calls it before
        /// any removal so the full list keeps every loaded entry.
        /// </summary>
        public void addtoFullList()
        {

            foreach (InstalledAppDto app in registryList.ToList())
            {
                fullinstallApp.Add(app);

            }
            }

        /// <summary>
        /// Adds an entry for each file directly in startDirectory whose shortcut target has an .exe
        /// extension, named after the shortcut file without its extension. Targets that come back
        /// as "" are skipped.
        /// </summary>
        public void getPrograms()
        {
            string workpath = "";
            string linkpath = "";



            foreach (string dir in Directory.EnumerateFiles(startDirectory))
            {

                linkpath = stringHelperServices.GetShortcutTarget(dir);
                if (linkpath != "" && Path.GetExtension(linkpath).ToLower().Contains(".exe"))
                {
                    workpath = Path.GetDirectoryName(linkpath);
                    var newPackage = new InstalledAppDto(Path.GetFileNameWithoutExtension(dir).Trim(), workpath, linkpath);
                    installApp.Add(newPackage);
                }
                





            }

        }



        /// <summary>
        /// Matches names from extractStore to registry entries, then collects exe targets from the
        /// shortcuts in each matched entry's startDir.
        /// </summary>
        public void getfromStartProgramsDict()
        {
            List<InstalledAppDto> programDir = new List<InstalledAppDto>();
            InstalledAppDto tmpInstalled;
            string linkpath = "";
            foreach (string dirname in stringHelperServices.extractStore(startDirectory))
            {
                tmpInstalled = stringHelperServices.IsDirNameinList(registryList,dirname);
                if(tmpInstalled!=null)
                    programDir.Add(tmpInstalled);
            }
                       

            string dirPath = "";
            foreach (InstalledAppDto item in programDir)
            {
                foreach (string dir in Directory.EnumerateFiles(item.startDir))
                {
                    linkpath = stringHelperServices.GetShortcutTarget(dir);
                    // Falls back to GetShortcutInfo when GetShortcutTarget yields nothing.
                    if (linkpath == "")
                        linkpath = stringHelperServices.GetShortcutInfo(dir);
                    
                    if (linkpath != "")
                    {
                        if (Path.GetExtension(linkpath).ToLower().Contains(".exe") && !stringHelperServices.DisallowFileName(linkpath) )
                        {



                            // With a known install location a target counts only when its folder
                            // lies under it: for InstallLocation "C:\Program Files\App\" the
                            // target "C:\Program Files\App\bin\app.exe" gives "c:\program
                            // files\app\bin\", which contains it.
                            if (item.InstallLocation != "")
                            {
                                dirPath = Path.GetDirectoryName(linkpath);
                                // The trailing backslash lets a target sitting directly in the
                                // install folder match a location ending with one, e.g.
                                // "C:\Program Files\App" becomes "C:\Program Files\App\".
                                if (!dirPath.EndsWith(@"\"))
                                {
                                    dirPath += @"\";
                                }
                                if (dirPath.ToLower().Contains(item.InstallLocation.ToLower()))
                                {
                                    item.exePath.Add(linkpath);

                                }

                            }
                            else
                            {
                               
                                item.exePath.Add(linkpath);

                            }

                        }
                    }
                    
                }

                // Only entries that gained an exe path move from registryList to installApp; the
                // rest stay for scanExeFile.
                if(item.exePath.Count > 0)
                {
                    installApp.Add(item);
                        registryList.Remove(item);


                }

                
            }


            }
        /// <summary>
        /// For each remaining registry entry with an install location, adds every path
        /// getExeFilefromDictionary returns for that folder. One trailing backslash is stripped
        /// from the location first, which also changes the shared object seen through
        /// fullinstallApp. Any exception while reading a folder is swallowed, so that entry keeps
        /// only the paths added before the failure.
        /// </summary>
        public  void scanExeFile()
        {

            foreach(InstalledAppDto app in registryList)
            {
                if (app.InstallLocation!="")
                {
                    if (app.InstallLocation.EndsWith(@"\"))
                    {
                        app.InstallLocation = app.InstallLocation.Substring(0, app.InstallLocation.Length - 1);
                    }
                    try
                    {
                        foreach (string list in stringHelperServices.getExeFilefromDictionary(app.InstallLocation))
                        {
                            app.exePath.Add(list);
                        }

                    }
                    catch (Exception)
                    {


                    }
                    




                }

            }



        }




        /// <summary>
        /// Runs the whole collection in order and returns installApp. addtoFullList must come right
        /// after loading, since later steps remove entries from registryList. removeDuplicate must
        /// precede the first addtoList so shortcut-matched programs are not added twice. Store apps
        /// are merged only on Windows 10, then checkDuplication keeps one entry per key and
        /// CheckSystemDir drops System32 entries.
        /// </summary>
        public List<InstalledAppDto> getInstallApp()
        {
         
            this.clearList();

            this.addRegList(WinRegistryServices.getInstalAppfromReg());
             
            
            this.addtoFullList();


            this.getPrograms();

            
            
           this.removeDuplicate();

            this.addtoList();

            this.getfromStartProgramsDict();

            
            this.scanExeFile();

            // Second pass moves the entries that scanExeFile gave exe paths.
            this.addtoList();

            if (EnviromentSettings.IsWindows10())
            {

                this.addwinStoreList(WinPackageManagment.getWinStoreApp());

            }

            this.checkDuplication();

            
            this.CheckSystemDir();

            return getAppList();

        }



        /// <summary>
        /// Renames each installed app after the first entry in secondlist whose name contains its
        /// own, a one-way test unlike removeDuplicate, and removes that entry. It then moves
        /// leftover entries with exe paths into installApp. The returned list is secondlist itself,
        /// changed in place, holding what remains.
        /// </summary>
        public List<InstalledAppDto> addAppList(List<InstalledAppDto> secondlist)
        {
            bool didnotAdd = true;

            
      
            
            foreach (InstalledAppDto app in installApp)
            {
                didnotAdd = true;
                foreach (InstalledAppDto source in secondlist)
                {

                    if (source.DisplayName.ToLower().Contains(app.DisplayName.ToLower()))
                    {
                        app.DisplayName = source.DisplayName;
                        secondlist.Remove(source);
                        didnotAdd = false;
                    }
                    if (didnotAdd == false) break;


                }

              

            }

            foreach (InstalledAppDto app in secondlist.ToList())
            {
                if (app.exePath.Count > 0 )
                {
                    installApp.Add(app);
                    secondlist.Remove(app);

                }
            }
            
            return secondlist;
        }

        /// <summary>
        /// Appends every remaining registry entry to installApp whether or not it has an exe path.
        /// </summary>
        public void concatList()
        {
            foreach (InstalledAppDto regDto in registryList)
            {

                installApp.Add(regDto);

            }
            
        }

        /// <summary>
        /// Same renaming pass as addAppList without moving anything; returns the changed
        /// secondlist.
        /// </summary>
        public List<InstalledAppDto> updateAppList(List<InstalledAppDto> secondlist)
        {
            bool didnotAdd = true;




            foreach (InstalledAppDto app in installApp)
            {
                didnotAdd = true;
                foreach (InstalledAppDto source in secondlist)
                {

                    if (source.DisplayName.ToLower().Contains(app.DisplayName.ToLower()))
                    {
                        app.DisplayName = source.DisplayName;
                        secondlist.Remove(source);
                        didnotAdd = false;
                    }
                    if (didnotAdd == false) break;


                }


            }

            return secondlist;
        }

        /// <summary>
        /// Static counterpart of getPrograms for any folder: it names entries with GetShortcutName
        /// and returns a new list instead of filling installApp.
        /// </summary>
        public static List<InstalledAppDto> getStartPrograms(string directSearch)
        {

            List<InstalledAppDto> apps = new List<InstalledAppDto>();

            string workpath = "";
            string linkpath = "";


            foreach (string dir in Directory.EnumerateFiles(directSearch))
            {
            
                linkpath = stringHelperServices.GetShortcutTarget(dir);
                if (linkpath != "" && Path.GetExtension(linkpath).ToLower().Contains(".exe"))
                {
                    workpath = Path.GetDirectoryName(linkpath);
                    var newPackage = new InstalledAppDto(stringHelperServices.GetShortcutName(dir).Trim(), workpath, linkpath);
                    apps.Add(newPackage);
                }
                





            }

            return apps;
        }

       

        /// <summary>
        /// Static counterpart of getfromStartProgramsDict that skips targets whose file name
        /// contains "instal" in any case, such as "uninstall.exe". It returns every matched entry,
        /// including those that gained no exe path. referenceList keeps its entries, but their
        /// exePath lists grow.
        /// </summary>
        public static List<InstalledAppDto> getStartDict(string directSearch, List<InstalledAppDto> referenceList)
        {


            List<InstalledAppDto> programDir = new List<InstalledAppDto>();
            InstalledAppDto tmpInstalled;
            string linkpath = "";
            foreach (string dirname in stringHelperServices.extractStore(directSearch))
            {
                tmpInstalled = stringHelperServices.IsDirNameinList(referenceList, dirname);
                if (tmpInstalled != null)
                    programDir.Add(tmpInstalled);
            }


            string dirPath = "";
            foreach (InstalledAppDto item in programDir)
            {
                foreach (string dir in Directory.EnumerateFiles(item.startDir))
                {

                    linkpath = stringHelperServices.GetShortcutTarget(dir);
                    if (linkpath == "")
                        linkpath = stringHelperServices.GetShortcutInfo(dir);
                    if (linkpath != "")
                    {
                        if (Path.GetExtension(linkpath).ToLower().Contains(".exe") && !Path.GetFileName(linkpath).ToLower().Contains("instal"))
                        {



                            if (item.InstallLocation != "")
                            {
                                dirPath = Path.GetDirectoryName(linkpath);
                                if (!dirPath.EndsWith(@"\"))
                                {
                                    dirPath += @"\";
                                }
                                if (dirPath.ToLower().Contains(item.InstallLocation.ToLower()))
                                {
                                    item.exePath.Add(linkpath);

                                }

                            }
                            else
                            {
                                item.exePath.Add(linkpath);

                            }

                        }
                    }
                }
            }




          

           


            return programDir;
        }

        /// <summary>
        /// Same pass over startDirectory against a caller-supplied list with the "instal" filter;
        /// entries that gained an exe path move from referenceList to installApp.
        /// </summary>
        public void getStartDictPrograms(List<InstalledAppDto> referenceList)
        {


            List<InstalledAppDto> programDir = new List<InstalledAppDto>();
            InstalledAppDto tmpInstalled;
            string linkpath = "";
            foreach (string dirname in stringHelperServices.extractStore(startDirectory))
            {
                tmpInstalled = stringHelperServices.IsDirNameinList(referenceList, dirname);
                if (tmpInstalled != null)
                    programDir.Add(tmpInstalled);
            }


            string dirPath = "";
            foreach (InstalledAppDto item in programDir)
            {
                foreach (string dir in Directory.EnumerateFiles(item.startDir))
                {

                    linkpath = stringHelperServices.GetShortcutTarget(dir);
                    if (linkpath == "")
                        linkpath = stringHelperServices.GetShortcutInfo(dir);
                    if (linkpath != "")
                    {
                        if (Path.GetExtension(linkpath).ToLower().Contains(".exe") && !Path.GetFileName(linkpath).ToLower().Contains("instal"))
                        {



                            if (item.InstallLocation != "")
                            {
                                dirPath = Path.GetDirectoryName(linkpath);
                                if (!dirPath.EndsWith(@"\"))
                                {
                                    dirPath += @"\";
                                }
                                if (dirPath.ToLower().Contains(item.InstallLocation.ToLower()))
                                {
                                    item.exePath.Add(linkpath);

                                }

                            }
                            else
                            {
                                item.exePath.Add(linkpath);

                            }

                        }
                    }
                }

                if (item.exePath.Count > 0)
                {
                    installApp.Add(item);
                    referenceList.Remove(item);


                }


            }

                
             
            }




        /// <summary>
        /// Keeps the first entry for each key when any key repeats: keys [a, b, a] give a set of 2,
        /// which differs from 3 entries, so the list is rebuilt with the first a and the b. The
        /// rebuilt order follows the HashSet's enumeration, not the earlier order.
        /// </summary>
        public void checkDuplication()
        {
            List<string> compareData = new List<string>();

            foreach(InstalledAppDto item in installApp)
            {
                compareData.Add(item.key);

            }
            List<InstalledAppDto> tmpinstalledApp = new List<InstalledAppDto>();

          var set = new HashSet<string>(compareData);
            if (set.Count != installApp.Count)
            {

                foreach (string keydata in set)
                {
                    foreach (InstalledAppDto item in installApp)
                    {
                        if (keydata == item.key)
                        {
                            tmpinstalledApp.Add(item);
                            break;
                        }
                    }
                }



                installApp = tmpinstalledApp;


            }






        }

        /// <summary>
        /// Drops entries whose install location contains the expanded System32 path, compared in
        /// lower case; iterating a ToList copy lets items be removed during the loop.
        /// </summary>
        public void CheckSystemDir()
        {

            string sysdir = Environment.ExpandEnvironmentVariables(@"%SystemRoot%\System32").ToLower();

            foreach(InstalledAppDto item in installApp.ToList())
            {
                if (item.InstallLocation.ToLower().Contains(sysdir))
                {
                    installApp.Remove(item);

                }

            }

        }

    }
}
