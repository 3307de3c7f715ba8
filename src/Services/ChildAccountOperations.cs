using LockyWinBlocker.Models.dto;
using LockyWinBlocker.Models.request;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LockyWinBlocker.Services
{
    /// <summary>
    /// The child's calls to the parent server, handed on to one RestAPI_ParentService, so the access
    /// token that login keeps goes with the later calls. Failures are given the way Form1 reads
    /// them: " " for pairing and unpairing, "" for login and the usage report, "ERROR" for the
    /// app list and null for the profile.
    /// </summary>
    class ChildAccountOperations
    {
        private RestAPI_ParentService parentService;

        public ChildAccountOperations()
        {
            this.parentService = new RestAPI_ParentService();
        }

        public async Task<string> paring(string url, string login, string pin)
        {
            string refreshToken = await this.parentService.paring(url, new PairingRequest(login, pin));
            return refreshToken == "" ? " " : refreshToken;
        }

        public async Task<string> login(string url, string refreshToken)
        {
            return await this.parentService.login(url, new LoginRequest(refreshToken));
        }

        public async Task<string> saveApplication(string url, Dictionary<string, string> applications)
        {
            return await this.parentService.saveListApp(url, new ListApplicationsRequest(applications));
        }

        public async Task<ChildProfileDto> getChildProfile(string url)
        {
            return await this.parentService.getWinProfile(url);
        }

        public async Task<string> saveApplicationReport(string url, Dictionary<string, int> applicationsUsage, DateTime creationTime)
        {
            string status = await this.parentService.saveAppRaport(url, new ApplicationsReportRequest(applicationsUsage, creationTime));
            return status == "ERROR" ? "" : status;
        }

        public async Task<string> unpair(string url, string pin)
        {
            string status = await this.parentService.unpair(url, new SecurityPasswdRequest(pin));
            return status == "ERROR" ? " " : status;
        }

        public async Task<string> unblock(string url, string pin)
        {
            return await this.parentService.unblock(url, new SecurityPasswdRequest(pin));
        }
    }
}
