/*
 * Sends JSON over HTTP to the parent-side REST backend. paring sends a pairing token and PIN and
 * keeps the returned refresh token. login posts a LoginRequest and keeps the returned access
 * token, which saveListApp, getWinProfile, saveAppRaport, unpair and unblock send as a Bearer
 * header. So paring or setRefreshToken, then login or setAccessToken, must come before those
 * calls. Failures show up in the return value: the token calls return "", the status calls return
 * "ERROR", and getWinProfile returns null.
 */
using LockyWinBlocker.Models.dto;
using LockyWinBlocker.Models.response;
using LockyWinBlocker.Models.request;
using System.Net.Http;
using System;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace LockyWinBlocker.Services
{
    class RestAPI_ParentService
    {
        /// <summary>
        /// Refresh token, set by paring or setRefreshToken and read back through getRefreshToken.
        /// </summary>
        private string refreshT;
        /// <summary>
        /// Access token, set by login or setAccessToken and sent as the Bearer token by every call
        /// after login.
        /// </summary>
        private string accessT;
        public RestAPI_ParentService()
        {

        }

        #region paring
        public async Task<string> paring(string url, PairingRequest pairReq)
        {
            HttpContent content = new StringContent(JsonConvert.SerializeObject(pairReq), Encoding.UTF8, "application/json");

            // Cleared before the request, so a failed pairing leaves no earlier token behind and
            // getRefreshToken returns "".
            refreshT = "";
            try
            {
                // Sent without a token argument, so PutURI adds no Authorization header.
                string str = await PutURI(url, content);

                if (str != "ERROR")
                {
                    // A success with an empty body makes DeserializeObject return null; the
                    // property access then throws, and the catch turns that into "".
                    PairingResponse paringResp = JsonConvert.DeserializeObject<PairingResponse>(str);
                    refreshT = paringResp.refreshToken;
                }
                else
                {
                    refreshT = "";
                }
            }
            catch (Exception)
            {
                refreshT = "";
            }
            return refreshT;
        }
        public string getRefreshToken()
        {
            return refreshT;
        }
        public void setRefreshToken(string token)
        {
            refreshT = token;
        }
        #endregion
        /// <summary>
        /// zaloguj - Access token
        /// </summary>
        public async Task<string> login(string url, LoginRequest logReq)
        {
            HttpContent content = new StringContent(JsonConvert.SerializeObject(logReq), Encoding.UTF8, "application/json");

            // Same pattern as paring, but with POST; on failure accessT stays "", and later calls
            // then go out without an Authorization header.
            accessT = "";
            try
            {
                string str = await PostURI(url, content);

                if (str != "ERROR")
                {
                    LoginResponse logResp = JsonConvert.DeserializeObject<LoginResponse>(str);
                    accessT = logResp.accessToken;
                }
                else
                {
                    accessT = "";
                }
            }
            catch (Exception)
            {
                accessT = "";
            }
            return accessT;
        }
        public string getAccessToken()
        {
            return accessT;
        }
        public void setAccessToken(string token)
        {
            accessT = token;
        }

        /// <summary>
        /// zapisz czarna liste aplikacji
        /// </summary>
        public async Task<string> saveListApp(string url, ListApplicationsRequest listAppReq)
        {
            HttpContent content = new StringContent(JsonConvert.SerializeObject(listAppReq), Encoding.UTF8, "application/json");

            string status = "";
            try
            {
                // Returns the status name from PutURI_status, for example "OK" for 200 or
                // "NoContent" for 204, or "ERROR".
                status = await PutURI_status(url, content, this.accessT);
            }
            catch (Exception)
            {
                status = "ERROR";
            }

            return status;
        }

        /// <summary>
        /// pobiera czarna liste dla proflu
        /// </summary>
        public async Task<ChildProfileDto> getWinProfile(string url)
        {
            // Created up front so the else and catch branches can set kidProfile to null without a
            // null check.
            ChildProfileResponse profileRes = new ChildProfileResponse();

            string str = "";
            try
            {
                str = await GetURI(url, accessT);
                // An empty body is treated the same as "ERROR": no profile.
                if (str != "ERROR" && str != "")
                {
                    profileRes = JsonConvert.DeserializeObject<ChildProfileResponse>(str);
                }
                else
                {
                    profileRes.kidProfile = null;
                }
            }
            catch (Exception)
            {
                profileRes.kidProfile = null;
            }

            return profileRes.kidProfile;
        }

        /// <summary>
        /// zapisz raport z aplikajci
        /// </summary>
        public async Task<string> saveAppRaport(string url, ApplicationsReportRequest raportAppReq)
        {
            HttpContent content = new StringContent(JsonConvert.SerializeObject(raportAppReq), Encoding.UTF8, "application/json");
            string status = ""; 

            try
            {
                // Returns a status string in the same form as saveListApp.
                status = await PutURI_status(url, content, this.accessT);
            }
            catch (Exception)
            {
                status = "ERROR";
            }
            return status;
        }

        /// <summary>
        /// wylacza zabepiszczenia lokcyLocky
        /// </summary>
        /// <param name="url"></param>
        /// <param name="securityPIN"></param>
        /// <returns>"OK" if unpair</returns>
        public async Task<string> unpair(string url, SecurityPasswdRequest securityPIN)
        {
            HttpContent content = new StringContent(JsonConvert.SerializeObject(securityPIN), Encoding.UTF8, "application/json");
            string status;

            try
            {
                // The documented "OK" comes only from a 200 response; a 204 returns "NoContent".
                status = await PutURI_status(url, content, this.accessT);
            }
            catch (Exception)
            {
                status = "ERROR";
            }

            return status;
        }

        /// <summary>
        /// odblokowuje zablokowany komputer
        /// </summary>
        /// <param name="url"></param>
        /// <param name="securityPIN"></param>
        /// <returns>"OK" if unlocked</returns>
        public async Task<string> unblock(string url, SecurityPasswdRequest securityPIN)
        {
            HttpContent content = new StringContent(JsonConvert.SerializeObject(securityPIN), Encoding.UTF8, "application/json");
            string status;

            try
            {
                // Same status rule as unpair: only 200 yields "OK".
                status = await PutURI_status(url, content, this.accessT);
            }
            catch (Exception)
            {
                status = "ERROR";
            }

            return status;
        }

        #region Http methods
        /// <summary>
        /// metoda PUT typu async
        /// </summary>
        private async Task<string> PutURI(string u, HttpContent c, string AccessToken = "")
        {
            string ret = String.Empty;
            // A new HttpClient for each call, disposed when the using block ends, so headers never
            // carry over between requests.
            using (var client = new HttpClient())
            {
                // An Authorization header is added only for a token other than ""; paring calls
                // this without a token, so its request carries none.
                if (AccessToken != "")
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AccessToken);
                }

                try
                {
                    var response = await client.PutAsync(u, c);
                    // EnsureSuccessStatusCode throws HttpRequestException for any non-2xx status,
                    // which the catch below turns into "ERROR"; only 2xx responses reach
                    // ReadAsStringAsync.
                    response.EnsureSuccessStatusCode();

                    if (response.IsSuccessStatusCode)
                    {
                        ret = await response.Content.ReadAsStringAsync();

                    }
                    else
                    {
                        ret = "ERROR";
                    }
                }
                catch (HttpRequestException e)
                {
                    // Only HttpRequestException is caught here; other exceptions propagate to the
                    // public caller, whose catch also maps them to an error value.
                    ret = "ERROR";
                }
            }
            return ret;
        }
        /// <summary>
        /// metoda PUT typu async wersja uproszczona dla potrzeb Locky.
        /// bazuje na metodzie PutURI
        /// </summary>
        private async Task<string> PutURI_status(string u, HttpContent c, string AccessToken)
        {
            string ret = String.Empty;
            using (var client = new HttpClient())
            {
                if (AccessToken != "")
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AccessToken);
                }

                try
                {
                    var response = await client.PutAsync(u, c);
                    response.EnsureSuccessStatusCode();

                    if (response.IsSuccessStatusCode)
                    {
                        // Returns the HttpStatusCode enum name rather than the body; for example,
                        // 200 gives "OK" and 201 gives "Created".
                        ret = response.StatusCode.ToString();

                    }
                    else
                    {
                        ret = "ERROR";
                    }
                }
                catch (HttpRequestException e)
                {
                    ret = "ERROR";
                }
            }
            return ret;
        }
        /// <summary>
        /// metoda POST typu async
        /// </summary>
        private async Task<string> PostURI(string u, HttpContent c, string AccessToken = "")
        {
            string ret = String.Empty;
            using (var client = new HttpClient())
            {
                if (AccessToken != "")
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AccessToken);
                }

                try
                {
                    // Same handling as PutURI, but with POST; login uses it.
                    var response = await client.PostAsync(u, c);
                    response.EnsureSuccessStatusCode();

                    if (response.IsSuccessStatusCode)
                    {
                        ret = await response.Content.ReadAsStringAsync();

                    }
                    else
                    {
                        ret = "ERROR";
                    }
                }
                catch (HttpRequestException e)
                {
                    ret = "ERROR";
                }
            }
            return ret;
        }
        /// <summary>
        /// metoda GET typu ASYNC 
        /// </summary>
        private async Task<string> GetURI(string u, string AccessToken= "")
        {
            string ret = String.Empty;
            using (var client = new HttpClient())
            {
                // Asks for JSON explicitly; the PUT and POST helpers set no Accept header.
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                if (AccessToken != "")
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AccessToken);
                }

                try
                {
                    var response = await client.GetAsync(u);
                    response.EnsureSuccessStatusCode();

                    if (response.IsSuccessStatusCode)
                    {
                        ret = await response.Content.ReadAsStringAsync();

                    }
                    else
                    {
                        ret = "ERROR";
                    }
                }
                catch (HttpRequestException e)
                {
                    ret = "ERROR";
                }
            }
            return ret;
        }
        #endregion
    }
}
