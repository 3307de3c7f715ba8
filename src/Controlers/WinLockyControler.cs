/*
 * Runs the child side of the parental lock on Windows. It pairs with the parent server using a
 * login and pin read from the registry, scans installed applications, fetches the child profile,
 * and turns its locked entries into lists of executable paths and names. Those lists drive
 * enforcement: SetWinLockySetting picks the manual or schedule flags, stops running locked
 * processes and switches firewall rules, while AdultContentSetting toggles kid protection
 * separately. A scan (getInstallApp or sendInstallApp) must come before getChildProfile, because
 * locked entries are matched against it by key. InitAppRaport must seed the usage dictionary
 * before UpdateAppRaport or SendAppReport count minutes.
 */
using LockyWinBlocker.configuration;
using LockyWinBlocker.Models;
using LockyWinBlocker.Models.dto;
using LockyWinBlocker.Services;
using LockyWinBlocker.util;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Security;
using System.Threading.Tasks;

namespace LockyWinBlocker.Controlers
{
    class WinLockyControler
    {
        /// <summary>
        /// Holds the pairing login and pin plus the refreshToken that pairing returns; it is
        /// public, so callers can read or replace it directly.
        /// </summary>
        public ParentInitData token;
        private ChildAccountOperations childService;

        private ChildProfileDto currentProfile;

        /// <summary>
        /// Installed applications from the last scan; readLockedApp finds profile entries here by
        /// key, so profile apps missing from this list are never blocked.
        /// </summary>
        private List<InstalledAppDto> applist;

        /// <summary>
        /// Replaced by sendInstallApp with InstaledAppService.getFullAppList; getInstallApp leaves
        /// it alone.
        /// </summary>
        public List<InstalledAppDto> appFulllist;

        /// <summary>
        /// Minutes of use per display name; only names seeded by InitAppRaport are ever updated.
        /// </summary>
        private Dictionary<string, int> applicationsUsage;

        /// <summary>
        /// Copies of the installed entries whose profile entry is locked, rebuilt by readLockedApp.
        /// </summary>
        private List<InstalledAppDto> blockedApp;

        /// <summary>
        /// Full executable paths of locked apps, one per exePath entry; Internet_OFF hands it to
        /// the firewall, and getChildProfile compares it with the previous set.
        /// </summary>
        private List<String> blockedFullExeFile;

        /// <summary>
        /// Result of CollectionMapping.Comparer over the new and previous locked paths, or empty;
        /// Internet_OFF passes it to FirewallServices.InternetON after blocking.
        /// </summary>
        private List<String> allowApp;

        /// <summary>
        /// For each locked executable, its file name without extension and the app's display name,
        /// as handed to ProcessManagementServices.KillDenyApp.
        /// </summary>
        private List<BlockedFileStructure> blockedExeName;

        private string url;

        /// <summary>
        /// Reads login and pin from the registry at construction; assigning a new list to the
        /// static ProcessManagementServices.blockApp means each new controller replaces whatever
        /// another instance left there.
        /// </summary>
        public WinLockyControler()
        {
            this.token = new ParentInitData();
            this.childService = new ChildAccountOperations();
            this.applist = new List<InstalledAppDto>();
            this.applicationsUsage = new Dictionary<string, int>();
            this.blockedApp = new List<InstalledAppDto>();
            this.blockedFullExeFile = new List<String>();
            this.allowApp = new List<String>();
            this.currentProfile = new ChildProfileDto();
            this.token.login = WinRegistryServices.GetLoginWinLocky();
            this.token.pin = WinRegistryServices.GetPinWinLocky();
            this.url = ConfigData.url;
            this.appFulllist = new List<InstalledAppDto>();
            this.blockedExeName = new List<BlockedFileStructure>();
            ProcessManagementServices.blockApp = new List<string>();
        
        }

        /// <summary>
        /// Empties every list and rereads the credentials, but keeps currentProfile and
        /// refreshToken; because applicationsUsage is emptied, InitAppRaport must run again before
        /// usage is updated.
        /// </summary>
        public void InitWinLockyControler()
        {
            this.applist.Clear();
            this.appFulllist.Clear();
            this.applicationsUsage.Clear();
            this.blockedApp.Clear();
            this.blockedExeName.Clear();
            this.blockedFullExeFile.Clear();
            this.allowApp.Clear();
            this.appFulllist.Clear();

            this.token.login = WinRegistryServices.GetLoginWinLocky();
            this.token.pin = WinRegistryServices.GetPinWinLocky();
        }


        /// <summary>
        /// Pairs and then logs in with the refreshToken just stored; the access token is only
        /// returned, not kept in this object.
        /// </summary>
        public async Task<string> AttachtoParentServer()
        {
            this.token.refreshToken = await this.childService.paring(url + "pair", this.token.login, this.token.pin);
            String acctoken = await this.childService.login(url + "login", this.token.refreshToken);
            return acctoken;
        }

