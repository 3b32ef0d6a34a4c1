// Stand-in for the game's login server account store: accounts (name, salted password hash, login
// id, last server) kept in accounts.json in the data folder. Not the real service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace StandIn
{
    sealed class Account
    {
        public string Name;
        public string Salt;
        public string Hash;
        public string LoginId;
        public bool Guest;
        public int LastServer;
    }

    sealed class AccountFile
    {
        public Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        public int NextGuest = 1;
    }

    static class Accounts
    {
        static AccountFile file;
        static string path;
        static readonly object gate = new object();

        public static void Load(string p)
        {
            path = p;
            file = File.Exists(p) ? Json.Read<AccountFile>(File.ReadAllText(p)) : new AccountFile();
        }

        static void Save()
        {
            Json.WriteFile(path, file);
        }

        static string HashOf(string salt, string password)
        {
            byte[] h = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), Convert.FromHexString(salt), 10000, HashAlgorithmName.SHA256, 32);
            return Convert.ToHexString(h);
        }

        static Account NewAccount(string name, string password, bool guest)
        {
            var a = new Account { Name = name, Guest = guest, Salt = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)) };
            a.Hash = HashOf(a.Salt, password);
            a.LoginId = "L" + Convert.ToHexString(RandomNumberGenerator.GetBytes(12)).ToLowerInvariant();
            return a;
        }

        /// <summary>Name and password check; null when either is wrong.</summary>
        public static Account Check(string name, string password)
        {
            lock (gate)
            {
                Account a;
                if (name == null || password == null || !file.Accounts.TryGetValue(name, out a)) return null;
                return CryptographicOperations.FixedTimeEquals(Convert.FromHexString(a.Hash), Convert.FromHexString(HashOf(a.Salt, password))) ? a : null;
            }
        }

        public static Account ByName(string name)
        {
            lock (gate)
            {
                Account a;
                return name != null && file.Accounts.TryGetValue(name, out a) ? a : null;
            }
        }

        public static Account ByLoginId(string loginId)
        {
            lock (gate)
            {
                foreach (var a in file.Accounts.Values)
                    if (a.LoginId == loginId) return a;
                return null;
            }
        }

        /// <summary>A new guest account with a generated name and password; the password is returned once.</summary>
        public static Account CreateGuest(out string password, out int number)
        {
            lock (gate)
            {
                number = file.NextGuest++;
                password = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();
                string name = "guest" + number.ToString("D6");
                while (file.Accounts.ContainsKey(name)) name += "x";
                var a = NewAccount(name, password, true);
                file.Accounts[name] = a;
                Save();
                return a;
            }
        }

        /// <summary>
        /// Registers name/password. With a guest's credentials the guest account is renamed instead,
        /// keeping its login id (and so its character). Returns the refusal text, or null.
        /// </summary>
        public static string Register(string name, string password, string guestName, string guestPassword, out Account account)
        {
            account = null;
            if (string.IsNullOrEmpty(name) || name.Length < 6 || name.Length > 32) return "帐号输入格式错误";
            if (string.IsNullOrEmpty(password) || password.Length < 6) return "密码输入格式错误";
            lock (gate)
            {
                if (file.Accounts.ContainsKey(name)) return "该帐号已被注册";
                if (!string.IsNullOrEmpty(guestName))
                {
                    Account g = Check(guestName, guestPassword);
                    if (g == null || !g.Guest) return "游客帐号验证失败";
                    file.Accounts.Remove(guestName);
                    g.Name = name;
                    g.Guest = false;
                    g.Salt = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
                    g.Hash = HashOf(g.Salt, password);
                    account = g;
                }
                else
                {
                    account = NewAccount(name, password, false);
                }
                file.Accounts[name] = account;
                Save();
                return null;
            }
        }

        public static void SetLastServer(Account a, int sid)
        {
            lock (gate)
            {
                a.LastServer = sid;
                Save();
            }
        }
    }
}
