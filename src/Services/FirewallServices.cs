/*
 * Blocks and unblocks network traffic for chosen executables through the Windows Firewall COM API
 * (HNetCfg.FwPolicy2 and HNetCfg.FWRule). Rules are found and removed by name alone, and the name
 * is "LockyBan: " plus the file name of the path. addFWRule gives each blocked path one inbound
 * and one outbound block rule, and both share that name. InternetOFF and InternetON pass a list of
 * paths through addFWRule and removeFWRule, and RemoveExistingRules clears every rule whose name
 * contains the prefix. A separate pair, switchONInternet and switchOFF_Internet, adds or removes
 * rules named with "LockyCSwitch: ", which the LockyBan cleanup does not touch.
 */
using LockyWinBlocker.Models;
using NetFwTypeLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace LockyWinBlocker.Services
{
    class FirewallServices
    {
        /// <summary>
        /// Dodaje regułki do firewall-a dla innych aplikacji
        /// </summary>

        public static void InternetOFF(List<string> denyApp)
        {
            // The first failure is rethrown and ends the loop; rules already added for earlier
            // entries in the list stay in place.
            try
            {
                foreach (string file in denyApp)
                {
                    addFWRule(file);
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Usuwa regułki do firewall-a dla innych aplikacji
        /// </summary>

        public static void InternetON(List<string> allowApp)
        {
            // Same pattern as InternetOFF: a failure stops the loop, and paths handled before it
            // stay unblocked.
            try
            {
                foreach (string file in allowApp)
                {
                    removeFWRule(file);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Zwraca informację czy regułka firwall wskazanej nazwy jest w tabeli firewall
        /// </summary>
        public static bool getFWRule(string path)
        {
            bool isrule = false;
            try
            {
                // Matching uses the file name only, so C:\A\game.exe and D:\B\game.exe both map to
                // "LockyBan: game.exe" and get the same answer.
                string fwname = "LockyBan: " + Path.GetFileName(path);

                INetFwPolicy2 firewallPolicy = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));

                // Scans every firewall rule and stops at the first match; == is ordinal and
                // case-sensitive, so "LockyBan: Game.exe" does not match a path ending in
                // game.exe.
                foreach (INetFwRule currentRule in firewallPolicy.Rules)
                {
                    if (currentRule.Name == fwname)
                    {
                        isrule = true; break;
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return isrule;
        }

        /// <summary>
        /// Zwraca regułę o ile znajduje w firewall wskazaną regułkę
        /// W PRZECIWNYM RAZIE - ZWARACA NULL
        /// </summary>
        public static NetFwTypeLib.INetFwRule FindFWRule(string path)
        {
            INetFwRule rule = null;
            try
            {
                string fwname = "LockyBan: " + Path.GetFileName(path);

                INetFwPolicy2 firewallPolicy = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));

                // Returns the first rule with that name; for a path added by addFWRule this is one
                // of its two direction rules.
                foreach (INetFwRule currentRule in firewallPolicy.Rules)
                {
                    if (currentRule.Name == fwname)
                    {
                        rule = currentRule; break;
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return rule;
        }  

        /// <summary>
        /// Tworzy regułę w firewall o zadanym parametrze w zależności od wartości domain/public
        /// </summary>
        public static INetFwRule createFWRule(string path, NET_FW_RULE_DIRECTION_ d)
        {

            try
            {
                // Only builds the rule object; nothing reaches the firewall until it is passed to
                // Rules.Add, and removeFWRule uses it only to compute the name.
                INetFwRule NewFWRule = (INetFwRule)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule"));

                NewFWRule.Action = NET_FW_ACTION_.NET_FW_ACTION_BLOCK;
                NewFWRule.Enabled = true;
                NewFWRule.InterfaceTypes = "All";
                // ApplicationName holds the full path, so the block targets that exact executable
                // even though the rule name carries only the file name.
                NewFWRule.ApplicationName = path;
                NewFWRule.Name = "LockyBan: " + Path.GetFileName(path);
                NewFWRule.Description = "Ban for " + Path.GetFileName(path);

                NewFWRule.Direction = d;
                return NewFWRule;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// dodaje regułkę dla naszej zablokowanej aplikacji w obu kierunkach
        /// </summary>
        /// <param name="path"></param>
        public static void addFWRule(string path)
        {
            try
            {
                // An existing rule with this name means the path was blocked before, so it is
                // re-enabled instead of being added again; only the single rule FindFWRule returns
                // is enabled.
                INetFwRule fwrule = FindFWRule(path);
                if (fwrule == null)                     //nic nie znaleziono
                {
                    INetFwPolicy2 firewallPolicy = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));

                    INetFwRule NewFWRuleIn = createFWRule(path, NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN);
                    INetFwRule NewFWRuleOut = createFWRule(path, NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_OUT);

                    // Two rules with the same name, one for each direction.
                    firewallPolicy.Rules.Add(NewFWRuleIn);
                    firewallPolicy.Rules.Add(NewFWRuleOut);
                }
                else            //regułka istnieje - włączam ją
                {
                    fwrule.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Usunięcie reguły firewall-a dla naszej aplikacji
        /// </summary>
        /// <param name="path"></param>
        public static void removeFWRule(string path)
        {
            try
            {
                // The rule objects exist only to supply Name; both directions carry the same name,
                // so Remove is called once for each direction with that name.
                INetFwRule NewFWRuleIn = createFWRule(path, NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN);
                INetFwRule NewFWRuleOut = createFWRule(path, NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_OUT);

                INetFwPolicy2 firewallPolicy = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));

                firewallPolicy.Rules.Remove(NewFWRuleIn.Name);
                firewallPolicy.Rules.Remove(NewFWRuleOut.Name);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Usunięcie wszystkich  reguł firewall-a z firewall-a
        /// </summary>
        public static void RemoveExistingRules()
        {
            INetFwPolicy2 fwPolicy2 = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));

            // ToList takes a snapshot before anything is removed, so the COM rules collection is
            // not changed while it is being enumerated. Contains removes any rule with the prefix
            // anywhere in its name; LockyCSwitch rules are not matched.
            foreach (var rule in fwPolicy2.Rules.Cast<INetFwRule>().Where(rule => rule.Name.Contains("LockyBan:")).ToList()) //remove only locky rules
            {
                fwPolicy2.Rules.Remove(rule.Name);
            }
        }
        //basicly the same as RemoveExistingRules()
        public static void removeAllLocky()
        {
            RemoveExistingRules();
        }
        /// <summary>
        /// Usunięcie reguły firewall-a dla naszej aplikacji na podstawie ścieżki
        /// </summary>
        /// <param name="path"></param>
        public static void RemoveExistingRules(string path)
        {
            INetFwPolicy2 fwPolicy2 = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));

            // Exact, case-sensitive match on the file name; for example, C:\Games\game.exe removes
            // every rule named "LockyBan: game.exe", both directions at once.
            var rulas = fwPolicy2.Rules.Cast<INetFwRule>().Where(rule => rule.Name.Equals("LockyBan: " + Path.GetFileName(path), StringComparison.InvariantCulture)).ToList();
            foreach (var rule in rulas)
            {
                fwPolicy2.Rules.Remove(rule.Name);
            }
        }

        public static void switchONInternet(string path)
        {
            FWSwitch(path, false);
        }

        public static void switchOFF_Internet(string path)
        {
            FWSwitch(path, true);
        }

        private static void FWSwitch(string path, bool status)
        {
            // status true adds an inbound and an outbound block rule, and false removes them by
            // name.
            FWRule(path, NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN, NET_FW_ACTION_.NET_FW_ACTION_BLOCK, status);
            FWRule(path, NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_OUT, NET_FW_ACTION_.NET_FW_ACTION_BLOCK, status);
        }

        public static void FWRule(string path, NET_FW_RULE_DIRECTION_ d, NET_FW_ACTION_ fwaction, bool isblocking)
        {
            try
            {
                // A fresh rule object is built even when removing, because Rules.Remove needs only
                // its Name.
                INetFwRule firewallRule = (INetFwRule)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule"));    

                firewallRule.Action = fwaction;
                firewallRule.Enabled = true;
                firewallRule.InterfaceTypes = "All";

                firewallRule.ApplicationName = path;
                // The LockyCSwitch prefix keeps these rules apart from LockyBan ones, so
                // RemoveExistingRules and removeFWRule leave them alone.
                firewallRule.Name = "LockyCSwitch: " + Path.GetFileName(path);

                INetFwPolicy2 firewallPolicy = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));

                firewallRule.Direction = d;

                if (isblocking)
                {
                    firewallPolicy.Rules.Add(firewallRule);
                }
                else
                {
                    firewallPolicy.Rules.Remove(firewallRule.Name);
                }
            }
            catch (Exception ex)
            {
                // Unlike the other methods here, errors are shown in a message box and not
                // rethrown, so the caller gets no signal that the call failed.
                MessageBox.Show(ex.Message, "ERROR");
            }
        }
    }
}