        public void SetToken(String logincode, String pincode)
        {
            this.token.login = logincode;
            this.token.pin = pincode;
        }


        /// <summary>
        /// The pairing step alone: stores and returns the refreshToken that loginToServer later
        /// sends.
        /// </summary>
        public async Task<string> ParowanieZServerem()
        {
            this.token.refreshToken = await this.childService.paring(url + "pair", this.token.login, this.token.pin);
            return this.token.refreshToken;
        }

        /// <summary>
        /// Sends whatever refreshToken is currently held, so a pairing call has to come first.
        /// </summary>
        public async Task<string> loginToServer()
        {
            String acctoken = await this.childService.login(url + "login", this.token.refreshToken);
            return acctoken;
        }


        /// <summary>
        /// Rescans, replacing applist and appFulllist, then posts only applist, mapped to a
        /// dictionary, to the applications endpoint; later readLockedApp calls match against this
        /// new scan.
        /// </summary>
        public async Task<String> sendInstallApp()
        {
            InstaledAppService instApp = new InstaledAppService();
            this.applist = instApp.getInstallApp();
            this.appFulllist = instApp.getFullAppList();
            Dictionary<String, String> requestData = CollectionMapping.List_to_Dictionary(this.applist);

            String response = await this.childService.saveApplication(url + "applications", requestData);
            return response;
        }

        //wysyłanei nowej listy
        public async Task<String> sendtoServer(List<InstalledAppDto> applist)
        {

            // Posts the given list as it is; the applist field and the locked lists are not
            // changed.
            Dictionary<String, String> requestData = CollectionMapping.List_to_Dictionary(applist);

            String response = await this.childService.saveApplication(url + "applications", requestData);
            return response;
        }

        /// <summary>
        /// Rescans and replaces applist without sending anything.
        /// </summary>
        public List<InstalledAppDto> getInstallApp()
        {
            InstaledAppService instApp = new InstaledAppService();
            this.applist = instApp.getInstallApp();
            return this.applist;
        }

        /// <summary>
        /// Returns the cached scan, which stays empty until a scan has run.
        /// </summary>
        public List<InstalledAppDto> getCurrentInstallApp()
        {
            return this.applist;
        }

        /// <summary>
        /// Returns every application in the profile, locked or not; the locked subset comes from
        /// getLockedApplictions.
        /// </summary>
        public List<ApplicationWindowsDto> getblockedApp()
        {
            return this.currentProfile.getApplications();
        }

        /// <summary>
        /// Fetches the profile and rebuilds the locked lists. A null result keeps the previous
        /// profile and returns an empty string, yet the lists are still rebuilt from that old
        /// profile; success returns OK.
        /// </summary>
        public async Task<String> getChildProfile()
        {
            // A copy is needed because readLockedApp clears blockedFullExeFile in place, so
            // holding the same list reference would leave nothing to compare.
            List<String> oldexeList = new List<String>();
            String wynik = "";
            foreach (String item in this.blockedFullExeFile)
            {
                oldexeList.Add(item);
            }
            
            ChildProfileDto tmpProfile = await this.childService.getChildProfile(url + "profile");
            if (tmpProfile != null)
            {
                this.currentProfile = tmpProfile;
                wynik = "OK";
            }
            readLockedApp();
            
            // With no previous snapshot nothing was dropped, so nothing is passed back for
            // re-allowing.
            if(oldexeList.Count>0)
            {
                this.allowApp = CollectionMapping.Comparer(this.blockedFullExeFile, oldexeList);
            }
            else
            {
                this.allowApp.Clear();
            }
            

            return wynik;
        }

        /// <summary>
        /// Rebuilds blockedApp, blockedFullExeFile and blockedExeName from currentProfile. An entry
        /// counts as locked only when applicationLocked is exactly the string true, and only if an
        /// installed app has a key equal to its id. Example: a locked app with paths C:\G\a.exe and
        /// C:\G\b.exe adds one blockedApp entry, both paths, and the names a and b.
        /// </summary>
        public void readLockedApp()
        {
            this.blockedApp.Clear();
            this.blockedExeName.Clear();
            this.blockedFullExeFile.Clear();
           
            foreach(ApplicationWindowsDto tmp in this.currentProfile.getApplications())
            {
               
                //dodanie go do listy glownej zablokowanych exe
                if (tmp.applicationLocked == "true")
                {
                    // List.Find returns the first match, so when keys repeat only that app's paths
                    // are used.
                    InstalledAppDto currentInatApp = this.applist.Find(item => item.key == tmp.id);
                    if (currentInatApp != null)
                    {
                        // The constructor copies the path list item by item, so the blocked entry
                        // does not share a list with applist.
                        InstalledAppDto tmpAPP = new InstalledAppDto(currentInatApp.key,currentInatApp.DisplayName,currentInatApp.exePath);
                     
                        this.blockedApp.Add(tmpAPP);
                        foreach (String item in currentInatApp.exePath)
                        {
                            this.blockedFullExeFile.Add(item);
                            // GetFileNameWithoutExtension turns C:\G\a.exe into a, the form a
                            // process name takes.
                            BlockedFileStructure blockFile = new BlockedFileStructure(System.IO.Path.GetFileNameWithoutExtension(item), currentInatApp.DisplayName);
                            this.blockedExeName.Add(blockFile);
                        }
                    } 
                }
            }
            
        }

