/*
 * Connection settings that split a combined connection string into a server and a database file,
 * then split the server into a name and a port.
 */
using System;

namespace LorleVel
{
	public class DbParams : AccountParams {
		private String server;
		private String machineName;
		private String serverName;
		private String serverPort;

		public const String DEFAULT_FB30_PORT = "3060";

		public String Server {
			get { return server; }
			// Setting Server recomputes ServerName and ServerPort: "srv/3050" gives srv and 3050,
			// "srv" gives srv with a null port, and null gives a null name with DEFAULT_FB30_PORT.
			set 
			{ 
				server = value;
				if (server != null)
				{
					var items = this.Server.Split('/');
					serverName = items.Length > 1 ? items[0] : this.Server;
					serverPort = items.Length > 1 ? items[1] : null;
				}
				else
				{
					serverName = null;
					serverPort = DbParams.DEFAULT_FB30_PORT;
				}
			}
		}

		public String DbFile { get; set; }
		public String MachineName { get { return machineName; } }
		public Boolean CheckDbFile { get; set; }
		public Boolean DatabaseInPreparation { get; set; }
		public String ServerName { get { return this.serverName; } }
		public String ServerPort { get { return this.serverPort; } }

		public String FbConnection
		{
			get { return !String.IsNullOrEmpty(this.Server) ? this.Server + ":" + this.DbFile : this.DbFile; }
		}

		public void SetConnection(String connectionString, String machinename)
		{
			this.machineName = machinename;
			// Splits on colons: "srv:C:\db\a.fdb" has three parts, giving Server srv and DbFile
			// C:\db\a.fdb. "C:\db\a.fdb" has two parts and becomes all DbFile. FbConnection
			// rebuilds the first form.
			var items = connectionString.Split(':');
			if (items.Length == 3)
			{
				this.Server = items[0];
				this.DbFile = items[1] + ":" + items[2];
			}
			else if (items.Length == 2)
			{
				this.Server = null;
				this.DbFile = items[0] + ":" + items[1];
			}
			else
			{
				this.Server = null;
				this.DbFile = items[0];
			}
		}

		/// <summary>
		/// An overload, not an override, of AccountParams.Clone. Server goes through its setter, so
		/// the name and port are recomputed, while MachineName and DatabaseInPreparation keep this
		/// instance's values.
		/// </summary>
		public void Clone(DbParams source) {
			base.Clone(source);
			this.CheckDbFile = source.CheckDbFile;
			this.Server = source.Server;
			this.DbFile = source.DbFile;
		}
	}
}
