/*
 * A serializable holder for client name, user name, password and role, with a method that copies
 * all four values from another instance.
 */
using System;

namespace LorleVel
{
    [Serializable]
	public class AccountParams {
		private String clientname;
		private String password;
		private String role;
		private String username;

		public String Clientname {
			get { return clientname; }
			set { clientname = value; }
		}

		public String Username {
			get { return username; }
			set { username = value; }
		}

		public String Password {
			get { return password; }
			set { password = value; }
		}

		public String Role {
			get { return role; }
			set { role = value; }
		}

		/// <summary>
		/// Overwrites all four properties with the source's values; a null source throws
		/// NullReferenceException.
		/// </summary>
		public virtual void Clone(AccountParams source) {
			this.Clientname = source.Clientname;
			this.Username = source.Username;
			this.Password = source.Password;
			this.Role = source.Role;
		}
	}
}