        /// <summary>
        /// Returned live, so callers see and can change the controller's own dictionary.
        /// </summary>
        public Dictionary<string,int> getAppUsageTime()
        {
            return this.applicationsUsage;
        }

        /// <summary>
        /// This getter and the ones below return the live lists rather than copies, and the next
        /// readLockedApp clears them in place.
        /// </summary>
        public List<InstalledAppDto> getLockedApplictions()
        {
            return this.blockedApp;
        }

        public List<BlockedFileStructure> getLockedExeFile()
        {
            return this.blockedExeName;
        }
        public List<String> getLockedFileList()
        {
            return this.blockedFullExeFile;
        }

        /// <summary>
        /// Returns the same list as getLockedExeFile.
        /// </summary>
        public List<BlockedFileStructure> getLockedAppList()
        {
            return this.blockedExeName;
        }

        public List<String> getAllowFile()
        {
            return this.allowApp;
        }

        /// <summary>
        /// These read from currentProfile, which until a successful getChildProfile is the
        /// constructor's placeholder: lock mode MANUAL and every flag false.
        /// </summary>
        public LockMode getLockMode()
        {
            return this.currentProfile.lockMode;
        }

        public List<ScheduleSingleDayDto> getScheduler()
        {
            return currentProfile.getSchedules();
        }
        public bool isadultContentLocked()
        {
            return currentProfile.adultContentLocked;
        }
        public bool isAppLocked_manual()
        {
            return currentProfile.applicationsLocked;
        }
        public bool isInternetLocked_manual()
        {
            return currentProfile.internetLocked;
        }

        /// <summary>
        /// Applies app and internet locking and returns whether app blocking ran. In SCHEDULE mode
        /// the active schedule's flags apply, and with no active schedule both are released;
        /// otherwise the manual profile flags apply. Adult content is not handled here.
        /// </summary>
        public bool SetWinLockySetting()
        {

            bool app_status = false;
            if (this.getLockMode() == LockMode.SCHEDULE)
            {
                if (ScheduleValidationHelper.containsActiveSchedule(this.getScheduler()))
                {
                    // getActiveSchedule is only called after containsActiveSchedule has returned
                    // true for the current schedule list.
                    app_status = this.SetBlockingApp(ScheduleValidationHelper.getActiveSchedule().IsApplicationsLocked());
                    this.SetInternetSetting(ScheduleValidationHelper.getActiveSchedule().IsInternetLocked());
                }
                else
                {
                    app_status = this.SetBlockingApp(false);
                    this.SetInternetSetting(false);
                }
            }
            else
            {
                app_status = this.SetBlockingApp(this.isAppLocked_manual());
                this.SetInternetSetting(this.isInternetLocked_manual());
            }

            return app_status;

        }

        //ustawiamy flagi oraz włączamy lub wyłączamy szeregi uruchomionych aplikacji
        public bool SetBlockingApp(bool appBlocked)
        {
            // A false request does nothing else: no process is restarted or unblocked. The result
            // is true only when locking is requested and at least one locked app was matched.
            bool appStatus = false;
            
            if (appBlocked)
            {
                if (this.getLockedApplictions().Count > 0)
                {
                    this.blockingAppList();
                    appStatus = true;
                }
            }

            return appStatus;
        }

        //włączamy lub wyłączamy aplikacje
        public void blockingAppList()
        {
            // Stops running processes of locked apps through KillDenyApp; an empty list skips the
            // call.
            List<BlockedFileStructure> LockedApp = this.getLockedExeFile();
            if (LockedApp.Count > 0)
            {
                ProcessManagementServices.KillDenyApp(LockedApp);
            }
        }

        /// <summary>
        /// Follows the profile flag alone, regardless of lock mode and schedules.
        /// </summary>
        public void AdultContentSetting()
        {
            if (this.isadultContentLocked())
            {
                this.AdultContentLocked();
            }
            else
            {
                this.RemoveAdultContentLocked();
            }
        }

        public void AdultContentLocked()
        {
            KidProtectionServices.EnableKidProtection();

        }

        public void RemoveAdultContentLocked()
        {
            KidProtectionServices.DisableKidProtection();
        }

