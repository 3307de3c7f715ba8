// Stand-in for the parent's web API, which can't be had here. It serves only what
// LockyWinBlocker's RestAPI_ParentService calls, on 127.0.0.1 under /locky-api/v1/kid/, with the
// children read from a JSON file (read again for every request, so a parent can edit the profile
// while both run). Each request and what it kept is printed.
//   ParentServer.exe <port> <children.json>
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace ParentServer
{
    public class ParentServer
    {
        public const string BasePath = "/locky-api/v1/kid/";

        private readonly HttpListener listener = new HttpListener();
        private readonly string childrenFile;
        // Tokens given out, each to the pairing id of its child.
        private readonly Dictionary<string, string> refreshTokens = new Dictionary<string, string>();
        private readonly Dictionary<string, string> accessTokens = new Dictionary<string, string>();
        // What each child sent, by pairing id.
        public readonly Dictionary<string, JObject> Applications = new Dictionary<string, JObject>();
        public readonly Dictionary<string, JObject> Reports = new Dictionary<string, JObject>();

        public ParentServer(int port, string childrenFile)
        {
            this.childrenFile = childrenFile;
            listener.Prefixes.Add("http://127.0.0.1:" + port + BasePath);
        }

        public static void Main(string[] args)
        {
            ParentServer server = new ParentServer(int.Parse(args[0]), args[1]);
            server.Start();
            Console.WriteLine("Parent server stand-in on http://127.0.0.1:" + args[0] + BasePath);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    lock (this)
                    {
                        Handle(context);
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string endpoint = request.Url.AbsolutePath.Substring(BasePath.Length);
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            JObject json = body == "" ? new JObject() : JObject.Parse(body);
            Console.WriteLine(request.HttpMethod + " " + endpoint + " " + body);

            int status = 200;
            JObject answer = new JObject();
            JArray children = (JArray)JObject.Parse(File.ReadAllText(childrenFile))["children"];
            string auth = request.Headers["Authorization"] ?? "";
            string childId = null;
            if (auth.StartsWith("Bearer "))
            {
                accessTokens.TryGetValue(auth.Substring(7), out childId);
            }
            JObject child = children.Cast<JObject>().FirstOrDefault(c => (string)c["pairingId"] == (childId ?? (string)json["pairingToken"]));

            if (request.HttpMethod == "PUT" && endpoint == "pair")
            {
                if (child != null && (string)child["pin"] == (string)json["pin"])
                {
                    string token = Guid.NewGuid().ToString("N");
                    refreshTokens[token] = (string)child["pairingId"];
                    answer["refreshToken"] = token;
                }
                else
                {
                    status = 403;
                }
            }
            else if (request.HttpMethod == "POST" && endpoint == "login")
            {
                string token = (string)json["refreshToken"] ?? "";
                if (refreshTokens.TryGetValue(token, out string pairingId))
                {
                    string access = Guid.NewGuid().ToString("N");
                    accessTokens[access] = pairingId;
                    answer["accessToken"] = access;
                }
                else
                {
                    status = 401;
                }
            }
            else if (childId == null || child == null)
            {
                status = 401;
            }
            else if (request.HttpMethod == "PUT" && endpoint == "applications")
            {
                Applications[childId] = (JObject)json["applicationIdAndDisplayNameMap"];
                Console.WriteLine("  kept " + Applications[childId].Count + " applications of " + childId);
            }
            else if (request.HttpMethod == "GET" && endpoint == "profile")
            {
                answer["kidProfile"] = Profile(child, childId);
            }
            else if (request.HttpMethod == "PUT" && endpoint == "applications-report")
            {
                Reports[childId] = json;
                Console.WriteLine("  kept the usage report of " + childId + ": " + json["applicationsUsage"].ToString(Formatting.None));
            }
            else if (request.HttpMethod == "PUT" && endpoint == "unpair")
            {
                if ((string)child["pin"] == (string)json["pin"])
                {
                    foreach (var tokens in new[] { refreshTokens, accessTokens })
                    {
                        foreach (string token in tokens.Where(t => t.Value == childId).Select(t => t.Key).ToList())
                        {
                            tokens.Remove(token);
                        }
                    }
                    Console.WriteLine("  unpaired " + childId);
                }
                else
                {
                    status = 403;
                }
            }
            else
            {
                status = 404;
            }

            Console.WriteLine("  -> " + status);
            byte[] output = Encoding.UTF8.GetBytes(status == 200 ? answer.ToString(Formatting.None) : "");
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(output, 0, output.Length);
            context.Response.Close();
        }

        /// <summary>
        /// The profile of the file, with one {id, applicationLocked} for each application the child
        /// sent: "true" for the display names the file lists as blocked.
        /// </summary>
        private JObject Profile(JObject child, string childId)
        {
            JObject profile = (JObject)child["profile"].DeepClone();
            List<string> blocked = ((JArray)profile["blocked"] ?? new JArray()).Select(name => (string)name).ToList();
            profile.Remove("blocked");
            JArray applications = new JArray();
            if (Applications.TryGetValue(childId, out JObject sent))
            {
                foreach (JProperty app in sent.Properties())
                {
                    applications.Add(new JObject
                    {
                        ["id"] = app.Name,
                        ["applicationLocked"] = blocked.Contains((string)app.Value) ? "true" : "false"
                    });
                }
            }
            profile["applications"] = applications;
            return profile;
        }
    }
}
