// Stand-in for System.DirectoryServices (Active Directory through ADSI), which Mono cannot
// serve (its DirectoryEntry.Guid throws NotImplementedException). Only what the program
// calls: DirectoryEntry(path, user, password), Guid, Children, SchemaClassName, Name, Path,
// Properties[name].Value and Close(). "LDAP://host[/DN]" paths are read over LDAP with Mono's
// Novell.Directory.Ldap (a bare host means the server's naming context, as AD's default one);
// a plain account name binds as the entry whose sAMAccountName it is. "WinNT://" paths (NT4
// SAM over RPC) are not reachable here and fail as a missing host does.
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Novell.Directory.Ldap;

namespace System.DirectoryServices
{
	public class DirectoryEntry
	{
		const int E_LOGON_FAILURE = unchecked((int)0x8007052E);
		const int E_BAD_NETPATH = unchecked((int)0x80070035);
		const int E_NO_SUCH_OBJECT = unchecked((int)0x80072030);
		const int E_SERVER_DOWN = unchecked((int)0x8007203A);

		readonly string path, user, password, host;
		string dn;
		LdapConnection conn;
		bool owner;
		Dictionary<string, object> attrs;

		public DirectoryEntry(string path, string username, string password)
		{
			this.path = path;
			user = username;
			this.password = password;
			if (!path.StartsWith("LDAP://", StringComparison.OrdinalIgnoreCase))
				return;
			string rest = path.Substring(7);
			int slash = rest.IndexOf('/');
			host = slash < 0 ? rest : rest.Substring(0, slash);
			dn = slash < 0 ? null : rest.Substring(slash + 1);
		}

		DirectoryEntry(DirectoryEntry parent, LdapEntry entry)
		{
			conn = parent.conn;
			host = parent.host;
			dn = AdDN(entry.DN);
			path = "LDAP://" + host + "/" + dn;
			Load(entry);
		}

		public Guid Guid
		{
			get { return new Guid(Attr("entryUUID").ToString()); }
		}

		public string Name
		{
			get { Bind(); return dn.Length == 0 ? "" : Split(dn)[0]; }
		}

		public string Path
		{
			get { return path; }
		}

		public string SchemaClassName
		{
			get { return (string)Attr("structuralObjectClass"); }
		}

		public PropertyCollection Properties
		{
			get { Bind(); return new PropertyCollection(attrs); }
		}

		public DirectoryEntries Children
		{
			get
			{
				Bind();
				var list = new List<DirectoryEntry>();
				try
				{
					LdapSearchResults res = conn.Search(dn, LdapConnection.SCOPE_ONE, "(objectClass=*)", AllAttrs, false);
					while (res.hasMore())
						list.Add(new DirectoryEntry(this, res.next()));
				}
				catch (LdapException e) { throw Com(e); }
				return new DirectoryEntries(list);
			}
		}

		public void Close()
		{
			// Novell's Disconnect can trip over its own reader thread; ADSI's Close never throws.
			try { if (owner && conn != null && conn.Connected) conn.Disconnect(); }
			catch (Exception) { }
			conn = null;
			attrs = null;
		}

		static readonly string[] AllAttrs = { "*", "structuralObjectClass", "entryUUID" };

		object Attr(string name)
		{
			Bind();
			object v;
			attrs.TryGetValue(name, out v);
			return v;
		}

		// Binds on first use, as ADSI does, and reads the entry itself.
		void Bind()
		{
			if (attrs != null)
				return;
			if (host == null)
				throw new COMException("ネットワーク パスが見つかりません。", E_BAD_NETPATH);
			try
			{
				conn = new LdapConnection();
				owner = true;
				string h = host;
				int port = 389, colon = h.IndexOf(':');
				if (colon >= 0) { port = int.Parse(h.Substring(colon + 1)); h = h.Substring(0, colon); }
				conn.Connect(h, port);
				if (dn == null)
					dn = AdDN(conn.Read("", new[] { "namingContexts" }).getAttribute("namingContexts").StringValue);
				if (!string.IsNullOrEmpty(user))
				{
					string bindDN = user;
					if (user.IndexOf('=') < 0)
					{
						string name = user.Substring(user.IndexOf('\\') + 1);
						if (name.IndexOf('@') >= 0) name = name.Substring(0, name.IndexOf('@'));
						LdapSearchResults found = conn.Search(dn, LdapConnection.SCOPE_SUB, "(sAMAccountName=" + Escape(name) + ")", new[] { "1.1" }, false);
						if (!found.hasMore())
						{
							Close();
							throw new COMException("ログオン失敗: ユーザー名を認識できないか、またはパスワードが間違っています。", E_LOGON_FAILURE);
						}
						bindDN = found.next().DN;
					}
					conn.Bind(LdapConnection.Ldap_V3, bindDN, password);
				}
				Load(conn.Read(dn, AllAttrs));
			}
			catch (LdapException e)
			{
				Close();
				throw Com(e);
			}
		}

		void Load(LdapEntry entry)
		{
			attrs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			foreach (LdapAttribute a in entry.getAttributeSet())
			{
				string[] v = a.StringValueArray;
				attrs[a.Name] = v.Length == 1 ? (object)v[0] : v;
			}
		}

		static COMException Com(LdapException e)
		{
			if (e.ResultCode == LdapException.INVALID_CREDENTIALS)
				return new COMException("ログオン失敗: ユーザー名を認識できないか、またはパスワードが間違っています。", E_LOGON_FAILURE);
			if (e.ResultCode == LdapException.NO_SUCH_OBJECT)
				return new COMException("サーバーに対象のオブジェクトがありません。", E_NO_SUCH_OBJECT);
			return new COMException("サーバーは動作していません。 " + e.Message, E_SERVER_DOWN);
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\5c").Replace("*", "\\2a").Replace("(", "\\28").Replace(")", "\\29");
		}

		// Splits a DN into its RDNs at unescaped commas.
		static List<string> Split(string s)
		{
			var parts = new List<string>();
			int start = 0;
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\') i++;
				else if (s[i] == ',') { parts.Add(s.Substring(start, i - start)); start = i + 1; }
			}
			parts.Add(s.Substring(start));
			return parts;
		}

		// AD writes the attribute types of a DN in capitals (CN=, OU=, DC=).
		static string AdDN(string s)
		{
			List<string> parts = Split(s);
			for (int i = 0; i < parts.Count; i++)
			{
				int eq = parts[i].IndexOf('=');
				parts[i] = parts[i].Substring(0, eq).Trim().ToUpperInvariant() + parts[i].Substring(eq);
			}
			return string.Join(",", parts.ToArray());
		}
	}

	public class DirectoryEntries : IEnumerable
	{
		readonly List<DirectoryEntry> entries;

		internal DirectoryEntries(List<DirectoryEntry> entries)
		{
			this.entries = entries;
		}

		public IEnumerator GetEnumerator()
		{
			return entries.GetEnumerator();
		}
	}

	public class PropertyCollection
	{
		readonly Dictionary<string, object> attrs;

		internal PropertyCollection(Dictionary<string, object> attrs)
		{
			this.attrs = attrs;
		}

		public PropertyValueCollection this[string propertyName]
		{
			get
			{
				object v;
				attrs.TryGetValue(propertyName, out v);
				return new PropertyValueCollection(v);
			}
		}
	}

	public class PropertyValueCollection
	{
		readonly object value;

		internal PropertyValueCollection(object value)
		{
			this.value = value;
		}

		public object Value
		{
			get { return value; }
		}
	}
}