        //Włączamy lub wyłączamy firewall
        public void SetInternetSetting(bool islocked)
        {
            if (islocked)
            {
                this.Internet_OFF();
            }
            else
            {
                this.Internet_ON();
            }
        }

        public void Internet_OFF()
        {
            // Blocks the locked paths first, then calls InternetON for allowApp. If the first call
            // throws, the second is skipped; failures are swallowed here and never reach the
            // caller.
            try
            {
               FirewallServices.InternetOFF(getLockedFileList());
               FirewallServices.InternetON(getAllowFile());
            }
            catch(Exception ex)
            {
            }

        }

   
        //włączamy internet
        public void Internet_ON()
        {
            // Any exception from removing the rules is swallowed, so callers cannot tell whether
            // the internet was restored.
            try
            {
                FirewallServices.removeAllLocky();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Sends the code to the unpair endpoint and returns the raw response; the token and
        /// registry values are left as they are.
        /// </summary>
        public async Task<string> unparing(string code)
        {
            String response = await this.childService.unpair(url + "unpair", code);
            return response;
        }

        /// <summary>
        /// Follows the same pattern against the unblock endpoint.
        /// </summary>
        public async Task<string> unblock(string code)
        {
            String response = await this.childService.unblock(url + "unblock", code);
            return response;
        }




        /// <summary>
        /// Seeds zero minutes for each installed display name from the cached scan. Dictionary.Add
        /// throws on a repeated name, so two apps sharing a display name, or a second call without
        /// InitWinLockyControler, end the seeding with an exception.
        /// </summary>
        public void InitAppRaport()
        {
            foreach(InstalledAppDto item in this.getCurrentInstallApp())
            {
                this.applicationsUsage.Add(item.DisplayName, 0);
            }
        }

   
       //nasluchuje uruchomien windowsaps i aktualizuje slownik applicationsUsage
        public void UpdateAppRaport()
        {

            // For each installed app and each of its executables, finds running processes by file
            // name and takes the longest-running instance in whole minutes. If that exceeds the
            // stored value it replaces it; otherwise the stored value grows by that figure, capped
            // at 5. Example: with 30 stored, an instance at 40 gives 40, at 12 gives 35, and at 3
            // gives 33. An app with several running executables is updated once per executable.
            Int32 timeused;
            List<Int32> cureentTimeLIst = new List<int>();
            
            DateTime now = DateTime.Now;

            foreach (InstalledAppDto appdto in this.getCurrentInstallApp())
            {
                foreach(String exefile in appdto.exePath)
                {
                    Process[] processes = Process.GetProcessesByName(System.IO.Path.GetFileNameWithoutExtension(exefile));
                    if (processes.Length > 0)
                    {
                        //obsługa wielokrotnego uruchomienia aplikacji
                        try
                        {
                            cureentTimeLIst.Clear();
                            foreach (System.Diagnostics.Process item_process in processes)
                            {

                                // StartTime throws for processes this user may not query; the
                                // catch then skips this executable's update.
                                DateTime appstart = item_process.StartTime;
                                // The cast truncates, so 90 seconds counts as 1 minute.
                                timeused = (Int32)(now - appstart).TotalMinutes;
                                // Names not seeded by InitAppRaport collect nothing, which keeps
                                // the indexer below from meeting a missing key.
                                if (this.applicationsUsage.ContainsKey(appdto.DisplayName))
                                {
                                    cureentTimeLIst.Add(timeused);

                                }
                            }

                            // The sort is ascending, so the last item is the longest-running
                            // instance.
                            cureentTimeLIst.Sort();
                            if (cureentTimeLIst.Count > 0)
                            {
                                timeused = cureentTimeLIst[cureentTimeLIst.Count - 1];
                              
                                if (timeused > this.applicationsUsage[appdto.DisplayName])
                                {
                                    this.applicationsUsage[appdto.DisplayName] = timeused;
                                }
                                else if (timeused < 5)
                                {
                                    this.applicationsUsage[appdto.DisplayName] = this.applicationsUsage[appdto.DisplayName] + timeused;
                                  
                                }
                                else
                                {
                                    this.applicationsUsage[appdto.DisplayName] = this.applicationsUsage[appdto.DisplayName] + 5;
                                   
                                }
                            }
                        }
                        catch (Exception Error)
                        {
                            
                        }


                    }
                    // Disposes every Process handle, whether or not the update above succeeded.
                    foreach (Process process in processes) process.Dispose();

                }
            }
        

        }

        /// <summary>
        /// Refreshes the counts first, then posts the whole dictionary with the local current time.
        /// </summary>
        public async Task<String> SendAppReport()
        {
           

            this.UpdateAppRaport();

            String response = await this.childService.saveApplicationReport(url + "applications-report", this.applicationsUsage, DateTime.Now);
            return response;         
        }
    }


}
